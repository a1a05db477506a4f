/*
 * Runs the card pack shop screen: it shows the CP and SGP balances, sends pack purchase requests
 * through UserData, and renders the cards listed in the purchase result message. Start gets
 * UserData, ALLCardInfo, GameData and LocalDesc from the object tagged God, and every handler
 * below depends on them. PackBuyBtn sets bWaitingServer and shows the waiting object. BuyPackOK
 * clears both, then builds one card copy per slot, marked either as a duplicate with its sell
 * price or as new with a rarity label. GetCardBtn destroys those copies and closes the popup.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class CardPackLogic : MonoBehaviour {

    public UserData userData;
    ALLCardInfo allCardData;

    GameData cGameData;
    public LocalDesc cLocalDesc;

    public GameObject packDetailPop;
    public GameObject waitingServer;
    public bool bWaitingServer = false;

    public Text cpText;
    public Text sgpText;

    public Text errNotice;

    public Text titleText;

    public GameObject getCardBGPop;
    public GameObject getCardPop;

    public List<Text> newTextList;
    public List<Text> overTextList;
    public List<Image> overGpIamgeList;
    public List<Text> overGpTextList;
    public List<Text> rareTextList;

    //render
    public List<GameObject> getCardRenderPosList;
    
    public GameObject cardRenderInfo;
    List<GameObject> getCardList;

	// Use this for initialization
    void Start() {
        userData = GameObject.FindGameObjectWithTag("God").GetComponent<UserData>();
        allCardData = GameObject.FindGameObjectWithTag("God").GetComponent<ALLCardInfo>();
        cGameData = GameObject.FindGameObjectWithTag("God").GetComponent<GameData>();
        cLocalDesc = GameObject.FindGameObjectWithTag("God").GetComponent<LocalDesc>();

        // Also turns off the PvP-possible state while this screen is open.
        cGameData.SoundPlayMainBGM();
        userData.SetPvPPossibleState(false);

        getCardList = new List<GameObject>();

        titleText.text= cLocalDesc.GetUIMsg(eUIMsg.CARDPACK_TITLE_MSG);
	}
	
	// Update is called once per frame
	void Update () {
        // Read every frame, so the labels show balance changes without a separate refresh call.
        cpText.text = userData.GetCP().ToString();
        sgpText.text = userData.GetSGP().ToString();
	}

    /// <summary>
    /// True while userData.GetTutoCardPackClear() returns 0. Leaving through BtnExit or GetCardBtn
    /// in that state records the clear before loading scene 2.
    /// </summary>
    public bool CheckTuto() {
         if (userData.GetTutoCardPackClear() == 0) {
            return true;
        }
        return false;
    }

    //----------
    //BTN
    //----------
    public void BtnExit() {
        if (CheckTuto()) {
            userData.TutoCardPackClear();
        }
        Application.LoadLevel(2);
    }

    /// <summary>
    /// Shows the message and calls SetActiveFalseTime(3.0f) on the notice's AutoObjActive
    /// component.
    /// </summary>
    void SetErrNotice(string text)
    {
        errNotice.gameObject.SetActive(true);
        errNotice.text = text;
        errNotice.GetComponent<AutoObjActive>().SetActiveFalseTime(3.0f);
    }

    public void PackBuyBtn(int idx)
    {
        // The click effect plays before the wait check, so taps made during a pending request
        // still make a sound.
        cGameData.effInfo.ButtonEffPlay();

        if(bWaitingServer)
        {
            return;
        }

        // The cash error only fires when all three hold: the tutorial is cleared, GetFreePack() is
        // true, and cardPackCashPrice exceeds CP. Example: price 100, CP 80, free pack flag true,
        // tutorial cleared gives the error; with the flag false, the request is sent whatever the
        // CP.
        if((!CheckTuto()) && (userData.GetFreePack() &&  cGameData.cardPackCashPrice > userData.GetCP()))
        {
            SetErrNotice(cLocalDesc.GetUIMsg(eUIMsg.ERR_NOT_ENOUGH_CASH_MSG));
            return;
        }

        //request to server
        bWaitingServer = true;
        // The flag was just set, so later buy or detail taps return early until BuyPackOK resets
        // it.
        waitingServer.SetActive(true);
        userData.SendBuyPack(idx);
    }

    public void BuyPackOK(sCS_SHOP_BOOSTER_PACK_RESULT msg)
    {
        // A nonzero RetCode only logs the code and releases the wait state. No cards are rendered
        // and the popup stays closed.
        if(msg.RetCode != 0)
        {
            Debug.Log(msg.RetCode.ToString());
            waitingServer.SetActive(false);
            bWaitingServer = false;
            return;
        }

        waitingServer.SetActive(false);
        bWaitingServer = false;

        // Only the references are dropped here. The objects themselves are destroyed in
        // GetCardBtn.
        getCardList.Clear();

        // Every marker from the previous result is hidden, so each slot starts blank and only the
        // flags this message sets become visible.
        for(int i=0; i< newTextList.Count ; i++)
        {
            newTextList[i].gameObject.SetActive(false);
        }

        for(int i=0; i< overTextList.Count ; i++)
        {
            overTextList[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < overGpIamgeList.Count; i++) {
            overGpIamgeList[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < overGpTextList.Count; i++) {
            overGpTextList[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < rareTextList.Count; i++) {
            rareTextList[i].gameObject.SetActive(false);
        }

        //render part
        if (!userData.GetFreePack() && msg.CardIndex[1]==0) {
            // When GetFreePack() is false and CardIndex[1] is 0, only CardIndex[0] is shown, at
            // render position 2 with the markers at index 2. SetFreePack(true) means the next
            // result takes the multi-card branch.
            userData.SetFreePack(true);
            //render
            GameObject copyObj = Instantiate(cardRenderInfo, getCardRenderPosList[2].transform.position, new Quaternion(0, 0, 0, 0)) as GameObject;
            // The copy takes its position and scale from the slot object, so layout is set in the
            // scene, not here.
            copyObj.transform.localScale = getCardRenderPosList[2].transform.localScale;
            // The sprite and the child canvas share the "Must" layer. The canvas order, 6, is
            // above the sprite's 5, so the card's text draws over its image.
            copyObj.GetComponent<SpriteRenderer>().sortingLayerName = "Must";
            copyObj.GetComponent<SpriteRenderer>().sortingOrder = 5;
            copyObj.GetComponentInChildren<Canvas>().sortingLayerName = "Must";
            copyObj.GetComponentInChildren<Canvas>().sortingOrder = 6;

            // GetUnitMagicObj maps the card index to a card object. That object's CardInfo becomes
            // the copy's Card, and SetCardInfo is then called to render it.
            GameObject magicUnitObj = allCardData.GetUnitMagicObj(msg.CardIndex[0]);

            copyObj.GetComponent<DeckMoveCardLogic>().Card = magicUnitObj.GetComponent<CardInfo>();
            copyObj.GetComponent<DeckMoveCardLogic>().SetCardInfo();
            //collider disable
            copyObj.GetComponent<BoxCollider2D>().enabled = false;
            // Stored so GetCardBtn can destroy the copy when the popup is closed.
            getCardList.Add(copyObj);

            //added
            if (!msg.Added[0]) {
                // Added[0] false takes the duplicate path: the over marker and a sell price from
                // GetStoneSellPrice for the card's grade. In this path SetCardList is not called.
                overTextList[2].gameObject.SetActive(true);

                overGpIamgeList[2].gameObject.SetActive(true);
                overGpTextList[2].text = cGameData.GetStoneSellPrice(copyObj.GetComponent<DeckMoveCardLogic>().Card.cardGrade).ToString();

                overGpTextList[2].gameObject.SetActive(true);

                // URARE cards show the SGP icon next to the price, and every other grade shows the
                // GP icon.
                if (copyObj.GetComponent<DeckMoveCardLogic>().Card.cardGrade == eCardGrade.URARE) {
                    overGpIamgeList[2].sprite = cGameData.SGPIcon;
                }else{
                    overGpIamgeList[2].sprite = cGameData.GPIcon;                                    
                }                

                getCardBGPop.SetActive(true);
                getCardPop.SetActive(true);

                // Returns so the multi-card loop below never runs for this result.
                return;
            }else{
                //new
                bool bNew = true;
                // Linear scan of userData.cardList by CardIdx. It runs before SetCardList, so the
                // card just received can't match itself.
                for (int j = 0; j < userData.cardList.Count; j++) {
                    if (msg.CardIndex[0] == userData.cardList[j].GetComponent<CardInfo>().CardIdx) {
                        bNew = false;
                        break;
                    }
                }

                if (bNew) {
                    newTextList[2].gameObject.SetActive(true);
                }

                // Only RARE, SRARE and URARE get a label, so other grades leave it hidden. Only
                // URARE turns the Outline on.
                if (copyObj.GetComponent<DeckMoveCardLogic>().Card.cardGrade == eCardGrade.RARE) {
                    rareTextList[2].text = "Rare";
                    rareTextList[2].color = new Color(0.98f, 0.0f, 0.0f);
                    rareTextList[2].GetComponent<Outline>().enabled = false;
                    rareTextList[2].gameObject.SetActive(true);
                }else if(copyObj.GetComponent<DeckMoveCardLogic>().Card.cardGrade == eCardGrade.SRARE){
                    rareTextList[2].text = "SuperRare";
                    rareTextList[2].color = new Color(0.9f, 0.0f, 1.0f);
                    rareTextList[2].GetComponent<Outline>().enabled = false;
                    rareTextList[2].gameObject.SetActive(true);
                }else if(copyObj.GetComponent<DeckMoveCardLogic>().Card.cardGrade == eCardGrade.URARE){
                    rareTextList[2].text = "UltraRare";
                    rareTextList[2].color = new Color(1.0f, 0.98f, 0.29f);
                    rareTextList[2].GetComponent<Outline>().enabled = true;
                    rareTextList[2].gameObject.SetActive(true);
                }

                // Passes the received card object to UserData after the new check.
                userData.SetCardList(magicUnitObj);
                getCardBGPop.SetActive(true);
                getCardPop.SetActive(true);   

                return;
            }            
        }else{ 
            // One card per render position. The index i is used for CardIndex, Added and all five
            // marker lists, so each of them needs at least getCardRenderPosList.Count entries or
            // this throws.
            for (int i = 0; i < getCardRenderPosList.Count; i++) {
                GameObject copyObj = Instantiate(cardRenderInfo, getCardRenderPosList[i].transform.position, new Quaternion(0, 0, 0, 0)) as GameObject;
                copyObj.transform.localScale = getCardRenderPosList[i].transform.localScale;
                copyObj.GetComponent<SpriteRenderer>().sortingLayerName = "Must";
                copyObj.GetComponent<SpriteRenderer>().sortingOrder = 5;
                copyObj.GetComponentInChildren<Canvas>().sortingLayerName = "Must";
                copyObj.GetComponentInChildren<Canvas>().sortingOrder = 6;

                GameObject magicUnitObj = allCardData.GetUnitMagicObj(msg.CardIndex[i]);

                copyObj.GetComponent<DeckMoveCardLogic>().Card = magicUnitObj.GetComponent<CardInfo>();
                copyObj.GetComponent<DeckMoveCardLogic>().SetCardInfo();
                //collider disable
                copyObj.GetComponent<BoxCollider2D>().enabled = false;
                getCardList.Add(copyObj);

                //added
                if (!msg.Added[i]) {
                    // Same duplicate display as the single-card path, but for slot i. This path
                    // does not return, so the loop continues.
                    overTextList[i].gameObject.SetActive(true);
                    overGpIamgeList[i].gameObject.SetActive(true);
                    overGpTextList[i].text = cGameData.GetStoneSellPrice(copyObj.GetComponent<DeckMoveCardLogic>().Card.cardGrade).ToString();

                    overGpTextList[i].gameObject.SetActive(true);

                    if (copyObj.GetComponent<DeckMoveCardLogic>().Card.cardGrade == eCardGrade.URARE) {
                        overGpIamgeList[i].sprite = cGameData.SGPIcon;
                    }else{
                        overGpIamgeList[i].sprite = cGameData.GPIcon;                                    
                    }
                }else{
                    //new
                    bool bNew = true;
                    // Same new-card check as the single-card path, run once per slot before that
                    // slot's SetCardList call.
                    for (int j = 0; j < userData.cardList.Count; j++) {
                        if (msg.CardIndex[i] == userData.cardList[j].GetComponent<CardInfo>().CardIdx) {
                            bNew = false;
                            break;
                        }
                    }

                    if (bNew) {
                        newTextList[i].gameObject.SetActive(true);
                    }

                    if (copyObj.GetComponent<DeckMoveCardLogic>().Card.cardGrade == eCardGrade.RARE) {
                        rareTextList[i].text = "Rare";
                        rareTextList[i].color = new Color(0.98f, 0.0f, 0.0f);
                        rareTextList[i].GetComponent<Outline>().enabled = false;
                        rareTextList[i].gameObject.SetActive(true);
                    }else if(copyObj.GetComponent<DeckMoveCardLogic>().Card.cardGrade == eCardGrade.SRARE){
                        rareTextList[i].text = "SuperRare";
                        rareTextList[i].color = new Color(0.9f, 0.0f, 1.0f);
                        rareTextList[i].GetComponent<Outline>().enabled = false;
                        rareTextList[i].gameObject.SetActive(true);
                    }else if(copyObj.GetComponent<DeckMoveCardLogic>().Card.cardGrade == eCardGrade.URARE){
                        rareTextList[i].text = "UltraRare";
                        rareTextList[i].color = new Color(1.0f, 0.98f, 0.29f);
                        rareTextList[i].GetComponent<Outline>().enabled = true;
                        rareTextList[i].gameObject.SetActive(true);
                    }

                    // Passes the card to UserData only for slots whose Added flag is true.
                    userData.SetCardList(magicUnitObj);
                }

            }

            // The popups open once, after every slot has been filled.
            getCardBGPop.SetActive(true);
            getCardPop.SetActive(true);
        }
    }

    /// <summary>
    /// The detail popup won't open while a purchase is pending.
    /// </summary>
    public void PackDetailBtn(int idx)
    {
        cGameData.effInfo.ButtonEffPlay();

        if(bWaitingServer)
        {
            return;
        }
        packDetailPop.SetActive(true);
    }

    public void PackDetailBackBtn()
    {
        cGameData.effInfo.ButtonEffPlay();

        packDetailPop.SetActive(false);
    }

    public void GetCardBtn()
    {
        cGameData.effInfo.ButtonEffPlay();

        // In the tutorial state this marks the clear and calls LoadLevel(2). The cleanup below
        // still runs in the same call.
        if (CheckTuto()) {
            userData.TutoCardPackClear();

            Application.LoadLevel(2);
        }

        // Destroys the copies created in BuyPackOK. getCardList is only cleared by the next
        // BuyPackOK.
        for(int i=0; i< getCardList.Count; i++)
        {
            Destroy(getCardList[i]);
        }

        getCardBGPop.SetActive(false);
        getCardPop.SetActive(false);
    }


}
