/*
 * Drives the game's main title screen: it fills localized button labels, walks a new player
 * through a fixed chain of tutorial stages, and opens the practice, battle, story, account and
 * cash panels. Start picks the first tutorial stage the saved user data has not cleared, locks the
 * buttons that stage forbids and sets one stage flag. Update reads those flags every frame to run
 * the matching stage step, or idle guide chatter once all are clear. Ad viewing and purchases run
 * as send-then-receive pairs through Net: a Send or Btn method records state such as preCashCnt or
 * productID, and the matching Recv method uses it to show a before and after currency message.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class MainTitleLogic : MonoBehaviour
{
	public Canvas practicsCanvas;
	public Canvas storyCanvas;
	public Canvas storyDetailCanvas;
	public Canvas battleCanvas;
    public GameObject talkBG;
    public GameObject systalkBG;
	public Text sysText;

	public Text gpText;
	public Text sgpText;
	public Text cpText;
    public Button guidBtn;

	public Button shopBtn;
	public Button heroShopBtn;
	public Button editDeckBtn;
	public Button arenaBtn;

	public Button practicsBtn;
	public Button storyBtn;
	public Text practicsText;
	public Text storyModeText;
	public Text battleText;
	public Text shopText;
	public Text heroShopText;
	public Text editDeckText;
	public Text tutoText;
	public Text mirrorText;


	public Text nickInputDesc;
	public Text nickInputBtnText;
	public Text cardPackTutoText;
	public Text editDeckTutoText;
	public Text arenaTutoText;
	public Text heroShopTutoText;

	public Button	accountBtn;
	public Text	accountBtnText;
	public Button	adBtn;
	public Text	adBtnText;
	public Text	adRemainTimeText;
	public Button	cashBtn;
	public Text	cashBtnText;

	/// <summary>
	/// Offset added to a 1-based chapter number to get its scene build index, so chapter 3 loads
	/// scene 18.
	/// </summary>
	private int				storyModeScenePlusNum	= 15;

	public List<int> FirstJoinCinemaTalk;

	public GameObject FirstJoinCinema;
	/// <summary>
	/// Seconds the first-join cinema waits before its first talk line appears;
	/// FirstJoinCinemaTermETime accumulates frame time toward it.
	/// </summary>
	private float	FirstJoinCinemaTermTime		= 2.0f;
	private float	FirstJoinCinemaTermETime;

	/// <summary>
	/// The five stage flags below are checked in Update in this order, so at most one stage step
	/// runs per frame; only Start and SetNickFin set them in this class.
	/// </summary>
	bool				nickStateBefore;
	bool				nickState;
	public GameObject	cardPackTutoUI;
	bool				cardPackState;
	public GameObject	heroShopTutoUI;
	bool				heroShopState;
	public GameObject	editDeckTutoUI;
	bool				editDeckState;
	public GameObject	arenaTutoUI;
	bool				arenaState;

	LocalDesc			cLocalDesc;
	UserData			cUserData;
	GameData			cGameData;
	ALLCardInfo			cAllCardInfo;
	Net					cNet;

	public GameObject	nickUI;
	public Text			nickPreText;
	public Text			nickInputText;
	public Text			nickRenderText;
	public Text			errText;

	// Use this for initialization
	void Start()
	{
		cLocalDesc		= GameObject.FindGameObjectWithTag("God").GetComponent<LocalDesc>();
		cAllCardInfo	= GameObject.FindGameObjectWithTag("God").GetComponent<ALLCardInfo>();
		cUserData		= GameObject.FindGameObjectWithTag("God").GetComponent<UserData>();
		cGameData		= GameObject.FindGameObjectWithTag("God").GetComponent<GameData>();
		cNet			= GameObject.FindGameObjectWithTag("God").GetComponent<Net>();

		// heroAni stays null when the selected hero has no animation prefab, which is why every
		// later use of heroAni is null-checked.
		if (cUserData.GetSelectingPlayHero().GetComponent<CardInfo>().ChrAni)
		{
			heroAni = Instantiate(cUserData.GetSelectingPlayHero().GetComponent<CardInfo>().ChrAni, guidBtn.transform.position, new Quaternion(0, 0, 0, 0)) as GameObject;
		}

		cGameData.SoundPlayMainBGM();

		practicsText.text		= cLocalDesc.GetUIMsg(eUIMsg.MAINTITLE_PRACTICS_BTN_MSG);
		storyModeText.text		= cLocalDesc.GetUIMsg(eUIMsg.MAINTITLE_STORY_BTN_MSG);
		battleText.text			= cLocalDesc.GetUIMsg(eUIMsg.MAINTITLE_BATTLE_BTN_MSG);
		shopText.text			= cLocalDesc.GetUIMsg(eUIMsg.MAINTITLE_SHOP_BTN_MSG);
		heroShopText.text		= cLocalDesc.GetUIMsg(eUIMsg.MAINTITLE_HEROSHOP_BTN_MSG);
		editDeckText.text		= cLocalDesc.GetUIMsg(eUIMsg.MAINTITLE_EDITDECK_BTN_MSG);
		tutoText.text			= cLocalDesc.GetUIMsg(eUIMsg.MAINTITLE_TUTO_BTN_MSG);
		mirrorText.text			= cLocalDesc.GetUIMsg(eUIMsg.MAINTITLE_MIRROR_BTN_MSG);

		cardPackTutoText.text	= cLocalDesc.GetUIMsg(eUIMsg.MAINTITLE_CARDPACK_TUTO_MSG);
		editDeckTutoText.text	= cLocalDesc.GetUIMsg(eUIMsg.MAINTITLE_DECKEDIT_TUTO_MSG);
		arenaTutoText.text		= cLocalDesc.GetUIMsg(eUIMsg.MAINTITLE_ARENA_TUTO_MSG);
		heroShopTutoText.text	= cLocalDesc.GetUIMsg(eUIMsg.MAINTITLE_HEROSHOP_TUTO_MSG);

		accountBtnText.text		= cLocalDesc.GetUIMsg(eUIMsg.MAINTITLE_ACCOUNT_BTN_MSG);
		adBtnText.text			= cLocalDesc.GetUIMsg(eUIMsg.MAINTITLE_AD_BTN_MSG);
		cashBtnText.text		= cLocalDesc.GetUIMsg(eUIMsg.MAINTITLE_CASH_BTN_MSG);

		// Stages are tested in order nick, card pack, card edit, arena, hero select; the first one
		// whose clear value is 0 wins, and each later stage leaves more buttons enabled than the
		// one before it.
		if (cUserData.GetTutoNickClear() == 0)
		{
			cUserData.TutoClear();
			shopBtn.interactable		= false;
			heroShopBtn.interactable	= false;
			editDeckBtn.interactable	= false;
			arenaBtn.interactable		= false;
			practicsBtn.interactable	= false;
			storyBtn.interactable		= false;

			nickStateBefore = true;

			accountBtn.interactable		= false;
			cashBtn.interactable		= false;
		}
		else if (cUserData.GetTutoCardPackClear() == 0)
		{
			shopBtn.interactable		= false;
			heroShopBtn.interactable	= false;
			editDeckBtn.interactable	= false;
			arenaBtn.interactable		= false;
			practicsBtn.interactable	= false;
			storyBtn.interactable		= false;

			cardPackState = true;

			nickRenderText.text = (cUserData.GetNick());

			accountBtn.interactable = false;
			cashBtn.interactable = false;
		}
		else if (cUserData.GetTutoCardEditClear() == 0)
		{
			heroShopBtn.interactable		= false;
			editDeckBtn.interactable	= false;
			arenaBtn.interactable		= false;
			practicsBtn.interactable	= false;
			storyBtn.interactable		= false;

			editDeckState = true;

			nickRenderText.text = (cUserData.GetNick());
			accountBtn.interactable = false;
			cashBtn.interactable = false;
		}
		else if (cUserData.GetTutoArenaClear() == 0)
		{
			heroShopBtn.interactable	= false;
			arenaBtn.interactable		= false;
			practicsBtn.interactable	= false;
			storyBtn.interactable		= false;

			arenaState = true;

			nickRenderText.text = (cUserData.GetNick());
			accountBtn.interactable		= false;
			cashBtn.interactable		= false;
		}
		else if (cUserData.GetTutoHeroSelectClear() == 0)
		{
			heroShopBtn.interactable	= false;
			practicsBtn.interactable	= false;
			storyBtn.interactable		= false;

			heroShopState = true;

			nickRenderText.text = (cUserData.GetNick());
			accountBtn.interactable		= false;
			cashBtn.interactable		= false;
		}
		else
		{
			// PvP is only marked possible here when every tutorial stage is already cleared.
			cUserData.SetPvPPossibleState(true);

			nickRenderText.text = (cUserData.GetNick());
		}

		// The first-join cinema stays visible only for the nickname stage, where NickTuto later
		// hides it itself.
		if (!nickStateBefore)
		{
			FirstJoinCinema.gameObject.SetActive(false);
		}



		GameObject.Find("UnityCom").GetComponent<AndroidComBase>().InitJO();

		// Until hero selection is cleared, Start stops here, so no pending purchase is resent and
		// the collection rate, arena reward counter and free pack button are not shown.
		if (cUserData.GetTutoHeroSelectClear() == 0)
		{
			return;
		}

		CheckSendPurchaseToken();

		collectionRate.text = cUserData.CalcRateCardCollection().ToString() + "%";

		// Picks the first reward tier the play count has not reached and shows how many plays
		// remain; for example, with a count of 3 and arenaPlayRewardCnt1 of 5, it shows 2
		// remaining and reward 1 with the CP icon. At or past the third threshold nothing is
		// activated.
		if (cUserData.GetArenaPlayCnt() < cGameData.arenaPlayRewardCnt1)
		{
			arenaPlayBtn.gameObject.SetActive(true);
			arenaPlayRewardIConCP.gameObject.SetActive(true);
			arenaPlayRewardCntText.text = (cGameData.arenaPlayRewardCnt1 - cUserData.GetArenaPlayCnt()).ToString();
			arenaPlayRewardText.text = cGameData.arenaPlayReward1.ToString();
		}
		else if (cUserData.GetArenaPlayCnt() < cGameData.arenaPlayRewardCnt2)
		{
			arenaPlayBtn.gameObject.SetActive(true);
			arenaPlayRewardIConSGP.gameObject.SetActive(true);
			
			int remainNum = cGameData.arenaPlayRewardCnt2 - cUserData.GetArenaPlayCnt();

			arenaPlayRewardCntText.text = remainNum.ToString();
			arenaPlayRewardText.text = cGameData.arenaPlayReward2.ToString();
		}
		else if (cUserData.GetArenaPlayCnt() < cGameData.arenaPlayRewardCnt3)
		{
			arenaPlayBtn.gameObject.SetActive(true);
			arenaPlayRewardIConSGP.gameObject.SetActive(true);
			
			int remainNum = cGameData.arenaPlayRewardCnt3 - cUserData.GetArenaPlayCnt();

			arenaPlayRewardCntText.text = remainNum.ToString();
			arenaPlayRewardText.text = cGameData.arenaPlayReward3.ToString();
		}

		if (!cUserData.GetFreePack())
		{
			freePackBtn.gameObject.SetActive(true);
		}


	}

	// Update is called once per frame
	void Update()
	{
		// Currency labels are refreshed every frame, so a balance changed by a server reply
		// appears without any explicit refresh call.
		gpText.text		= cUserData.GetGP().ToString();
		sgpText.text	= cUserData.GetSGP().ToString();
		cpText.text		= cUserData.GetCP().ToString();

		if (nickStateBefore)
		{
			NickTuto();
		}
		else if (cardPackState)
		{
			cardPackTuto();
		}
		else if (editDeckState)
		{
			EditDeckTuto();
		}
		else if (arenaState)
		{
			EditArenaTuto();
        }
		else if (heroShopState)
		{
			HeroShopTuto();
		}
		else
		{
            // After an ad reward, a purchase or an error message, the guide stays quiet for
            // guidTalkForbidTime seconds; when that time passes, the hero animation is reset to
            // its normal state.
            if(guidTalkForbid)
            {
                guidTalkForbidETime += Time.deltaTime;
                if(guidTalkForbidETime > guidTalkForbidTime)
                {
                    guidTalkForbidETime = 0;
                    guidTalkForbid = false;
                    if (heroAni) heroAni.GetComponent<HeroAniCon>().Init();
                }
            }

            // The system talk bubble hides itself after 10 seconds, so whenever it is inactive a
            // new random guide line, index 0 to 12, is shown, giving a fresh line about every 10
            // seconds.
            if (!systalkBG.activeSelf)
            {
                systalkBG.SetActive(true);
                systalkBG.GetComponent<AutoObjActive>().SetActiveFalseTime(10.0f);
                sysText.text = cLocalDesc.GetComponent<LocalDesc>().GetGuideChoboGuideTalk(UnityEngine.Random.Range(0, 13));
            }

            // A positive wait shows whole seconds left, so 37.8 displays as 37; only a wait of
            // exactly 0 re-enables the ad button, and a negative value changes neither the button
            // nor the text.
            if (0 < cUserData.adWaiting)
			{
				int remainTime = (int) cUserData.adWaiting;
				adRemainTimeText.text = remainTime.ToString();
				adBtn.interactable = false;
			}
			else if (0 == cUserData.adWaiting)
			{
				adBtn.interactable = true;
				adRemainTimeText.text = String.Empty;
			}
        }
	}

	/// <summary>
	/// Plays the first-join cinema: after the initial delay, it shows one queued scenario line at a
	/// time, each for 3 seconds, taking lines from the front of FirstJoinCinemaTalk. When the queue
	/// is empty and the last bubble has hidden, it opens the nickname input once; setting nickState
	/// prevents it from opening again.
	/// </summary>
	private void NickTuto()
	{
		FirstJoinCinemaTermETime += Time.deltaTime;

		if (FirstJoinCinemaTermETime >= FirstJoinCinemaTermTime)
		{
			if (0 < FirstJoinCinemaTalk.Count)
			{
				if (talkBG.activeSelf == false)
				{
					talkBG.SetActive(true);
					talkBG.GetComponent<AutoObjActive>().SetActiveFalseTime(3.0f);

					talkBG.GetComponentInChildren<Text>().text = cLocalDesc.GetComponent<LocalDesc>().GetScenarioTalk(FirstJoinCinemaTalk[0]);
					FirstJoinCinemaTalk.RemoveAt(0);
				}
			}
			else
			{
				if (FirstJoinCinemaTalk.Count == 0
				&&  talkBG.activeSelf == false
				&&  nickState == false)
				{
					FirstJoinCinema.gameObject.SetActive(false);

					nickState = true;

					// Suggests a random stock nickname, index 0 to 59, which EndNickInputField
					// uses if the player types nothing.
					nickPreText.text = cLocalDesc.GetComponent<LocalDesc>().GetRandomNick(UnityEngine.Random.Range(0, 60));

					nickInputDesc.text		= cLocalDesc.GetUIMsg(eUIMsg.MAINTITLE_NICK_INPUT_DESC_MSG);
					nickInputBtnText.text	= cLocalDesc.GetUIMsg(eUIMsg.MAINTITLE_NICK_INPUT_BTN_MSG);

					nickUI.gameObject.SetActive(true);
				}
			}
		}
	}

	/// <summary>
	/// Waits until the talk bubble has hidden, so the line shown by SetNickFin is read first,
	/// before showing the card pack hint and unlocking the shop.
	/// </summary>
	private void cardPackTuto()
	{
		if (talkBG.activeSelf == false)
		{
			cardPackTutoUI.SetActive(true);
			shopBtn.interactable = true;
		}
	}

	/// <summary>
	/// Empty input falls back to the suggested nickname in nickPreText, so a name is always sent.
	/// </summary>
	public void EndNickInputField()
	{
		if (nickInputText.text.Length != 0)
		{
			cUserData.SendNick(nickInputText.text);
		}
		else
		{
			cUserData.SendNick(nickPreText.text);
		}

		nickUI.gameObject.SetActive(false);

	}

	/// <summary>
	/// Moves the tutorial from the nickname stage to the card pack stage: it marks the nickname
	/// stage cleared and swaps the flags, so the next Update runs cardPackTuto instead of NickTuto.
	/// </summary>
	public void SetNickFin()
	{
		talkBG.SetActive(true);
		talkBG.GetComponent<AutoObjActive>().SetActiveFalseTime(3.0f);
		talkBG.GetComponentInChildren<Text>().text = cLocalDesc.GetComponent<LocalDesc>().GetScenarioTalk(90060);

		cUserData.TutoNickClear();
		cardPackState = true;
		nickStateBefore = false;

		nickRenderText.text = (cUserData.GetNick());
	}

	/// <summary>
	/// Runs every frame while its stage flag is set, re-activating the hint and the unlocked button
	/// each time.
	/// </summary>
	private void EditDeckTuto()
	{
		editDeckTutoUI.SetActive(true);
		editDeckBtn.interactable		= true;
	}

	/// <summary>
	/// Unlocks arena, practice and story together, leaving only the hero shop locked for the last
	/// stage.
	/// </summary>
	private void EditArenaTuto()
	{
		arenaTutoUI.SetActive(true);
		arenaBtn.interactable			= true;
		practicsBtn.interactable		= true;
		storyBtn.interactable			= true;
	}

	private void HeroShopTuto()
	{
		heroShopTutoUI.SetActive(true);
		heroShopBtn.interactable		= true;
	}

	public void PracticsBtnClick()
	{
		cGameData.effInfo.ButtonEffPlay();
		practicsCanvas.gameObject.SetActive(true);
	}

	public void PracticsCloseBtnClick()
	{
		cGameData.effInfo.ButtonEffPlay();
		practicsCanvas.gameObject.SetActive(false);
	}

	public void BattleBtnClick()
	{
		cGameData.effInfo.ButtonEffPlay();
		battleCanvas.gameObject.SetActive(true);
	}

	public void BattleCloseBtnClick()
	{
		cGameData.effInfo.ButtonEffPlay();
		battleCanvas.gameObject.SetActive(false);
	}

	public List<Button>		chapterBtnList;
	public List<Image>		chapterBtnIConList;
	public List<Text>		chapterBtnClearTextList;

	/// <summary>
	/// clearNum is the 0-based index of the current chapter. With GetStoryModeNum of 3, buttons 0
	/// and 1 show their clear marker, button 2 is left playable, and buttons 3 and above are
	/// darkened and disabled. The three chapter lists must be at least as long as chapterBtnList.
	/// </summary>
	public void BtnStoryClick()
	{
		cGameData.effInfo.ButtonEffPlay();

		int clearNum = cUserData.GetStoryModeNum() - 1;

		for (int i = 0; i < chapterBtnList.Count; ++i)
		{
			if (i < clearNum)
			{
				chapterBtnClearTextList[i].gameObject.SetActive(true);
			}
			else if (i == clearNum)
			{
				continue;
			}
			else
			{
				chapterBtnIConList[i].color = new Color(0, 0, 0);
				chapterBtnList[i].interactable = false;
			}
		}

		storyCanvas.gameObject.SetActive(true);
	}

	public void BtnStoryCloseClick()
	{
		cGameData.effInfo.ButtonEffPlay();
		storyCanvas.gameObject.SetActive(false);
	}

	private int selectChapNum;

	public Text			storyText;
	public Text			rewardCPText;
	public Text			rewardSGPText;
	public GameObject	rewardCard;

	/// <summary>
	/// chapNum arrives 1-based and is kept that way in selectChapNum for BtnStoryStart, then
	/// lowered to 0-based for the GameData reward and text lookups.
	/// </summary>
	public void BtnStoryDetailClick(int chapNum)
	{
		selectChapNum = chapNum;

		chapNum -= 1;

		rewardCPText.text = cGameData.GetStoryRewardCP(chapNum).ToString();
		rewardSGPText.text = cGameData.GetStoryRewardSGP(chapNum).ToString();

		storyText.text = cLocalDesc.GetStoryDesc(cGameData.GetStoryText(chapNum));

		// The reward card is always reset first; a reward card index of 0 means the chapter gives
		// no card, so the blank card stays.
		rewardCard.GetComponent<DeckMoveCardLogic>().SetInit();
		if (cGameData.GetStoryRewardCardIdx(chapNum) != 0)
		{
			rewardCard.GetComponent<DeckMoveCardLogic>().Card = cAllCardInfo.GetUnitMagicObj(cGameData.GetStoryRewardCardIdx(chapNum)).GetComponent<CardInfo>();
			rewardCard.GetComponent<DeckMoveCardLogic>().SetCardInfo();
		}

		cGameData.effInfo.ButtonEffPlay();
		storyCanvas.gameObject.SetActive(false);
		storyDetailCanvas.gameObject.SetActive(true);
	}

	public void BtnStoryDetailCloseClick()
	{
		cGameData.effInfo.ButtonEffPlay();
		storyDetailCanvas.gameObject.SetActive(false);

		storyCanvas.gameObject.SetActive(true);
	}

	/// <summary>
	/// Uses the chapter chosen in BtnStoryDetailClick; calling this before any detail click loads
	/// scene storyModeScenePlusNum with chapter 0.
	/// </summary>
	public void BtnStoryStart()
	{
		cUserData.SetSelectChapNum(selectChapNum);
		Application.LoadLevel(selectChapNum + storyModeScenePlusNum);
	}

	public Canvas	accountInputCanvas;
	public Text		PassWordInputText;
	public Canvas	accountInfoCanvas;
	public Text		ID;
	public Text		PW;

	/// <summary>
	/// Guide clicks are ignored during any tutorial stage; otherwise the hero reacts and says one
	/// of nine random lines, 0 to 8, for the selected hero.
	/// </summary>
	public void GuildBtnClick()
	{
		if (nickStateBefore == true
		||  cardPackState == true
		||  editDeckState == true
		||  arenaState == true
		||  heroShopState == true)
		{
			return;
		}

		if (heroAni) heroAni.GetComponent<HeroAniCon>().SetReAct();

		talkBG.SetActive(true);
		talkBG.GetComponent<AutoObjActive>().SetActiveFalseTime(3.0f);
		talkBG.GetComponentInChildren<Text>().text = cLocalDesc.GetComponent<LocalDesc>().GetGuideClickTalk(cUserData.GetSelectingPlayHero().GetComponent<CardInfo>().CardIdx, UnityEngine.Random.Range(0, 9));
	}

	public void ErrMsg(string msg)
	{
		errText.text = msg;
	}

	public void BtnAccount()
	{
		accountInputCanvas.gameObject.SetActive(true);
	}

	public void BtnAccountDisable()
	{
		accountInputCanvas.gameObject.SetActive(false);
	}

	/// <summary>
	/// Passwords shorter than 4 characters are dropped with only a log line; a valid one is held in
	/// Pass2 until SetPassFin confirms it.
	/// </summary>
	public void BtnPassWordInputDone()
	{
		if (4 > PassWordInputText.text.Length)
		{
			Debug.Log("BtnPassWordInputDone len");
			return;
		}

		cUserData.SetPass2(PassWordInputText.text);
		cUserData.SendPass(PassWordInputText.text);
	}

	/// <summary>
	/// On success the pending password in Pass2 becomes the stored one and Pass2 is emptied before
	/// ID and password are shown; on error Pass2 is left as it was and a message appears.
	/// </summary>
	public void SetPassFin(bool err)
	{
		accountInputCanvas.gameObject.SetActive(false);
		accountInfoCanvas.gameObject.SetActive(true);

		if (!err)
		{
			cUserData.SetPass(cUserData.GetPass2());
			cUserData.SetPass2(String.Empty);
			ID.text = cUserData.ID;
			PW.text = cUserData.GetPass();
		}
		else
		{
			GuildTalkErrOSMSG("PW Set fail");
		}
	}

	public void BtnAccountInfoOk()
	{
		accountInfoCanvas.gameObject.SetActive(false);
	}

	/// <summary>
	/// Starts the ad timer at 120 seconds and blocks PvP while the ad request is outstanding;
	/// RecvWatchAD or RecvWatchADEnd sets PvP possible again.
	/// </summary>
	public void BtnWatchAD()
	{
		cUserData.adWaiting = 120.0f;
		adBtn.interactable = false;
		cNet.SendPacket(69, false);
		cUserData.SetPvPPossibleState(false);
	}


	/// <summary>
	/// The daily-limit error and any other error each restore PvP and clear the ad timer so the
	/// button becomes usable again; with no error the rewarded ad is shown, and a failed show
	/// reports the daily-limit message.
	/// </summary>
	public void RecvWatchAD(eGameError err)
	{
		if (err == eGameError.ERR_ADS_WATCHING_COUNT_LIMITED)
		{
			Debug.Log("RecvWatchADEnd Error : " + err);
			GuildTalkErrOSMSG(cLocalDesc.GetUIMsg(eUIMsg.MAINTITLE_AD_DAILY_LIMIT_MSG));
			cUserData.SetPvPPossibleState(true);
			cUserData.adWaiting = 0.0f;
		}
		else if (err != eGameError.ERR_NO_ERROR)
		{
			Debug.Log("RecvWatchADEnd Error : " + err);
			GuildTalkErrOSMSG(cLocalDesc.GetUIMsg(eUIMsg.MAINTITLE_AD_FAIL_MSG));
			cUserData.SetPvPPossibleState(true);
			cUserData.adWaiting = 0.0f;
		}
		else
		{
			// 애드메니저
			var ads = GetComponent<UnityAdsHelper>();
			if (!ads.ShowRewardedAd())
			{
				Debug.Log("RecvWatchADEnd Error : " + err);
				GuildTalkErrOSMSG(cLocalDesc.GetUIMsg(eUIMsg.MAINTITLE_AD_DAILY_LIMIT_MSG));
				cUserData.SetPvPPossibleState(true);
				return;
			}
		}
	}

	/// <summary>
	/// Captures CP before the reward request, so RecvWatchADEnd can show the change as before -&gt;
	/// after.
	/// </summary>
	public void SendWatchADEnd()
	{
		preCashCnt = cUserData.GetCP();

		cNet.SendPacket(71, false);
	}

	public void SendWatchADEndFail()
	{
		GuildTalkErrOSMSG(cLocalDesc.GetUIMsg(eUIMsg.MAINTITLE_AD_FAIL_MSG));
		cUserData.SetPvPPossibleState(true);
	}

	public void RecvWatchADEnd(eGameError err)
	{
		if (err != eGameError.ERR_NO_ERROR)
		{
			Debug.Log("RecvWatchADEnd Error : " + err);
			GuildTalkErrOSMSG(cLocalDesc.GetUIMsg(eUIMsg.MAINTITLE_AD_DAILY_LIMIT_MSG));
		}
		else
		{
			guidTalkForbid = true;
			guidTalkForbidETime = 0;

			// Restarts the 120-second ad cooldown only after a confirmed reward.
			cUserData.SetADWaiting(120.0f);
			if (heroAni) heroAni.GetComponent<HeroAniCon>().SetJoy(false);
			systalkBG.SetActive(true);
			systalkBG.GetComponent<AutoObjActive>().SetActiveFalseTime(guidTalkForbidTime);
			sysText.text = cLocalDesc.GetUIMsg(eUIMsg.MAINTITLE_AD_SUCCESS_MSG1) + preCashCnt.ToString() + " -> " + cUserData.GetCP().ToString() + cLocalDesc.GetUIMsg(eUIMsg.MAINTITLE_AD_SUCCESS_MSG2);
		}

		// Runs on both success and failure, so PvP never stays blocked after the reply.
		cUserData.SetPvPPossibleState(true);
	}

	public Canvas	cashCanvas;
	public Text		collectionRate;

	/// <summary>
	/// CP balance recorded before an ad reward or purchase, used only in the success messages.
	/// </summary>
	private int preCashCnt;

	public Text		arenaPlayRewardText;
	public Text		arenaPlayRewardCntText;
	public Button	arenaPlayBtn;
	public Button	freePackBtn;
	public GameObject		firstPurchaseBonusTextList;

	public GameObject		eventCardPurcahseInfo;
	public GameObject		eventCardInfo;
	public Text				eventCardPeriodText;

	/// <summary>
	/// Hero animation object created in Start; null when the hero has none.
	/// </summary>
	GameObject				heroAni;
	public Text debugText;

	public Image	arenaPlayRewardIConCP;
	public Image	arenaPlayRewardIConSGP;

	/// <summary>
	/// Shows the first-purchase bonus only while the user has never bought, and the event card
	/// offer only when its card index is nonzero. preCashCnt is captured on opening, so the
	/// purchase success message compares against the balance at that moment.
	/// </summary>
	public void BtnCashCanvas()
	{
		if (cUserData.GetFirstPurchase() == false)
		{
			firstPurchaseBonusTextList.gameObject.SetActive(true);
		}
		else
		{
			if (firstPurchaseBonusTextList.activeSelf)
			{
				firstPurchaseBonusTextList.gameObject.SetActive(false);
			}
		}

		if (cUserData.GetEventCardPurchase() != 0)
		{
			eventCardPurcahseInfo.gameObject.SetActive(true);

			eventCardPeriodText.text = "~ " + cUserData.GetEventCardPeriod().ToString() + " PST";
			eventCardInfo.GetComponent<DeckMoveCardLogic>().SetInit();
			eventCardInfo.GetComponent<DeckMoveCardLogic>().Card = cAllCardInfo.GetUnitMagicObj(cUserData.GetEventCardPurchase()).GetComponent<CardInfo>();
			eventCardInfo.GetComponent<DeckMoveCardLogic>().SetCardInfo();
		}
		else
		{
			if (eventCardPurcahseInfo.activeSelf)
			{
				eventCardPurcahseInfo.gameObject.SetActive(false);
			}
		}


		cashCanvas.gameObject.SetActive(true);
		preCashCnt = cUserData.GetCP();
	}

	public void BtnCashCanvasDisable()
	{
		cashCanvas.gameObject.SetActive(false);
	}

	/// <summary>
	/// Each Buy method stores its product id before the platform purchase starts, because the token
	/// reply in SendPurchaseToken or SendPurchaseTokenIOS pairs the token with this field.
	/// </summary>
	public void BtnBuy100Cri()
	{
		productID = "100_cristal";

		GameObject.Find("UnityCom").GetComponent<AndroidComBase>().ItemCri100();
	}

	public void BtnBuy500Cri()
	{
		productID = "500_cristal";

		GameObject.Find("UnityCom").GetComponent<AndroidComBase>().ItemCri500();
	}

	public void BtnBuy1000Cri()
	{
		productID = "1000_cristal";

		GameObject.Find("UnityCom").GetComponent<AndroidComBase>().ItemCri1000();
	}

	public void BtnBuy3000Cri()
	{
		productID = "3000_cristal";

		GameObject.Find("UnityCom").GetComponent<AndroidComBase>().ItemCri3000();
	}

	public void BtnBuy5000Cri()
	{
		productID = "5000_cristal";

		GameObject.Find("UnityCom").GetComponent<AndroidComBase>().ItemCri5000();
	}

	public void BtnBuy10000Cri()
	{
		productID = "10000_cristal";

		GameObject.Find("UnityCom").GetComponent<AndroidComBase>().ItemCri10000();
	}

	/// <summary>
	/// Resends a purchase whose token and product were saved by SetProductInfo but not yet cleared
	/// by ResetProductInfo, so a purchase interrupted before the server replied is checked again on
	/// the next title visit.
	/// </summary>
	public void CheckSendPurchaseToken()
	{
		if (cUserData.CheckProductPurchase())
		{
			sCS_BILLING_CHECK_REQUEST packet = new sCS_BILLING_CHECK_REQUEST();
			packet.Init();
			// UTF8.GetBytes writes from index 0 of the packet's fixed arrays and throws
			// ArgumentException if the encoded bytes do not fit.
			System.Text.Encoding.UTF8.GetBytes(cUserData.token, 0, cUserData.token.Length, packet.BillingCode, 0);
			System.Text.Encoding.UTF8.GetBytes(cUserData.produckID, 0, cUserData.produckID.Length, packet.ProductID, 0);

			cNet.SendPacket(packet, 73, true);
		}
	}

	string productID;

	/// <summary>
	/// Saves the token and product before sending, so that if no reply arrives,
	/// CheckSendPurchaseToken can resend them on a later Start.
	/// </summary>
	public void SendPurchaseToken(string token)
	{
		Debug.Log("SendPurchaseToken");
		cUserData.SetProductInfo(token, productID);

		sCS_BILLING_CHECK_REQUEST packet = new sCS_BILLING_CHECK_REQUEST();
		packet.Init();
		System.Text.Encoding.UTF8.GetBytes(token, 0, token.Length, packet.BillingCode, 0);
		System.Text.Encoding.UTF8.GetBytes(productID, 0, productID.Length, packet.ProductID, 0);

		cNet.SendPacket(packet, 73, true);
	}

	public void SendPurchaseTokenIOS(string token)
	{
		cUserData.SetProductInfo(token, productID);

		List<sCS_NOTICE_IOS_BILLCHECK_REQUEST> iOSDataList;
		// The iOS token is split into chunks; when splitting fails, nothing is sent and the
		// product info stays saved.
		bool isSuc = sCS_NOTICE_IOS_BILLCHECK_REQUEST.MakeSplitedData(token, out iOSDataList);

		if (isSuc)
		{
			// Chunks are framed by a start packet and an end packet; only the end packet passes
			// true as the last argument.
			cNet.SendPacket(77, false);

			for (int i = 0; i < iOSDataList.Count; ++i)
			{
				cNet.SendPacket(iOSDataList[i], 78, false);

				Debug.Log("Send sCS_NOTICE_IOS_BILLCHECK_REQUEST");
			}

			cNet.SendPacket(79, true);
		}
	}

	/// <summary>
	/// Always closes the cash panel and clears the saved product info and productID, whether the
	/// purchase succeeded or failed.
	/// </summary>
	public void RecvPurchaseToken(eGameError err)
	{
		BtnCashCanvasDisable();

		if (err != eGameError.ERR_NO_ERROR)
		{
			Debug.Log("_CS_BILLING_CHECK_RESULT Error : " + err);
			GuildTalkErrOSMSG(cLocalDesc.GetUIMsg(eUIMsg.MAINTITLE_CASH_BUY_FAIL_MSG));
		}
		else
		{
			cUserData.bFirstPurchase = true;

			guidTalkForbid = true;
			guidTalkForbidETime = 0;

			if (heroAni) heroAni.GetComponent<HeroAniCon>().SetJoy(false);
			systalkBG.SetActive(true);
			systalkBG.GetComponent<AutoObjActive>().SetActiveFalseTime(guidTalkForbidTime);
			sysText.text = cLocalDesc.GetUIMsg(eUIMsg.MAINTITLE_CASH_BUY_SUCCESS_MSG1) + preCashCnt.ToString() + " -> " + cUserData.GetCP().ToString() + cLocalDesc.GetUIMsg(eUIMsg.MAINTITLE_CASH_BUY_SUCCESS_MSG2);


			// Only the three largest packs clear the event card offer shown in BtnCashCanvas.
			if ("3000_cristal" == productID
			|| "5000_cristal" == productID
			|| "10000_cristal" == productID)
			{
				cUserData.SetEventCardPurchase(0, 0);
			}

		}

		cUserData.ResetProductInfo();
		productID = String.Empty;
	}

	public void ErrDeviceInitMsg()
	{
		BtnCashCanvasDisable();
		GuildTalkErrOSMSG(cLocalDesc.GetUIMsg(eUIMsg.MAINTITLE_CASH_BUY_FAIL_OS_MSG));
	}

	public void ErrDeviceMsg()
	{
		BtnCashCanvasDisable();
		GuildTalkErrOSMSG(cLocalDesc.GetUIMsg(eUIMsg.MAINTITLE_CASH_BUY_FAIL_MSG));
	}

	/// <summary>
	/// Shared error display: shows the hero's pain reaction and keeps the message up for
	/// guidTalkForbidTime seconds. While this bubble is active, Update's random guide talk does not
	/// replace it.
	/// </summary>
	public void GuildTalkErrOSMSG(string msg)
	{
		guidTalkForbid = true;
		guidTalkForbidETime = 0;

		if (heroAni) heroAni.GetComponent<HeroAniCon>().SetPain(false);
		systalkBG.SetActive(true);
		systalkBG.GetComponent<AutoObjActive>().SetActiveFalseTime(guidTalkForbidTime);
		sysText.text = msg;
	}

	/// <summary>
	/// Seconds a result or error message blocks guide chatter; also used as the auto-hide time of
	/// those messages.
	/// </summary>
	private float guidTalkForbidTime = 10.0f;
	private float guidTalkForbidETime;
	private bool guidTalkForbid;
}
