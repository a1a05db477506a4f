/*
 * Runs the deck edit scene. Start takes UserData, LocalDesc, ALLCardInfo and GameData from the
 * object tagged "God", builds the fixed deck slots and one row per unit or magic card, then loads
 * the selected deck into a working copy (editDeck, editHero). Every edit changes only that copy
 * and calls SetDeckRender, which redraws the slots and then ShwoCardColSet, which recounts owned
 * and sellable copies. Save, create and sell hand off to UserData and set bWaitingServer, which
 * blocks most buttons until SaveDeckOK, CreateCardOK or SellCardOK clears it. The tutorial moves
 * from step 1 (take a card out) to step 2 (put one in) to 0.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

// 덱 편집 씬 컨트롤러 (tag "DeckEditController")
// 덱1/덱2 선택, 보유 카드를 덱에 넣고 빼기, 영웅 선택, 저장, 초기화, 기본 덱, 카드 제작/판매, 덱 편집 튜토리얼.
public class EditDeckLogic : MonoBehaviour {

	/// <summary>
	/// These are filled once in Start from the same tagged object, and every other method uses them
	/// without a null check.
	/// </summary>
	private UserData cUserData;
	private LocalDesc cLocalDesc;
	private ALLCardInfo cAllCardInfo;
	private GameData cGameData;

	//버튼 글자
	public Text saveBtnText;
	public Text resetBtnText;
	public Text exitBtnText;
	public Text heroSelectBtnText;
	public Text defaultDeckBtnText;
	public Text createCardBtnText;
	public Text cardShowBtnText;
	public Text deck1BtnText;
	public Text deck2BtnText;
	public Button deck1Btn;
	public Button deck2Btn;

	//덱 정보
	public Text deckInfoText;				//"덱 정보"
	public Text deckCntText;				//덱 이름, 카드 수 12/30
	public Text heroNameText;				//덱 영웅 이름
	public Image heroImage;					//덱 영웅 이미지
	public Text takenCardInfoText;			//"보유 카드"

	public GameObject cardRenderInfo;		//덱 카드 프리팹 (DeckMoveCardLogic)
	public GameObject deckCardGrid;			//덱 카드들이 놓이는 곳
	public GameObject rowTextInfo;			//한 줄 글자 프리팹 (보유 카드, 영웅 목록, 덱 카드 수)
	public GameObject takenCardGrid;		//보유 카드 목록이 놓이는 곳

	/// <summary>
	/// This list and deckCardCntTextList run in parallel by index. Start makes MAX_DECK_CARD_COUNT
	/// slots once, which is enough even when every deck card is a different card.
	/// </summary>
	private List<DeckMoveCardLogic> deckCardRenderList;	//덱 카드 (같은 카드는 한 칸에 수량과 함께)
	private List<Text> deckCardCntTextList;
	/// <summary>
	/// There is one entry per unit or magic card, in cost and then CardIdx order, parallel by index
	/// to takenCardTextList. The num given to BtnCardIn, BtnCreateCardPop and BtnSellCardPop is an
	/// index into this list.
	/// </summary>
	private List<TakenCardCntInfo> takenCardList;		//카드, 보유 수량, 판매 가능 수량
	private List<Text> takenCardTextList;

	private int editDeckNum;				//편집 중인 덱 번호 (0, 1)
	/// <summary>
	/// Holds card prefab references, and a card repeats once per copy. It is a separate list, so
	/// the stored deck in UserData changes only in BtnSave.
	/// </summary>
	private List<GameObject> editDeck;		//편집 중인 덱 카드 (저장 전)
	private GameObject editHero;			//편집 중인 덱 영웅

	//영웅 선택 팝업
	public GameObject heroSelectPop;
	public Text heroSelectTitleText;
	private List<Text> heroSelectTextList;

	//카드 제작 팝업
	public GameObject createCardPop;
	public Text createCardTitleText;
	public Text createCardNameText;
	public Text createCardPriceText;
	public Image createCardPriceIcon;
	public Text createCardCountText;
	public Button createCardBtn;
	public Text createCardCreateBtnText;

	//카드 판매 팝업
	public GameObject sellCardPop;
	public Text sellCardTitleText;
	public Text sellCardNameText;
	public Text sellCardPriceText;
	public Image sellCardPriceIcon;
	public Text sellCardCountText;
	public Button sellCardBtn;
	public Text sellCardSellBtnText;

	/// <summary>
	/// The create popup and the sell popup share this entry, so opening one of them closes the
	/// other.
	/// </summary>
	private TakenCardCntInfo selectCard;	//제작, 판매 팝업의 카드

	public Text gpText;
	public Text sgpText;

	public GameObject waitingServer;
	public bool bWaitingServer;
	public Text waitingText;

	public Text errNotice;					//오류팝업 텍스트

	//튜토리얼
	public GameObject tutoUI;
	public Text tutoText;
	/// <summary>
	/// This value decides what RemoveCardDeck and BtnCardIn do after a successful edit.
	/// </summary>
	private int tutoStep;					//0: 없음, 1: 카드 빼기, 2: 카드 넣기

	void Start () {
		// All four components come from the same tagged object, and a missing one fails here at
		// start.
		cUserData = GameObject.FindGameObjectWithTag ("God").GetComponent<UserData> ();
		cLocalDesc = GameObject.FindGameObjectWithTag ("God").GetComponent<LocalDesc> ();
		cAllCardInfo = GameObject.FindGameObjectWithTag ("God").GetComponent<ALLCardInfo> ();
		cGameData = GameObject.FindGameObjectWithTag ("God").GetComponent<GameData> ();

		cGameData.SoundPlayMainBGM ();
		cUserData.SetPvPPossibleState (false);

		saveBtnText.text = cLocalDesc.GetUIMsg (eUIMsg.EDITDECK_SAVE_BTN_MSG);
		resetBtnText.text = cLocalDesc.GetUIMsg (eUIMsg.EDITDECK_RESET_BTN_MSG);
		exitBtnText.text = cLocalDesc.GetUIMsg (eUIMsg.EDITDECK_EXIT_BTN_MSG);
		heroSelectBtnText.text = cLocalDesc.GetUIMsg (eUIMsg.EDITDECK_HEROSELECT_BTN_MSG);
		defaultDeckBtnText.text = cLocalDesc.GetUIMsg (eUIMsg.EDITDECK_DEFAULT_DECK_BTN_MSG);
		createCardBtnText.text = cLocalDesc.GetUIMsg (eUIMsg.EDITDECK_CREATECARD_BTN_MSG);
		cardShowBtnText.text = cLocalDesc.GetUIMsg (eUIMsg.EDITDECK_CARDSHOW_BTN_MSG);
		deck1BtnText.text = cLocalDesc.GetUIMsg (eUIMsg.EDITDECK_DECK1_BTN_MSG);
		deck2BtnText.text = cLocalDesc.GetUIMsg (eUIMsg.EDITDECK_DECK2_BTN_MSG);
		deckInfoText.text = cLocalDesc.GetUIMsg (eUIMsg.EDITDECK_DECKINFO_MSG);
		takenCardInfoText.text = cLocalDesc.GetUIMsg (eUIMsg.EDITDECK_TAKENCARDINFO_MSG);

		heroSelectTitleText.text = cLocalDesc.GetUIMsg (eUIMsg.EDITDECK_HEROSELECT_TITLE_MSG);
		createCardTitleText.text = cLocalDesc.GetUIMsg (eUIMsg.EDITDECK_CREATECARD_TITLE_MSG);
		createCardCreateBtnText.text = cLocalDesc.GetUIMsg (eUIMsg.EDITDECK_CREATECARD_CREATE_BTN_MSG);
		sellCardTitleText.text = cLocalDesc.GetUIMsg (eUIMsg.EDITDECK_CARDSHOW_TITLE_MSG);
		sellCardSellBtnText.text = cLocalDesc.GetUIMsg (eUIMsg.EDITDECK_CARDSHOW_SELL_BTN_MSG);
		waitingText.text = cLocalDesc.GetUIMsg (eUIMsg.NET_WAITING_MSG);

		//덱 카드 칸 (같은 카드는 한 칸)
		deckCardRenderList = new List<DeckMoveCardLogic> ();
		deckCardCntTextList = new List<Text> ();
		for (int i = 0; i < Define.MAX_DECK_CARD_COUNT; i++) {
			GameObject card = Instantiate (cardRenderInfo) as GameObject;
			card.name = "deckCard" + i.ToString ();
			card.transform.parent = deckCardGrid.transform;
			deckCardRenderList.Add (card.GetComponent<DeckMoveCardLogic> ());
			// The count label is made as a child of its card slot rather than of the grid.
			deckCardCntTextList.Add (NewRowText ("deckCardCnt" + i.ToString (), card));
		}

		//보유 카드 목록 : 모든 유닛, 마법 카드 (없는 카드는 제작용)
		List<GameObject> allCards = new List<GameObject> (cAllCardInfo.allUnitMagicCardList);
		// Orders cards by Cost and then by CardIdx. For example, cost 2 idx 7, then cost 2 idx 9,
		// then cost 3 idx 1. This order also sets the order of the deck slots and the order in
		// which BtnDefaultDeck fills the deck.
		allCards.Sort (delegate (GameObject a, GameObject b) {
			CardInfo ca = a.GetComponent<CardInfo> ();
			CardInfo cb = b.GetComponent<CardInfo> ();
			if (ca.Cost != cb.Cost) {
				return ca.Cost.CompareTo (cb.Cost);
			}
			return ca.CardIdx.CompareTo (cb.CardIdx);
		});

		takenCardList = new List<TakenCardCntInfo> ();
		takenCardTextList = new List<Text> ();
		// Every card gets a row, owned or not. An unowned card shows a count of 0 and can still be
		// created from its row.
		for (int i = 0; i < allCards.Count; i++) {
			TakenCardCntInfo info = new TakenCardCntInfo ();
			info.Cardinfo = allCards [i];
			takenCardList.Add (info);
			takenCardTextList.Add (NewRowText ("takenCard" + i.ToString (), takenCardGrid));
		}

		heroSelectTextList = new List<Text> ();

		heroSelectPop.SetActive (false);
		createCardPop.SetActive (false);
		sellCardPop.SetActive (false);
		waitingServer.SetActive (false);
		errNotice.gameObject.SetActive (false);

		// The deck shown first is the one UserData currently has as the play deck.
		editDeckNum = cUserData.GetSelectingPlayDeckNum ();
		LoadDeck ();

		// A tutorial that is not cleared starts with removing a card if the deck is full, and with
		// adding a card otherwise.
		if (CheckTuto ()) {
			if (editDeck.Count >= Define.MAX_DECK_CARD_COUNT) {
				SetTutoStep (1);
			} else {
				SetTutoStep (2);
			}
		} else {
			SetTutoStep (0);
		}
	}

	void Update () {
		// Money is redrawn every frame, so a change made in UserData shows without any call from
		// here.
		gpText.text = cUserData.GetGP ().ToString ();
		sgpText.text = cUserData.GetSGP ().ToString ();
	}

	private Text NewRowText (string rowName, GameObject parent)
	{
		// Creates a row from the rowTextInfo prefab under the parent and returns its Text
		// component.
		GameObject row = Instantiate (rowTextInfo) as GameObject;
		row.name = rowName;
		row.transform.parent = parent.transform;
		return row.GetComponent<Text> ();
	}

	//오류팝업
	private void SetErrNotice (string text)
	{
		errNotice.gameObject.SetActive (true);
		errNotice.text = text;
		// The notice is shown here, and this method never hides it. A new error only replaces the
		// text.
		errNotice.GetComponent<AutoObjActive> ().SetActiveFalseTime (3.0f);
	}

	//----------
	//튜토리얼
	//----------
	public bool CheckTuto ()
	{
		// The tutorial counts as active for as long as UserData reports 0 for the card edit clear
		// flag.
		if (cUserData.GetTutoCardEditClear () == 0) {
			return true;
		}
		return false;
	}

	private void SetTutoStep (int step)
	{
		tutoStep = step;

		if (step == 1) {
			tutoText.text = cLocalDesc.GetUIMsg (eUIMsg.EDITDECK_CARDOUT_TUTO_MSG);
			tutoUI.SetActive (true);
		} else if (step == 2) {
			tutoText.text = cLocalDesc.GetUIMsg (eUIMsg.EDITDECK_CARDIN_TUTO_MSG);
			tutoUI.SetActive (true);
		} else {
			// Any step other than 1 or 2 hides the tutorial UI.
			tutoUI.SetActive (false);
		}
	}

	//----------
	//덱 표시
	//----------
	private void LoadDeck ()
	{
		// The deck is copied into a new list, but the hero is only a reference. Edits reach
		// UserData only in BtnSave.
		editDeck = new List<GameObject> (cUserData.decklist [editDeckNum].deckList);
		editHero = cUserData.decklist [editDeckNum].hero;

		// The button of the deck being edited is disabled, and the other deck's button is enabled.
		deck1Btn.interactable = (editDeckNum != 0);
		deck2Btn.interactable = (editDeckNum != 1);

		SetDeckRender ();
	}

	private int GetCntInDeck (int cardIdx)
	{
		// Counts editDeck entries with the same CardIdx by a linear scan. Callers run it inside
		// loops over every card.
		int cnt = 0;
		for (int i = 0; i < editDeck.Count; i++) {
			if (editDeck [i].GetComponent<CardInfo> ().CardIdx == cardIdx) {
				cnt++;
			}
		}
		return cnt;
	}

	private int GetCntTaken (int cardIdx)
	{
		int cnt = 0;
		// Each owned copy is its own entry in cardList, so the count is the number of entries with
		// a matching CardIdx.
		for (int i = 0; i < cUserData.cardList.Count; i++) {
			if (cUserData.cardList [i].GetComponent<CardInfo> ().CardIdx == cardIdx) {
				cnt++;
			}
		}
		return cnt;
	}

	private void SetDeckRender ()
	{
		//같은 카드끼리 묶어서 코스트 순으로
		List<GameObject> kinds = new List<GameObject> ();
		// Walking the sorted takenCardList gives the distinct deck cards in cost order, with no
		// separate sort.
		for (int i = 0; i < takenCardList.Count; i++) {
			if (0 < GetCntInDeck (takenCardList [i].Cardinfo.GetComponent<CardInfo> ().CardIdx)) {
				kinds.Add (takenCardList [i].Cardinfo);
			}
		}

		// For example, a deck with 3 of card A and 2 of card B fills two slots, "x3" and "x2". All
		// later slots are reset and get an empty count.
		for (int i = 0; i < deckCardRenderList.Count; i++) {
			if (i < kinds.Count) {
				deckCardRenderList [i].Card = kinds [i].GetComponent<CardInfo> ();
				deckCardRenderList [i].SetCardInfo ();
				deckCardCntTextList [i].text = "x" + GetCntInDeck (deckCardRenderList [i].Card.CardIdx).ToString ();
			} else {
				deckCardRenderList [i].SetInit ();
				deckCardCntTextList [i].text = string.Empty;
			}
		}

		// The label is the deck button's text followed by "count/MAX_DECK_CARD_COUNT".
		string deckName = cLocalDesc.GetUIMsg (editDeckNum == 0 ? eUIMsg.EDITDECK_DECK1_BTN_MSG : eUIMsg.EDITDECK_DECK2_BTN_MSG);
		deckCntText.text = deckName + " " + editDeck.Count.ToString () + "/" + Define.MAX_DECK_CARD_COUNT.ToString ();

		// The Unity object test treats both a missing hero and a destroyed one as "no hero", which
		// clears the name and the image.
		if (editHero) {
			heroNameText.text = cLocalDesc.GetName (editHero.GetComponent<CardInfo> ().CardIdx);
			heroImage.sprite = editHero.GetComponent<CardInfo> ().Image;
		} else {
			heroNameText.text = string.Empty;
			heroImage.sprite = null;
		}

		// The owned list is refreshed last because its in-deck counts depend on the edit just
		// made.
		ShwoCardColSet ();
	}

	//보유 카드 목록 갱신: 보유 수량, 판매 가능 수량, 덱에 더 넣을 수 없는 카드는 어둡게
	public void ShwoCardColSet ()
	{
		// The method is public and can run before Start has built the list. The null check covers
		// that case.
		if (takenCardList == null) {
			return;
		}

		for (int i = 0; i < takenCardList.Count; i++) {
			TakenCardCntInfo info = takenCardList [i];
			CardInfo card = info.Cardinfo.GetComponent<CardInfo> ();
			int inDeck = GetCntInDeck (card.CardIdx);

			info.Cnt = GetCntTaken (card.CardIdx);
			// Sellable copies are the owned copies minus the larger of the copies in this edit and
			// UserData's count from CheckCardCntInDeck. For example, owning 3 with 1 here and 2
			// reported gives 3 − 2 = 1. A result below 0 becomes 0.
			info.SellCnt = info.Cnt - System.Math.Max (inDeck, cUserData.CheckCardCntInDeck (card.CardIdx));
			if (0 > info.SellCnt) {
				info.SellCnt = 0;
			}

			takenCardTextList [i].text = card.Cost.ToString () + " " + cLocalDesc.GetName (card.CardIdx) + " " + inDeck.ToString () + "/" + info.Cnt.ToString ();

			// This uses the same test as BtnCardIn. Rows that can still take another copy get grey
			// 0.196, and the rest get grey 0.6.
			if (inDeck < info.Cnt && inDeck < Define.MAX_USER_HAS_SAME_CARD) {
				takenCardTextList [i].color = new Color (0.196f, 0.196f, 0.196f);
			} else {
				takenCardTextList [i].color = new Color (0.6f, 0.6f, 0.6f);
			}
		}
	}

	//----------
	//BTN
	//----------
	public void BtnExit ()
	{
		cGameData.effInfo.ButtonEffPlay ();

		if (bWaitingServer) {
			return;
		}

		// Leaving during the tutorial marks it cleared, so it does not start again next time.
		if (CheckTuto ()) {
			cUserData.TutoCardEditClear ();
		}
		// Unsaved changes in editDeck are dropped when the scene changes.
		Application.LoadLevel ((int)eIngameScene.MAIN_HOME);
	}

	//덱1, 덱2 선택 (0, 1) : 선택한 덱이 플레이 덱이 된다
	public void BtnDeckSelect (int num)
	{
		cGameData.effInfo.ButtonEffPlay ();

		if (bWaitingServer || num < 0 || num >= cUserData.decklist.Count) {
			return;
		}

		// Switching decks discards the unsaved working copy. It also makes the chosen deck the
		// play deck right away, before any save.
		editDeckNum = num;
		cUserData.SetSelectingPlayDeckNum (num);
		LoadDeck ();
	}

	//보유 카드 목록의 카드를 덱에 넣기
	public void BtnCardIn (int num)
	{
		cGameData.effInfo.ButtonEffPlay ();

		if (bWaitingServer || num < 0 || num >= takenCardList.Count) {
			return;
		}

		TakenCardCntInfo info = takenCardList [num];
		int inDeck = GetCntInDeck (info.Cardinfo.GetComponent<CardInfo> ().CardIdx);

		// The full-deck check comes first, so a full deck always shows the 30-over message.
		if (editDeck.Count >= Define.MAX_DECK_CARD_COUNT) {
			SetErrNotice (cLocalDesc.GetUIMsg (eUIMsg.EDITDECK_DECKINSERT_30OVER_ERR_MSG));
			return;
		}

		// Copies of a card are limited both by copies owned and by MAX_USER_HAS_SAME_CARD. For
		// example, owning 3 with a limit of 2 stops at 2.
		if (inDeck >= info.Cnt || inDeck >= Define.MAX_USER_HAS_SAME_CARD) {
			SetErrNotice (cLocalDesc.GetUIMsg (eUIMsg.EDITDECK_DECKINSERT_ERR_MSG));
			return;
		}

		editDeck.Add (info.Cardinfo);
		SetDeckRender ();

		// The first card added in step 2 clears the tutorial for good.
		if (tutoStep == 2) {
			cUserData.TutoCardEditClear ();
			SetTutoStep (0);
		}
	}

	//덱의 카드를 빼기 (DeckMoveCardLogic.BtnClick)
	public void RemoveCardDeck (GameObject cardObj)
	{
		// This runs from the slot's own click handler, so no button sound plays here.
		if (bWaitingServer || !cardObj) {
			return;
		}

		DeckMoveCardLogic deckCard = cardObj.GetComponent<DeckMoveCardLogic> ();
		if (deckCard == null || deckCard.Card == null) {
			return;
		}

		// Only the first matching copy is removed, so each click takes out one copy and keeps the
		// order of the others.
		for (int i = 0; i < editDeck.Count; i++) {
			if (editDeck [i].GetComponent<CardInfo> ().CardIdx == deckCard.Card.CardIdx) {
				editDeck.RemoveAt (i);
				break;
			}
		}
		SetDeckRender ();

		// Removing a card in step 1 moves the tutorial on to adding a card.
		if (tutoStep == 1) {
			SetTutoStep (2);
		}
	}

	//덱 초기화 : 덱을 비운다
	public void BtnReset ()
	{
		cGameData.effInfo.ButtonEffPlay ();

		if (bWaitingServer) {
			return;
		}

		// Only the working copy is emptied. The hero and the stored deck stay as they are.
		editDeck.Clear ();
		SetDeckRender ();
	}

	//기본 덱 : 보유 카드를 코스트 순으로 30장 채운다
	public void BtnDefaultDeck ()
	{
		cGameData.effInfo.ButtonEffPlay ();

		if (bWaitingServer) {
			return;
		}

		editDeck.Clear ();
		// Takes min(owned, MAX_USER_HAS_SAME_CARD) copies of each card in cost order and stops at
		// MAX_DECK_CARD_COUNT. If too few cards are owned, the deck stays short and BtnSave
		// rejects it.
		for (int i = 0; i < takenCardList.Count && editDeck.Count < Define.MAX_DECK_CARD_COUNT; i++) {
			int cnt = System.Math.Min (takenCardList [i].Cnt, Define.MAX_USER_HAS_SAME_CARD);
			for (int j = 0; j < cnt && editDeck.Count < Define.MAX_DECK_CARD_COUNT; j++) {
				editDeck.Add (takenCardList [i].Cardinfo);
			}
		}
		SetDeckRender ();
	}

	//덱 저장
	public void BtnSave ()
	{
		cGameData.effInfo.ButtonEffPlay ();

		if (bWaitingServer) {
			return;
		}

		// A deck can be saved only when it is full.
		if (editDeck.Count < Define.MAX_DECK_CARD_COUNT) {
			SetErrNotice (cLocalDesc.GetUIMsg (eUIMsg.EDITDECK_DECK_NOT_FULLCARD_ERR_MSG));
			return;
		}

		// The deck needs at least one cost-0 card and at least one cost-1 card. Other costs do not
		// count.
		bool cost0 = false;
		bool cost1 = false;
		for (int i = 0; i < editDeck.Count; i++) {
			int cost = editDeck [i].GetComponent<CardInfo> ().Cost;
			if (cost == 0) {
				cost0 = true;
			} else if (cost == 1) {
				cost1 = true;
			}
		}
		if (!cost0 || !cost1) {
			SetErrNotice (cLocalDesc.GetUIMsg (eUIMsg.EDITDECK_DECKSAVE_ERR_MSG));
			return;
		}

		// With no hero, the hero popup opens instead of saving, and the user must press save again
		// after choosing.
		if (!editHero) {
			BtnHeroSelectPop ();
			return;
		}

		// Writes into UserData's CDeckInfo in place. The deck list is replaced, not merged.
		CDeckInfo deck = cUserData.decklist [editDeckNum];
		deck.deckList.Clear ();
		deck.deckList.AddRange (editDeck);
		deck.hero = editHero;
		// A deck without a name becomes "DECK1" or "DECK2".
		if (string.IsNullOrEmpty (deck.deckName)) {
			deck.deckName = "DECK" + (editDeckNum + 1).ToString ();
		}

		if (cUserData.GetSelectingPlayDeckNum () != editDeckNum) {
			cUserData.SetSelectingPlayDeckNum (editDeckNum);
		}

		// Further input is blocked until SaveDeckOK.
		bWaitingServer = true;
		waitingServer.SetActive (true);
		cUserData.SaveDeckInfo ();
	}

	//덱 저장 완료 (UserData.RecvSaveDeck)
	public void SaveDeckOK ()
	{
		waitingServer.SetActive (false);
		bWaitingServer = false;

		// Sellable counts depend on UserData's deck counts, which the save has just changed.
		ShwoCardColSet ();
	}

	//----------
	//영웅 선택
	//----------
	public void BtnHeroSelectPop ()
	{
		cGameData.effInfo.ButtonEffPlay ();

		if (bWaitingServer) {
			return;
		}

		// Hero rows are created only when they are needed and are reused afterwards. Rows beyond
		// the current hero count are hidden.
		while (heroSelectTextList.Count < cUserData.heroList.Count) {
			heroSelectTextList.Add (NewRowText ("heroSelect" + heroSelectTextList.Count.ToString (), heroSelectPop));
		}
		for (int i = 0; i < heroSelectTextList.Count; i++) {
			if (i < cUserData.heroList.Count) {
				heroSelectTextList [i].text = cLocalDesc.GetName (cUserData.heroList [i].GetComponent<CardInfo> ().CardIdx);
				heroSelectTextList [i].gameObject.SetActive (true);
			} else {
				heroSelectTextList [i].gameObject.SetActive (false);
			}
		}

		heroSelectPop.SetActive (true);
	}

	//보유 영웅 목록의 num 번째를 덱 영웅으로
	public void BtnHeroSelect (int num)
	{
		cGameData.effInfo.ButtonEffPlay ();

		if (num < 0 || num >= cUserData.heroList.Count) {
			return;
		}

		// Only the working copy changes. BtnSave writes the hero to the stored deck.
		editHero = cUserData.heroList [num];
		heroSelectPop.SetActive (false);
		SetDeckRender ();
	}

	public void BtnPopClose ()
	{
		cGameData.effInfo.ButtonEffPlay ();

		heroSelectPop.SetActive (false);
		createCardPop.SetActive (false);
		sellCardPop.SetActive (false);
	}

	//----------
	//카드 제작 : GP (URARE 는 SGP)
	//----------
	private bool IsSGPCard (CardInfo card)
	{
		// URARE cards are priced in SGP, and every other grade in GP.
		return card.cardGrade == eCardGrade.URARE;
	}

	public void BtnCreateCardPop (int num)
	{
		cGameData.effInfo.ButtonEffPlay ();

		if (bWaitingServer || num < 0 || num >= takenCardList.Count) {
			return;
		}

		selectCard = takenCardList [num];
		// selectCard is shared between the two popups, so the sell popup is closed before this one
		// shows.
		sellCardPop.SetActive (false);
		SetCreateCardPop ();
		createCardPop.SetActive (true);
	}

	private void SetCreateCardPop ()
	{
		CardInfo card = selectCard.Cardinfo.GetComponent<CardInfo> ();
		// The price comes from GameData by card grade, and the currency label follows IsSGPCard.
		int price = cGameData.GetStonePrice (card.cardGrade);

		createCardNameText.text = cLocalDesc.GetName (card.CardIdx);
		createCardPriceText.text = cLocalDesc.GetUIMsg (eUIMsg.EDITDECK_CREATECARD_PRICE_MSG) + " " + price.ToString () + (IsSGPCard (card) ? " SGP" : " GP");
		createCardPriceIcon.sprite = IsSGPCard (card) ? cGameData.SGPIcon : cGameData.GPIcon;
		createCardCountText.text = cLocalDesc.GetUIMsg (eUIMsg.EDITDECK_CREATECARD_COUNT_MSG) + " " + selectCard.Cnt.ToString ();
		createCardBtn.interactable = CanCreate (card);
	}

	//FREE, EVENT 카드는 제작 불가, 같은 카드는 MAX_USER_HAS_SAME_CARD 장까지
	private bool CanCreate (CardInfo card)
	{
		if (card.cardGrade == eCardGrade.FREE || card.cardGrade == eCardGrade.EVENT) {
			return false;
		}
		// Uses the Cnt from the last ShwoCardColSet.
		return selectCard.Cnt < Define.MAX_USER_HAS_SAME_CARD;
	}

	public void BtnCreateCard ()
	{
		cGameData.effInfo.ButtonEffPlay ();

		if (bWaitingServer || selectCard == null) {
			return;
		}

		CardInfo card = selectCard.Cardinfo.GetComponent<CardInfo> ();
		// The check is repeated here because the button's state was only set when the popup
		// opened.
		if (!CanCreate (card)) {
			return;
		}

		// The price is compared with the balance of the card's own currency, GP or SGP.
		int price = cGameData.GetStonePrice (card.cardGrade);
		if (IsSGPCard (card)) {
			if (price > cUserData.GetSGP ()) {
				SetErrNotice (cLocalDesc.GetUIMsg (eUIMsg.ERR_NOT_ENOUGH_GAMEMONEY_MSG));
				return;
			}
		} else {
			if (price > cUserData.GetGP ()) {
				SetErrNotice (cLocalDesc.GetUIMsg (eUIMsg.ERR_NOT_ENOUGH_GAMEMONEY_MSG));
				return;
			}
		}

		bWaitingServer = true;
		waitingServer.SetActive (true);
		// Further input is blocked until CreateCardOK.
		cUserData.SendCreateCard (selectCard.Cardinfo);
	}

	//카드 제작 결과 (UserData.RecvCreateCard)
	public void CreateCardOK (bool isError)
	{
		if (isError) {
			return;
		}

		waitingServer.SetActive (false);
		bWaitingServer = false;

		// The counts are refreshed before the popup so that the new Cnt and button state show in
		// it.
		ShwoCardColSet ();
		if (selectCard != null) {
			SetCreateCardPop ();
		}
	}

	//----------
	//카드 판매 : GP (URARE 는 SGP) 를 돌려받는다. 덱에 들어 있는 카드는 팔 수 없다
	//----------
	public void BtnSellCardPop (int num)
	{
		cGameData.effInfo.ButtonEffPlay ();

		if (bWaitingServer || num < 0 || num >= takenCardList.Count) {
			return;
		}

		selectCard = takenCardList [num];
		createCardPop.SetActive (false);
		SetSellCardPop ();
		sellCardPop.SetActive (true);
	}

	private void SetSellCardPop ()
	{
		CardInfo card = selectCard.Cardinfo.GetComponent<CardInfo> ();
		// The sell price also comes from GameData by grade, with the same currency rule as
		// creating a card.
		int price = cGameData.GetStoneSellPrice (card.cardGrade);

		sellCardNameText.text = cLocalDesc.GetName (card.CardIdx);
		sellCardPriceText.text = cLocalDesc.GetUIMsg (eUIMsg.EDITDECK_CARDSHOW_PRICE_MSG) + " " + price.ToString () + (IsSGPCard (card) ? " SGP" : " GP");
		sellCardPriceIcon.sprite = IsSGPCard (card) ? cGameData.SGPIcon : cGameData.GPIcon;
		// Shows the owned count followed by the sellable count in parentheses, for example "3
		// (1)".
		sellCardCountText.text = cLocalDesc.GetUIMsg (eUIMsg.EDITDECK_CARDSHOW_COUNT_MSG) + " " + selectCard.Cnt.ToString () + " (" + selectCard.SellCnt.ToString () + ")";
		sellCardBtn.interactable = CanSell (card);
	}

	private bool CanSell (CardInfo card)
	{
		if (card.cardGrade == eCardGrade.FREE || card.cardGrade == eCardGrade.EVENT) {
			return false;
		}
		// A card can be sold only when ShwoCardColSet left at least one copy outside every deck.
		return 0 < selectCard.SellCnt;
	}

	public void BtnSellCard ()
	{
		cGameData.effInfo.ButtonEffPlay ();

		if (bWaitingServer || selectCard == null) {
			return;
		}

		if (!CanSell (selectCard.Cardinfo.GetComponent<CardInfo> ())) {
			return;
		}

		bWaitingServer = true;
		waitingServer.SetActive (true);
		// Further input is blocked until SellCardOK.
		cUserData.SendSellCard (selectCard.Cardinfo);
	}

	//카드 판매 결과 (UserData.RecvSellCard)
	public void SellCardOK (bool isError)
	{
		if (isError) {
			return;
		}

		waitingServer.SetActive (false);
		bWaitingServer = false;

		// The counts are refreshed first so that the reopened popup shows the reduced Cnt and
		// SellCnt.
		ShwoCardColSet ();
		if (selectCard != null) {
			SetSellCardPop ();
		}
	}
}
