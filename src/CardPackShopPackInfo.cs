/*
 * Displays the price label for one card pack and forwards its buy and detail clicks to the
 * CardPackLogic on the object tagged "CardPackController", passing packIdx. The label is
 * recomputed every frame from that controller's tutorial and free-pack state.
 */
using UnityEngine;
using UnityEngine.UI;

public class CardPackShopPackInfo : MonoBehaviour
{
    public int packIdx;

    public Button packBuyBtn;
    public Text priceText;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // The checks run in priority order: tutorial first, then the daily free pack, and only
        // then the literal "300".
        if (GameObject.FindGameObjectWithTag("CardPackController").GetComponent<CardPackLogic>().CheckTuto())
        {
            priceText.text = GameObject.FindGameObjectWithTag("CardPackController").GetComponent<CardPackLogic>().cLocalDesc.GetUIMsg(eUIMsg.FIRST_BUY_0_CASH_MSG);
        }
        else if (GameObject.FindGameObjectWithTag("CardPackController").GetComponent<CardPackLogic>().userData.GetFreePack() == false)
        {
            priceText.text = GameObject.FindGameObjectWithTag("CardPackController").GetComponent<CardPackLogic>().cLocalDesc.GetUIMsg(eUIMsg.PACK_BUY_DAILY_FREE_MSG);
        }
        else
        {
            priceText.text = "300"; 
        }
    }

    /// <summary>
    /// packIdx tells the shared controller which pack was clicked.
    /// </summary>
    public void PackBuyBtn()
    {
        GameObject.FindGameObjectWithTag("CardPackController").GetComponent<CardPackLogic>().PackBuyBtn(packIdx);
    }
    public void PackDetailBtn()
    {
        GameObject.FindGameObjectWithTag("CardPackController").GetComponent<CardPackLogic>().PackDetailBtn(packIdx);
    }
}
