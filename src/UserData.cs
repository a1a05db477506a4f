/*
 * Holds the player's session state in one object that survives scene loads: owned cards and
 * heroes, decks, currencies, arena numbers, tutorial progress and settings. Several of these
 * values are mirrored to PlayerPrefs so they survive restarts. Card indices are resolved against
 * catalog lists on an ALLCardInfo component. Requests go out through the Net component on the
 * object tagged "God", and each matching Recv method applies the server's answer, then notifies a
 * controller found by tag. Start must have run before anything that sends, because it fetches that
 * Net component; arena challenges are answered here too, gated by pvpPossibleState.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using System;
using UnityEngine.UI;

/// <summary>
/// Kept alive across scene loads by Awake, so every scene that finds it reads the same player
/// state.
/// </summary>
public class UserData : MonoBehaviour{

    /// <summary>
    /// Owned unit and magic card prefabs; the same prefab may appear several times, one entry per
    /// copy, which is why CalcRateCardCollection de-duplicates by CardIdx.
    /// </summary>
    public List<GameObject> cardList;
    public List<GameObject> heroList;
    /// <summary>
    /// Decks are addressed by position in this list and by the server's deckIdx; a
    /// selectingPlayDeckIdx of 0 is treated as no server-side deck chosen.
    /// </summary>
    public List<CDeckInfo> decklist;

	//20160229 //nickname
	public string nick;

	public long userIdx;
    /// <summary>
    /// selectingPlayDeckNum is a position in decklist, while selectingPlayDeckIdx is that deck's
    /// server index; SetSelectingPlayDeckNum keeps the two in step.
    /// </summary>
    public int selectingPlayDeckNum;
    public long selectingPlayDeckIdx;
	public string ID;
	public string pass;
	public string pass2;

	/// <summary>
	/// Tutorial flags are 0 or 1, loaded in Start and written by the Tuto* methods; nothing here
	/// sets them back to 0.
	/// </summary>
	public int tutoClear;
	public int tutoNickClear;
	public int tutoCardPackClear;
	public int tutoHeroSelectClear;
	public int tutoCardEditClear;
	public int tutoArenaClear;

	public int heroWarModeLv = 1;
	public int  storyModeNum = 1;

	public int GP;			//GOLD
	public int CashP;		// CashPoint
	public int SGP;			// Soul gold point
	public long ArenaRank;
	public int ArenaPoint;
	public int ArenaMaxPoint;
	public int ArenaPlayCnt;
	public int fastBattle;
	public int selectChapNum;
	/// <summary>
	/// Remaining seconds of a countdown run in Update, stored under "ADWaiting" by SetADWaiting.
	/// </summary>
	public float adWaiting;

	public bool bFreePack;
	public bool bFirstPurchase;
	/// <summary>
	/// Set only together through SetEventCardPurchase and read through their getters.
	/// </summary>
	private int eventCardPurchase;
	private int eventCardPeriod;

	public string token;
	public string produckID;
	//para tests
	public bool     setTest;

    public List<GameObject> enemyDeckList;
    public GameObject enemyHero;
    public long enemyPvPUserIdx;

    /// <summary>
    /// Assigned in Start; every Send method and SetPvPPossibleState use it, so calling them before
    /// Start has run would fail.
    /// </summary>
    private Net cServer;
    /// <summary>
    /// creatingCard and sellingCard hold the card of the request in flight so the Recv method can
    /// apply it; a second request before the reply replaces the stored card.
    /// </summary>
    private GameObject creatingCard;
    private GameObject sellingCard;

    public bool pvpWaiting;
    public bool pvpPossibleState;       // 배틀중으로 플레이중, 맵에러, 서버오류가 있을때 
    public bool pvpInPvEing;



    /// <summary>
    /// 0 means no challenge is pending; PvPCallBOXShow sets it, and the two buttons and
    /// NET_CS_PVP_MATCHING_RESULT reset it.
    /// </summary>
    private long pvpCallUserIdx;
    private string pvpCallUserNick;
    public Canvas pvpCallCanvas;
    public Text pvpCallBoxText;
    public Text pvpCallOKBtnText;
    public Text pvpCallNOBtnText;

    public Canvas exitCanvas;
    public Canvas netDisCanvas;

    private ALLCardInfo cAllCardInfo;
    private eLan language;
    private LocalDesc cLocalDesc;
	//-----
	//---start
	void Start(){
		// All three components come from the object tagged "God"; cLocalDesc must be found before
		// its language is assigned below.
		this.cServer = GameObject.FindGameObjectWithTag("God").GetComponent<Net>();
        this.cAllCardInfo = GameObject.FindGameObjectWithTag("God").GetComponent<ALLCardInfo>();
        this.cLocalDesc = GameObject.FindGameObjectWithTag("God").GetComponent<LocalDesc>();

		// PlayerPrefs.GetInt returns 0 for a missing key, so a fresh install starts with every
		// tutorial flag and fast battle off.
		this.tutoClear = PlayerPrefs.GetInt("TutoClear");
		this.tutoNickClear = PlayerPrefs.GetInt("TutoNickClear");
		this.tutoCardPackClear = PlayerPrefs.GetInt("TutoCardPackClear");
		this.tutoHeroSelectClear = PlayerPrefs.GetInt("TutoHeroSelectClear");
		this.tutoCardEditClear = PlayerPrefs.GetInt("TutoCardEditClear");
		this.tutoArenaClear = PlayerPrefs.GetInt("TutoArenaClear");

		this.fastBattle = PlayerPrefs.GetInt("FastBattle");
        this.cLocalDesc.lan = this.GetELan();

		// With setTest on, the card lists keep their Inspector contents and adWaiting is not
		// loaded from PlayerPrefs.
		if (setTest == true) {
			return;
		}

		cardList.Clear ();
		heroList.Clear ();

		this.adWaiting = this.GetADWaiting ();
	}
	//---end
	//-----

	void Update(){
		// Escape toggles the exit dialog, whose buttons are BtnExitOK and BtnExitNO.
		if (Input.GetKeyDown (KeyCode.Escape)) {
			if (this.exitCanvas.gameObject.activeSelf) {
				this.exitCanvas.gameObject.SetActive (false);
			} else {
				this.exitCanvas.gameObject.SetActive (true);
			}
		}
			
		// The countdown runs only while positive and is saved only when it crosses zero, clamped
		// to 0. Example: 0.01 left and a 0.03 frame gives -0.02, which becomes 0 and is written
		// out. Intermediate values are not saved each frame.
		if (0.0f < this.adWaiting) {
			this.adWaiting -= Time.deltaTime;
			if (0.0f > this.adWaiting) {
				this.adWaiting = 0.0f;
				SetADWaiting (this.adWaiting);
			}
		}
	}

	void OnApplicationFocus(bool focusStatus){
		
	}

    public void BtnExitOK()
    {
        // Time is frozen before quitting; in the editor Application.Quit does nothing, so the game
        // simply stays paused there.
        Time.timeScale = 0.0f;
        Application.Quit();
    }

    public void BtnExitNO()
    {
        this.exitCanvas.gameObject.SetActive(false);
    }

    /// <summary>
    /// Behaves exactly like BtnExitOK.
    /// </summary>
    public void BtnNetDis()
    {
        Time.timeScale = 0.0f;
        Application.Quit();
    }

    /// <summary>
    /// Acts only if a challenge is pending and its box is still showing: the box closes, the player
    /// becomes available again and the rival is cleared. If a button already answered,
    /// pvpCallUserIdx is 0 and nothing happens.
    /// </summary>
    public void NET_CS_PVP_MATCHING_RESULT(sCS_PVP_MATCHING_RESULT msg)
    {
        if (this.pvpCallUserIdx != 0)
        {
            if (this.pvpCallCanvas.gameObject.activeSelf)
            {
                this.pvpCallCanvas.gameObject.SetActive(false);
                this.SetPvPPossibleState(true);     // 대전신청에 응답했으므로 다시 신청가능상태로 변경
                this.pvpCallUserIdx = 0;
            }
        }
    }


    /// <summary>
    /// The server is told only when the state actually changes, while the field is updated either
    /// way. Example: false then true sends one packet with PVPMatchingEnable true; a second true
    /// sends none.
    /// </summary>
    public void SetPvPPossibleState(bool bState)
    {
        if (bState != this.pvpPossibleState)
		{
			sCS_NOTICE_UPDATE_PVP_MATCHING_STATUS sendMsg = new sCS_NOTICE_UPDATE_PVP_MATCHING_STATUS();
            
			sendMsg.PVPMatchingEnable = bState;
            
			this.cServer.SendPacket<sCS_NOTICE_UPDATE_PVP_MATCHING_STATUS>(sendMsg, (short)60, false);       // 상태변경을 서버에 알림    
		}

        this.pvpPossibleState = bState;
    }

    /// <summary>
    /// While unavailable, the offer is declined at once with the rival's index and no box appears.
    /// Otherwise the rival is remembered for the OK and NO buttons, and the nickname is decoded
    /// from bytes and placed before the localized message.
    /// </summary>
    public void PvPCallBOXShow(sCS_ARENA_PVP_OFFER_REQUEST msg)
    {
        if (this.pvpPossibleState == false)
        {
            sCS_ARENA_PVP_OFFER_RESULT sendMsg = new sCS_ARENA_PVP_OFFER_RESULT();
            sendMsg.Accept = false;
            sendMsg.RivalIndex = msg.RivalIndex;

            this.cServer.SendPacket<sCS_ARENA_PVP_OFFER_RESULT>(sendMsg, (short)62, false);
            return;
        }

        this.pvpCallUserIdx = msg.RivalIndex;
        ByteUtil.BytesToString(ref msg.RivalNickName, ref this.pvpCallUserNick);

        this.pvpCallBoxText.text = this.pvpCallUserNick + this.cLocalDesc.GetUIMsg(eUIMsg.GOD_PVPCALL_BOX_MSG);
        this.pvpCallCanvas.gameObject.SetActive(true);
        this.pvpCallOKBtnText.text = this.cLocalDesc.GetUIMsg(eUIMsg.GOD_PVPCALL_OK_MSG);
        this.pvpCallNOBtnText.text = this.cLocalDesc.GetUIMsg(eUIMsg.GOD_PVPCALL_NO_MSG);
    }


    /// <summary>
    /// RivalIndex comes from pvpCallUserIdx, so this must follow PvPCallBOXShow; clearing it
    /// afterwards keeps NET_CS_PVP_MATCHING_RESULT from acting on the same offer.
    /// </summary>
    public void BtnPVPCallOK()
    {
        this.pvpCallCanvas.gameObject.SetActive(false);

        sCS_ARENA_PVP_OFFER_RESULT sendMsg = new sCS_ARENA_PVP_OFFER_RESULT();
        sendMsg.Accept = true;
        sendMsg.RivalIndex = this.pvpCallUserIdx;

        this.cServer.SendPacket<sCS_ARENA_PVP_OFFER_RESULT>(sendMsg, (short)62, false);
        this.pvpCallUserIdx = 0;
    }

    /// <summary>
    /// Same packet as the OK button but with Accept false; the availability state is left
    /// unchanged.
    /// </summary>
    public void BtnPVPCALLNO()
    {
        this.pvpCallCanvas.gameObject.SetActive(false);

        sCS_ARENA_PVP_OFFER_RESULT sendMsg = new sCS_ARENA_PVP_OFFER_RESULT();
        sendMsg.Accept = false;
        sendMsg.RivalIndex = this.pvpCallUserIdx;

        this.cServer.SendPacket<sCS_ARENA_PVP_OFFER_RESULT>(sendMsg, (short)62, false);
        this.pvpCallUserIdx = 0;
    }

    /// <summary>
    /// Only hides the box; pvpCallUserIdx keeps its value.
    /// </summary>
    public void PvPCallBaxReset()
    {
        // 서버에서 신청자가 졸경해제했을때.
        this.pvpCallCanvas.gameObject.SetActive(false);
    }
	/// <summary>
	/// Writes GP and heroWarModeLv under the keys GetGP and GetHeroWarModeLv read, without calling
	/// PlayerPrefs.Save.
	/// </summary>
	private void SaveLocal(){
		PlayerPrefs.SetInt ("GP", this.GP);
		PlayerPrefs.SetInt ("heroWarModeLv", heroWarModeLv);
	}

	/// <summary>
	/// DontDestroyOnLoad keeps this object, and so all player state, across scene changes.
	/// vSyncCount must be 0 for Application.targetFrameRate to take effect.
	/// </summary>
	void Awake(){
		UnityEngine.Object.DontDestroyOnLoad ((UnityEngine.Object)((Component)this.transform).gameObject);
		
			//normal
			QualitySettings.vSyncCount = 0;
			
			//normal
			Application.targetFrameRate = 35;
	}

	/// <summary>
	/// Written to disk at once by PlayerPrefs.Save; iID must not be null because of the ToString
	/// call.
	/// </summary>
	public void SetID(string iID){
		Debug.Log ("SetID " + iID.ToString());
		PlayerPrefs.SetString ("ID", iID);
		PlayerPrefs.Save();

		this.ID = iID;
	}

	public string GetID(){
		if (PlayerPrefs.HasKey ("ID") == true) {
			ID = PlayerPrefs.GetString ("ID");

			// A stored ID longer than 13 characters is returned as empty, but the stored key is
			// left unchanged, so the same check runs on every call.
			if(13 < ID.Length){
				ID = string.Empty;
				Debug.Log("ID Init!@!!");
			}

			Debug.Log ("Get ID : " + ID);
		} else {
			ID = string.Empty;
		}

		return this.ID;
	}

	public void SetPass(string ipass){
		Debug.Log ("SetPass");
		PlayerPrefs.SetString ("PASS", ipass);
		PlayerPrefs.Save();

		this.pass = ipass;
	}

	/// <summary>
	/// Returns an empty string, not null, when nothing was saved.
	/// </summary>
	public string GetPass(){
		if (PlayerPrefs.HasKey ("PASS") == true) {
			this.pass = PlayerPrefs.GetString ("PASS");
		} else {
			this.pass = string.Empty;
		}

		return this.pass;
	}

	public void SetPass2(string ipass){
		PlayerPrefs.SetString ("PASS2", ipass);
		PlayerPrefs.Save();

		this.pass2 = ipass;
	}

	/// <summary>
	/// Unlike GetPass, it reads no preference, so it returns only what SetPass2 set during this run
	/// or the serialized field value.
	/// </summary>
	public string GetPass2(){
		return this.pass2;
	}

	/// <summary>
	/// Saved at once, so CheckProductPurchase can find both values after a restart.
	/// </summary>
	public void SetProductInfo(string iToken, string iProductID){

		PlayerPrefs.SetString ("KETO", iToken);
		PlayerPrefs.SetString ("POUD", iProductID);
		PlayerPrefs.Save();

		this.token = iToken;
		this.produckID = iProductID;
	}

	/// <summary>
	/// Stores empty strings rather than deleting the keys, so HasKey stays true and
	/// CheckProductPurchase later reloads the empty values and returns false.
	/// </summary>
	public void ResetProductInfo(){
		PlayerPrefs.SetString ("KETO", string.Empty);
		PlayerPrefs.SetString ("POUD", string.Empty);
		PlayerPrefs.Save();
		
		this.token = string.Empty;
		this.produckID = string.Empty;
	}

	/// <summary>
	/// Reloads both values when the token key exists, then reports true only for a non-empty token.
	/// </summary>
	public bool CheckProductPurchase(){
		if (PlayerPrefs.HasKey ("KETO") == true) {
			this.token = PlayerPrefs.GetString ("KETO");
			this.produckID = PlayerPrefs.GetString ("POUD");
		}

		if (0 < this.token.Length) {
			return true;
		}

		return false;
	}

	public string GetNick(){
		return this.nick;
	}

	public void SetNick(string str){
		this.nick = str;
	}
	
	/// <summary>
	/// selectingPlayDeckNum must be a valid position in decklist, otherwise the indexer throws.
	/// </summary>
	public GameObject GetSelectingPlayHero(){
		return decklist [selectingPlayDeckNum].hero;
	}

    public int GetSelectingPlayDeckNum()
    {
        return this.selectingPlayDeckNum;
    }
	//sendpvp
	public void SetSelectingPlayDeckNum(int num){
        // num must be a valid position in decklist; the chosen deck's server index is stored and
        // announced to the server.
        this.selectingPlayDeckNum = num;
        this.selectingPlayDeckIdx = this.decklist[this.selectingPlayDeckNum].deckIdx;

        sCS_NOTICE_CHOICE_DECK msg = new sCS_NOTICE_CHOICE_DECK();
        msg.DeckIndex = this.decklist[this.selectingPlayDeckNum].deckIdx;
        this.cServer.SendPacket<sCS_NOTICE_CHOICE_DECK>(msg, (short)20, false);
	}

    public void SetSelectingPlayDeckIdx(long num)
    {
        this.selectingPlayDeckIdx = num;
    }

	/// <summary>
	/// With no server index it picks deck 0, otherwise the deck whose deckIdx matches. If none
	/// matches, both the selection and the server are left unchanged. decklist must already be
	/// filled.
	/// </summary>
	public void FirstSetSelectingPlayDeckNum(){

        if (0 == this.selectingPlayDeckIdx)
        {
            this.SetSelectingPlayDeckNum(0);
        }
        else
        {
            for (int i = 0; i < this.decklist.Count; ++i)
            {
                if (this.decklist[i].deckIdx == this.selectingPlayDeckIdx)
                {
                    this.SetSelectingPlayDeckNum(i);
                    break;
                }
            }
        }
	}


	/// <summary>
	/// Appends without clearing, choosing heroList or cardList by the hundred-thousands digit of
	/// each index. Example: 1905003 % 1000000 = 905003, and 905003 / 100000 = 9, so it is looked up
	/// among heroes; 1203001 gives 2 and goes to cardList. Indices missing from the catalog are
	/// skipped, and a repeated index adds the same prefab again.
	/// </summary>
	public void SetLoadPrefabUserCardList(int[] cardIdxList){
		for (int i = 0; i < cardIdxList.Length; i++) {
			int num = (cardIdxList [i] % 1000000) / 100000;
			if (num == 9) {
				for (int j = 0; j < GetComponent<ALLCardInfo> ().allHeroCardList.Count; j++) {
					if (cardIdxList [i] == GetComponent<ALLCardInfo> ().allHeroCardList [j].GetComponent<CardInfo> ().CardIdx) {
						heroList.Add (GetComponent<ALLCardInfo> ().allHeroCardList [j]);
						break;
					}
				}
			} else {
				for (int j = 0; j < GetComponent<ALLCardInfo> ().allUnitMagicCardList.Count; j++) {
					if (cardIdxList [i] == GetComponent<ALLCardInfo> ().allUnitMagicCardList [j].GetComponent<CardInfo> ().CardIdx) {
						cardList.Add (GetComponent<ALLCardInfo> ().allUnitMagicCardList [j]);
						break;
					}
				}
			}
		}
	}

	/// <summary>
	/// Rebuilds one deck from owned cards only: each index takes the first matching prefab in
	/// cardList, and indices the player doesn't own are dropped.
	/// </summary>
	public void SetLoadPrefabDeck(int deckNum, int[] deckIdxList){
		decklist [deckNum].deckList.Clear ();
		for (int i = 0; i < deckIdxList.Length; i++) {
			for (int j = 0; j < cardList.Count; j++) {
				if (deckIdxList [i] == cardList [j].GetComponent<CardInfo> ().CardIdx) {
					decklist [deckNum].LoadDeckInfo (cardList [j]);
					break;
				}
			}
		}
	}

	/// <summary>
	/// The server index is set even when no hero matches. With no break, the last matching catalog
	/// entry wins; with no match at all, the deck keeps its previous hero.
	/// </summary>
	public void SetLoadPrefabDeckHero(int deckNum, long deckIdx, int heroNum){
        this.decklist[deckNum].deckIdx = deckIdx;
		for (int i = 0; i < GetComponent<ALLCardInfo> ().allHeroCardList.Count; i++) {
			if (heroNum == GetComponent<ALLCardInfo> ().allHeroCardList [i].GetComponent<CardInfo> ().CardIdx) {
				decklist [deckNum].hero = GetComponent<ALLCardInfo> ().allHeroCardList [i];
			}			
		}
	}

	/// <summary>
	/// Leaves enemyHero unchanged when heroNum is not in the catalog.
	/// </summary>
	public void SetLoadPrefabEnemyHero(int heroNum){
		for (int i = 0; i < GetComponent<ALLCardInfo> ().allHeroCardList.Count; i++) {
			if (heroNum == GetComponent<ALLCardInfo> ().allHeroCardList [i].GetComponent<CardInfo> ().CardIdx) {
				enemyHero = GetComponent<ALLCardInfo> ().allHeroCardList [i];
			}			
		}
	}


	/// <summary>
	/// Unlike SetLoadPrefabDeck, this matches against the full catalog, because the opponent's
	/// cards are not in this player's lists.
	/// </summary>
	public void SetLoadPrefabEnemyDeck(int[] deckIdxList){
		enemyDeckList.Clear();
		for (int i = 0; i < deckIdxList.Length; i++) {
			for (int j = 0; j < GetComponent<ALLCardInfo> ().allUnitMagicCardList.Count; j++) {
				if (deckIdxList [i] == GetComponent<ALLCardInfo> ().allUnitMagicCardList [j].GetComponent<CardInfo> ().CardIdx) {
					enemyDeckList.Add (GetComponent<ALLCardInfo> ().allUnitMagicCardList [j]);
					break;
				}
			}
		}
	}

	/// <summary>
	/// Returns null when no owned hero has that index.
	/// </summary>
	public GameObject GetHero(int idx){
		for (int i = 0; i < heroList.Count; i++) {
			if (idx == heroList [i].GetComponent<CardInfo> ().CardIdx) {
				return heroList [i];
			}
		}

		return null;
	}

	/// <summary>
	/// PlayerPrefs.Save is not called, so the value reaches disk only on a later save or on quit.
	/// </summary>
	public void SetFastBattle(bool bFast){
		if (bFast == true) {
			PlayerPrefs.SetInt ("FastBattle", 1);
			this.fastBattle = 1;
		} else {
			PlayerPrefs.SetInt ("FastBattle", 0);
			this.fastBattle = 0;
		}

	}

	/// <summary>
	/// Only the value 1 counts as on.
	/// </summary>
	public bool GetFastBattle(){
		if (this.fastBattle == 1) {
			return true;
		}
		return false;
	}


	/// <summary>
	/// Sets the language for this run only; unlike SetLan it stores nothing, so Start restores the
	/// saved choice on the next launch. Code 1 means Korean and any other value means English.
	/// </summary>
	public void InitLan(int lan){
		switch(lan)
		{
		case 1:		// 한국어
			cLocalDesc.lan = eLan.Korean;
			break;
		default:	// 영어
			cLocalDesc.lan = eLan.English;
			break;
		}		
	}

    /// <summary>
    /// Re-derives the enum through GetELan so the stored and active languages agree.
    /// </summary>
    public void SetLan(int lan)
	{
        PlayerPrefs.SetInt("Language", lan);
        this.cLocalDesc.lan = this.GetELan();
	}

	public int GetLan()
	{
		return PlayerPrefs.GetInt("Language");
	}

    /// <summary>
    /// A missing "Language" key reads as 0 and so maps to English.
    /// </summary>
    public eLan GetELan()
    {
        int lan = this.GetLan();
        switch (lan)
        {
            case 1:		// 한국어
                return eLan.Korean;
            default:                    // 영어
                return eLan.English;
        }
    }

	/// <summary>
	/// Each Tuto* method stores 1 under the key Start reads and mirrors it in the field; the
	/// getters return the field only.
	/// </summary>
	public void TutoClear(){
		PlayerPrefs.SetInt ("TutoClear", 1);
		this.tutoClear = 1;
	}
	public int GetTutoClear(){
		return this.tutoClear;
	}
	
	public void TutoNickClear(){
		PlayerPrefs.SetInt ("TutoNickClear", 1);
		this.tutoNickClear = 1;
	}
	public int GetTutoNickClear(){
		return this.tutoNickClear;
	}

	public void TutoCardPackClear(){
		PlayerPrefs.SetInt ("TutoCardPackClear", 1);
		this.tutoCardPackClear = 1;
	}
	public int GetTutoCardPackClear(){
		return this.tutoCardPackClear;
	}
	
	public void TutoHeroSelectClear(){
		PlayerPrefs.SetInt ("TutoHeroSelectClear", 1);
		tutoHeroSelectClear = 1;
	}
	public int GetTutoHeroSelectClear(){
		return this.tutoHeroSelectClear;
	}

	public void TutoCardEditClear(){
		PlayerPrefs.SetInt ("TutoCardEditClear", 1);
		this.tutoCardEditClear = 1;
	}
	public int GetTutoCardEditClear(){
		return this.tutoCardEditClear;
	}
	
	public void TutoArenaClear(){
		PlayerPrefs.SetInt ("TutoArenaClear", 1);
		this.tutoArenaClear = 1;
	}
	public int GetTutoArenaClear(){
		return this.tutoArenaClear;
	}
	
	/// <summary>
	/// No duplicate check; each call counts as one more owned copy.
	/// </summary>
	public void SetCardList(GameObject createCard){
		cardList.Add (createCard);
	}

    /// <summary>
    /// Removes the first entry with the same CardIdx, which need not be the GameObject passed in;
    /// nothing is removed when no entry matches.
    /// </summary>
    public void SellCard(GameObject createCard)
    {
        for (int i = 0; i < cardList.Count; i++)
        {
            if (createCard.GetComponent<CardInfo>().CardIdx == cardList[i].GetComponent<CardInfo>().CardIdx)
            {
                cardList.RemoveAt(i);
                break;
            }
        }
    }

    public void SetHeroWarModeLvUp(){
		heroWarModeLv++;
		PlayerPrefs.SetInt ("heroWarModeLv", heroWarModeLv);
	}

	public void SetHeroWarModeLv(int lv){
		heroWarModeLv = lv;
		PlayerPrefs.SetInt ("heroWarModeLv", heroWarModeLv);
	}
	
	/// <summary>
	/// Reloads the saved value when present, so the field's default of 1 applies only before the
	/// first save.
	/// </summary>
	public int GetHeroWarModeLv(){
		if (PlayerPrefs.HasKey ("heroWarModeLv"))
			this.heroWarModeLv = PlayerPrefs.GetInt ("heroWarModeLv");
		return this.heroWarModeLv;
	}
	
	/// <summary>
	/// Level times 0.2, truncated. Example: level 7 gives 1.4 and returns 1, and level 10 returns
	/// 2, so the result rises once every five levels.
	/// </summary>
	public int GetHeroAPPoint(){
		float num = heroWarModeLv * 0.2f;
		return (int)num;	
	}
	
	public int GetHeroHPPoint(){
		return (int)heroWarModeLv;
	}
	
	/// <summary>
	/// Cost rises by one every five levels and caps at 8. Example: below 5 costs 1, level 12 costs
	/// 3, and 35 or more costs 8.
	/// </summary>
	public int GetHeroWarSummonCardCost(){
		if (heroWarModeLv < 5) {
			return 1;
		} else if (heroWarModeLv < 10) {
			return 2;
		} else if (heroWarModeLv < 15) {
			return 3;
		} else if (heroWarModeLv < 20) {
			return 4;
		} else if (heroWarModeLv < 25) {
			return 5;
		} else if (heroWarModeLv < 30) {
			return 6;
		} else if (heroWarModeLv < 35) {
			return 7;
		}
		return 8;
	}

	/// <summary>
	/// Zero or negative amounts return false and leave GP unchanged.
	/// </summary>
	public bool GPGain(int gainCnt){
		if (0 >= gainCnt) {
			return false;
		}

		Debug.Log ("GPGain GP :      " + this.GP.ToString ());
		this.GP += gainCnt;
		PlayerPrefs.SetInt ("GP", this.GP);

		return true;
	}

	/// <summary>
	/// Refuses without changes when the balance would drop below zero. Example: GP 100 with useCnt
	/// 150 gives -50, so false; useCnt 100 leaves 0 and returns true.
	/// </summary>
	public bool GPUse(int useCnt){
		if (0 >= useCnt) {
			return false;
		}

		if (0 > (this.GP - useCnt)) {
			return false;
		}

		this.GP -= useCnt;
		PlayerPrefs.SetInt ("GP", this.GP);

		return true;
	}

	//NET//
	public int GetGP(){
		// The stored value overwrites the field on each call; SetGP, GPGain and GPUse all write
		// this key.
		this.GP = PlayerPrefs.GetInt ("GP");
		return this.GP;
	}

	public void SetGP(int gp){
		this.GP = gp;

		PlayerPrefs.SetInt ("GP", this.GP);
	}

	/// <summary>
	/// CashP, SGP and the arena values below live in memory only, unlike GP.
	/// </summary>
	public int GetCP(){
		return this.CashP;
	}
	public void SetCP(int cp){
		this.CashP = cp;
	}

	public int GetSGP(){
		return this.SGP;
	}
	
	public void SetSGP(int sgp){
		this.SGP = sgp;
	}
	
	public long GetArenaRank(){
		return this.ArenaRank;
	}
	
	public void SetArenaRank(long rank){
		this.ArenaRank = rank;
	}

	public int GetArenaPoint(){
		return this.ArenaPoint;
	}
	
	public void SetArenaPoint(int point){
		this.ArenaPoint = point;
	}

	public int GetArenaMaxPoint(){
		return this.ArenaMaxPoint;
	}
	
	public void SetArenaMaxPoint(int point){
		this.ArenaMaxPoint = point;
	}
	public int GetArenaPlayCnt(){
		return this.ArenaPlayCnt;
	}

	public void SetArenaPlayCnt(int cnt){
		this.ArenaPlayCnt = cnt;
	}

	public bool GetFreePack(){
		return this.bFreePack;
	}
	
	public void SetFreePack(bool bFree){
		this.bFreePack = bFree;
	}

	public bool GetFirstPurchase(){
		return this.bFirstPurchase;
	}

	/// <summary>
	/// Three bits are read: 2 clears the first three tutorial steps, 4 the next three, and 8
	/// decides bFirstPurchase. Bits 2 and 4 only set flags and never clear them, while
	/// bFirstPurchase is overwritten either way. Example: 10 (binary 1010) clears the first three
	/// steps and sets bFirstPurchase true.
	/// </summary>
	public void SetUserFlag(uint userFlag){
		if ((2u & userFlag) != 0) {
			this.TutoClear();
			this.TutoNickClear();
			this.TutoCardPackClear();
		}
		if ((4u & userFlag) != 0) {
			this.TutoCardEditClear();
            this.TutoArenaClear();
            this.TutoHeroSelectClear();
        }
		if ((8u & userFlag) != 0) {
			this.bFirstPurchase = true;
		} else {
			this.bFirstPurchase = false;
		}
	}
	
	public int GetEventCardPurchase(){
		return this.eventCardPurchase;
	}
	public int GetEventCardPeriod(){		
		return this.eventCardPeriod;
	}
	public void SetEventCardPurchase(int set, int period){
		this.eventCardPurchase = set;
		this.eventCardPeriod = period;
	}

	public int GetStoryModeNum(){
		return this.storyModeNum;
	}

	public void SetStoryModeNum(int num){
		this.storyModeNum = num;
	}

	public int GetSelectChapNum(){
		return this.selectChapNum;
	}

	public void SetSelectChapNum(int num){
		this.selectChapNum = num;
	}

	/// <summary>
	/// Stored so Start can resume the countdown through GetADWaiting on the next launch.
	/// </summary>
	public void SetADWaiting(float num){
		this.adWaiting = num;
		PlayerPrefs.SetFloat ("ADWaiting", this.adWaiting);
	}

	/// <summary>
	/// Also resets the in-memory countdown to the saved value; a missing key gives 0.
	/// </summary>
	public float GetADWaiting(){
		this.adWaiting = PlayerPrefs.GetFloat ("ADWaiting");
		return this.adWaiting;
	}

	/// <summary>
	/// Init runs before the fixed arrays are filled. The name goes in as UTF-8 bytes, and exactly
	/// 30 card indices are copied, so the selected deck needs a hero and at least 30 cards. A name
	/// whose bytes do not fit in DeckName makes GetBytes throw.
	/// </summary>
	public void SaveDeckInfo(){
		sCS_SAVE_USER_DECK_REQUEST msg = new sCS_SAVE_USER_DECK_REQUEST ();
		msg.Init ();
        msg.DeckIndex = this.decklist[this.selectingPlayDeckNum].deckIdx;
		System.Text.Encoding.UTF8.GetBytes (decklist [selectingPlayDeckNum].deckName, 0, decklist [selectingPlayDeckNum].deckName.Length, msg.DeckName, 0);
		msg.HeroCardIndex = decklist [selectingPlayDeckNum].hero.GetComponent<CardInfo> ().CardIdx;
		for (int i = 0; i < 30; i++) {
			msg.CardList [i] = decklist [selectingPlayDeckNum].deckList [i].GetComponent<CardInfo> ().CardIdx;
		}
		this.cServer.SendPacket<sCS_SAVE_USER_DECK_REQUEST> (msg, (short)18, true);
	}

	/// <summary>
	/// A selected index of 0 marks a new deck, so the server's index is adopted and announced as
	/// the chosen deck; an existing deck keeps its own. EditDeckLogic is told the save finished in
	/// both cases.
	/// </summary>
	public void RecvSaveDeck(long i_deckIdx){
		if (0 == this.selectingPlayDeckIdx) {
			this.decklist [selectingPlayDeckNum].deckIdx = i_deckIdx;
            this.selectingPlayDeckIdx = i_deckIdx;

            sCS_NOTICE_CHOICE_DECK msg = new sCS_NOTICE_CHOICE_DECK ();
			msg.DeckIndex = decklist [selectingPlayDeckNum].deckIdx;
			this.cServer.SendPacket<sCS_NOTICE_CHOICE_DECK>(msg, (short)20, false);
		}
        
        GameObject.FindGameObjectWithTag("DeckEditController").GetComponent<EditDeckLogic>().SaveDeckOK();
	}

	/// <summary>
	/// The card stays in creatingCard until RecvCreateCard adds it on success.
	/// </summary>
	public void SendCreateCard(GameObject createCard){
		this.creatingCard = createCard;

		sCS_SHOP_MAKE_CARD_REQUEST msg = new sCS_SHOP_MAKE_CARD_REQUEST ();
		msg.CardIndex = createCard.GetComponent<CardInfo> ().CardIdx;

		this.cServer.SendPacket<sCS_SHOP_MAKE_CARD_REQUEST> (msg, (short)21, true);
	}

	public void RecvCreateCard(eGameError err){
        if (err != eGameError.ERR_NO_ERROR)
        {
            this.BtnExitOK();
            GameObject.FindGameObjectWithTag("DeckEditController").GetComponent<EditDeckLogic>().CreateCardOK(true);
            return;
        }

		// On success the stored card becomes owned. CreateCardOK receives false for success and
		// true for failure, the same convention as SellCardOK, BuyHeroOK and SetPassFin.
		SetCardList(this.creatingCard);
        GameObject.FindGameObjectWithTag("DeckEditController").GetComponent<EditDeckLogic>().CreateCardOK(false);
	}

	/// <summary>
	/// Pushed cards are taken from the catalog by index; messages with bAdded false are ignored.
	/// </summary>
	public void RecvAddCard(sCS_PUSH_ADD_CARD msg){
        if (msg.bAdded)
		{
			Debug.Log ("RecvAddCard : " + msg.CardIndex.ToString ());
			GameObject addCard = cAllCardInfo.GetUnitMagicObj (msg.CardIndex);
			SetCardList (addCard);
		}
	}
	/// <summary>
	/// Returns the most copies of one card in any single deck, not the total across decks, and
	/// stops early at 3. Example: two copies in deck 0 and one in deck 1 gives 2.
	/// </summary>
	public int CheckCardCntInDeck(int cardIdx){
		int cntInDeck = 0;
		int maxCntInDecks = 0;
		for (int j = 0; j<decklist.Count; j++){
			for (int i = 0; i < decklist[j].deckList.Count; i++) {
				if (cardIdx == decklist [j].deckList [i].GetComponent<CardInfo> ().CardIdx) {
					cntInDeck++;
					if (maxCntInDecks < cntInDeck) {
						maxCntInDecks = cntInDeck;
						if (maxCntInDecks == 3) {
							return maxCntInDecks;
						}
					}
				}
			}
			// Reset per deck so copies in different decks are never added together.
			cntInDeck = 0;
		}

		return maxCntInDecks;
	}

	/// <summary>
	/// The card stays in sellingCard until RecvSellCard removes it on success.
	/// </summary>
	public void SendSellCard(GameObject sellCard){
		this.sellingCard = sellCard;
		
		sCS_SHOP_SELL_CARD_REQUEST msg = new sCS_SHOP_SELL_CARD_REQUEST ();
		msg.CardIndex = sellCard.GetComponent<CardInfo> ().CardIdx;
		
		this.cServer.SendPacket<sCS_SHOP_SELL_CARD_REQUEST> (msg, (short)39, true);
	}
	
	public void RecvSellCard(eGameError err){
        if (err != eGameError.ERR_NO_ERROR)
        {
            Debug.Log(err);
            this.BtnExitOK();
            GameObject.FindGameObjectWithTag("DeckEditController").GetComponent<EditDeckLogic>().SellCardOK(true);
            return;
        }

        this.SellCard(this.sellingCard);
        GameObject.FindGameObjectWithTag("DeckEditController").GetComponent<EditDeckLogic>().SellCardOK(false);
        
	}
	
	/// <summary>
	/// cash picks the currency: true pays with cash money, false with game money.
	/// </summary>
	public void SendBuyHero(int idx, bool cash){
		sCS_SHOP_BUY_HERO_REQUEST sendMsg = new sCS_SHOP_BUY_HERO_REQUEST();
		sendMsg.HeroCardIndex = idx;
        if (true == cash)
        {
            sendMsg.BuyMoneyType = eMoneyType.MONEY_TYPE_CASHMONEY;
        }
        else
        {
            sendMsg.BuyMoneyType = eMoneyType.MONEY_TYPE_GAMEMONEY;
        }

		this.cServer.SendPacket<sCS_SHOP_BUY_HERO_REQUEST>(sendMsg, (short)43, true);
	}
	
	/// <summary>
	/// On success the bought hero is added from the catalog; an index missing from the catalog
	/// still reports success without adding anything.
	/// </summary>
	public void RecvBuyHero(sCS_SHOP_BUY_HERO_RESULT msg){
		if (msg.RetCode != eGameError.ERR_NO_ERROR) {
            Debug.Log(msg.RetCode.ToString());

            GameObject.FindGameObjectWithTag("HeroShopController").GetComponent<HeroShopLogic>().BuyHeroOK(true);

            return;
		}
		for(int i=0; i<this.GetComponent<ALLCardInfo>().allHeroCardList.Count; i++){
			if(msg.HeroCardIndex == this.GetComponent<ALLCardInfo>().allHeroCardList[i].GetComponent<CardInfo>().CardIdx){
				heroList.Add(this.GetComponent<ALLCardInfo>().allHeroCardList[i]);
				break;
			}
		}

		GameObject.FindGameObjectWithTag("HeroShopController").GetComponent<HeroShopLogic>().BuyHeroOK(false);
	}
	
	public void SendBuyPack(int idx){
		sCS_SHOP_BOOSTER_PACK_REQUEST sendMsg = new sCS_SHOP_BOOSTER_PACK_REQUEST();
		sendMsg.BoosterPackIndex = idx;
		
		this.cServer.SendPacket<sCS_SHOP_BOOSTER_PACK_REQUEST>(sendMsg, (short)45, true);
	}
	
	/// <summary>
	/// The whole result is passed to CardPackLogic, which handles success and failure itself.
	/// </summary>
	public void RecvBuyPack(sCS_SHOP_BOOSTER_PACK_RESULT msg){
        GameObject.FindGameObjectWithTag("CardPackController").GetComponent<CardPackLogic>().BuyPackOK(msg);
	}

	/// <summary>
	/// The nickname is set locally before the server answers. Init must precede GetBytes, which
	/// writes the UTF-8 bytes into NickName.
	/// </summary>
	public void SendNick(string inick){
		this.nick = inick;

		sCS_SET_USER_NICKNAME_REQUEST msg = new sCS_SET_USER_NICKNAME_REQUEST ();      
		msg.Init ();

		System.Text.Encoding.UTF8.GetBytes (inick, 0, inick.Length, msg.NickName, 0);
		this.cServer.SendPacket<sCS_SET_USER_NICKNAME_REQUEST> (msg, (short)41, true);		
	}

	/// <summary>
	/// On error this only logs, and the locally set nick stays; MainTitleLogic hears only of
	/// success.
	/// </summary>
	public void RecvNick(sCS_SET_USER_NICKNAME_RESULT msg){
		Debug.Log ("RecvNick");
		if (msg.RetCode != eGameError.ERR_NO_ERROR) {
            Debug.Log(msg.RetCode.ToString());
            return;
		}
        GameObject.FindGameObjectWithTag("MainTitleController").GetComponent<MainTitleLogic>().SetNickFin();
	}

	/// <summary>
	/// Only the field is updated; storing the password in PlayerPrefs is SetPass's job.
	/// </summary>
	public void SendPass(string ipass){
		this.pass = ipass;
		
		sCS_SET_PASSWORD_REQUEST msg = new sCS_SET_PASSWORD_REQUEST ();      
		msg.Init ();
		
		System.Text.Encoding.UTF8.GetBytes (ipass, 0, ipass.Length, msg.Password, 0);
		this.cServer.SendPacket<sCS_SET_PASSWORD_REQUEST> (msg, (short)67, true);		

		Debug.Log ("SendPass");
	}
	
	/// <summary>
	/// SetPassFin gets false on success and true on failure.
	/// </summary>
	public void RecvPass(sCS_SET_PASSWORD_RESULT msg){
		Debug.Log ("RecvPass");
		if (msg.RetCode == eGameError.ERR_NO_ERROR) {
            Debug.Log(msg.RetCode.ToString());
            GameObject.FindGameObjectWithTag("MainTitleController").GetComponent<MainTitleLogic>().SetPassFin(false);
		} else {
            GameObject.FindGameObjectWithTag("MainTitleController").GetComponent<MainTitleLogic>().SetPassFin(true);
		}
	}

    /// <summary>
    /// Percentage of distinct unit and magic cards owned, computed with integer division, so the
    /// fraction is dropped before conversion to float. Example: 37 distinct indices out of 120
    /// cards gives 3700 / 120 = 30.
    /// </summary>
    public float CalcRateCardCollection()
    {
        int allCardCnt = GetComponent<ALLCardInfo>().allUnitMagicCardList.Count;           // 영웅 제외하고 유닛,마법 카드 갯수

        List<int> collectCards = new List<int>();
        bool isSameCardIdx = false;
		// Each CardIdx is collected once; repeated copies set isSameCardIdx and are skipped, and
		// the flag is reset before the next card.
		for(int i = 0; i < cardList.Count; i++){
            for (int j = 0; j < collectCards.Count; j++ )
            {
                if (collectCards[j] == cardList[i].GetComponent<CardInfo>().CardIdx)
                {
                    isSameCardIdx = true;
                    break;
                }
            }

            if (isSameCardIdx == true)
            {
                isSameCardIdx = false;
            }
            else
            {
                collectCards.Add(cardList[i].GetComponent<CardInfo>().CardIdx);
            }
		}
        


        return ((collectCards.Count * 100) / allCardCnt);
    }
}
