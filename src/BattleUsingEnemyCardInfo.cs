/*
 * Fills a card display with a card's sprite, cost, attack, defence, HP, localized name and skill
 * text, and blanks it again on Reset. Start caches BattleLogic from the object tagged
 * GameController, and its cLocalDesc supplies every localized string, so SetRenderInfo needs Start
 * to have run first.
 */
using UnityEngine;
using UnityEngine.UI;

public class BattleUsingEnemyCardInfo : MonoBehaviour {
	//baseCard
	private BattleLogic cBattleLogic;
	public Text costText;
    public Text apText;
    public Text dpText;
    public Text hpText;
    public Text NameText;
    public Text SkillText;
    public Text SkillDescText;
	
	// Use this for initialization
	void Start () {
		cBattleLogic=GameObject.FindGameObjectWithTag("GameController").GetComponent<BattleLogic>();	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void SetRenderInfo(CardInfo cCardInfo)
    {
        // Needs a SpriteRenderer on this same object.
        GetComponent<SpriteRenderer>().sprite = cCardInfo.Image;
        costText.text = cCardInfo.Cost.ToString();
        apText.text = cCardInfo.Attack.ToString();
        dpText.text = cCardInfo.Defence.ToString();
        hpText.text = cCardInfo.Hp.ToString();

        NameText.text = cBattleLogic.cLocalDesc.GetName(cCardInfo.CardIdx);

        // Both skill fields are cleared first, so a unit with no skill doesn't keep text left over
        // from the card shown before it.
        SkillText.text = string.Empty;
        SkillDescText.text = string.Empty;
        
        // Magic cards blank the three stat fields and show only a magic description. Units with a
        // skill other than NONE get its name and description.
        if(cCardInfo.cardType == eCardType.MAGIC)
        {
            apText.text= string.Empty;
            dpText.text = string.Empty;
            hpText.text = string.Empty;
            //Description
            SkillDescText.text = cBattleLogic.cLocalDesc.GetMagicDesc(cCardInfo.CardIdx);         
        }
        else if(cCardInfo.unitSkill != eUnitSkill.NONE)
        {
            SkillText.text = cBattleLogic.cLocalDesc.GetSkillName(cCardInfo.unitSkill);
            //Description
            SkillDescText.text = cBattleLogic.cLocalDesc.GetSkillDesc(cCardInfo.unitSkill);                      
        }
        
    }

    /// <summary>
    /// Blanks the sprite and all seven text fields.
    /// </summary>
    public void Reset()
    {
        GetComponent<SpriteRenderer>().sprite = null;
        costText.text = string.Empty;
        apText.text= string.Empty;
        dpText.text = string.Empty;
        hpText.text = string.Empty;
        NameText.text = string.Empty;
        SkillText.text = string.Empty;
        SkillDescText.text = string.Empty;
    }


}
