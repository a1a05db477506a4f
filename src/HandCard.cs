using UnityEngine;
using UnityEngine.UI;

public class HandCard : MonoBehaviour {

    public GameObject Card;

    public Text costText;

    public Toggle cardLock;

    private BattleLogic cBattleLogic;

    // Use this for initialization
    void Start () {
        cBattleLogic = GameObject.Find("BattleLogic").GetComponent<BattleLogic>();
	}
	
	// Update is called once per frame
	void Update () {
	    if (Card == null)
        {
            GetComponent<Image>().sprite = null;
            costText.text = "";

            if (cardLock.isActiveAndEnabled)
            {
                cardLock.gameObject.SetActive(false);
            }
        }
        else
        {// card binder imple
            if (GetComponent<Image>().sprite != Card.GetComponent<CardInfo>().Image)
            {
                GetComponent<Image>().sprite = Card.GetComponent<CardInfo>().Image;
                costText.text = Card.GetComponent<CardInfo>().Cost.ToString();
            }

            if (GetComponentInParent<BattlePosInfo>() != null)
            {
                if (cBattleLogic.enemyList.Contains(GetComponentInParent<BattlePosInfo>().gameObject))
                {// ai꺼면 락이 걸리지 않게 방어
                    if (cardLock.isActiveAndEnabled)
                    {
                        cardLock.gameObject.SetActive(false);
                    }
                }
                else
                { // 고정 토글이 생겨났다.
                    if (!cardLock.isActiveAndEnabled)
                    {
                        cardLock.gameObject.SetActive(true);
                    }
                }
            }
        }
	}
    public void GetCard(GameObject card)
    {
        if (Card == null)
        {
            Card = card;
        }
    }
    public void SummonFin()
    {
        Card = null;
    }
}
