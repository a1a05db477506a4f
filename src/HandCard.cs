/*
 * Unity component part holding a UI Text field and a BattleLogic reference.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class HandCard : MonoBehaviour {

    /// <summary>
    /// Public, so Unity serializes it and it can be assigned in the Inspector.
    /// </summary>
    public Text costText;

    private BattleLogic cBattleLogic;
}
