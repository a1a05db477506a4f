/*
 * Drives the arena lobby screen. On start it gets shared components from the object tagged "God"
 * and fills the localized labels. It then either shows tutorial opponents, when the arena tutorial
 * is not cleared, or asks the server for an opponent list. Update refreshes the currency, rank,
 * point and daily play-count labels every frame and runs the one-second cooldown on the PvP
 * button. Whether pvpWaitingAni is active serves as the matchmaking flag: it is copied into the
 * user data's pvpWaiting, and while it is set, choosing an opponent and exiting are blocked.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ArenaLogic : MonoBehaviour 
{
	/// <summary>
	/// Cooldown in seconds after each PvP button press; Update unlocks the button once the time
	/// counted in pvpBtnClickLimitETmie exceeds it.
	/// </summary>
	private float pvpBtnClickLimitTmie = 1.0f;
	private float pvpBtnClickLimitETmie;
	private bool pvpBtnClick = true;

	/// <summary>
	/// Opponent user indices by button slot, sized 5 in Start. RecvSearchUserList writes them and
	/// EnemyBtn reads them, so a btnIdx above 4 throws.
	/// </summary>
	private long[] btnEnemyIdxList;

	private UserData cUserData;
	private GameData cGameData;
	private ALLCardInfo cAllCardInfo;
	private LocalDesc cLocalDesc;
	private Net cNet;

	//튜토리얼
	public GameObject tutoHero;
	public List<GameObject> tutoDeck;

	public Button BtnPvP;
	public GameObject efArenaBtn;
	public GameObject pvpWaitingAni;
	public GameObject seasonRewardPop;
	public Text errNotice;

	public Text gpText;
	public Text cpText;
	public Text pvpBtnText;
	public Text arenaRankText;
	public Text arenaMaxPointText;
	public Text arenaPointText;
	public Text arenaDailyPlayCntText1;
	public Text arenaDailyPlayCntText5;
	public Text arenaDailyPlayCntText10;
	public Text arenaDailyPlayGetCntText1;
	public Text arenaDailyPlayGetCntText5;
	public Text arenaDailyPlayGetCntText10;
	
	public Text arenaTitleText;
	public Text arenaDailyRewardText;
	public Text arenaSeasonText;
	public Text arenaSeasonMaxPointText;
	public Text arenaSeasonPointText;
	public Text arenaPvPTipText;
	public Text arenaSeasonTitleText;
	public Text arenaSeasonRankTitleText;
	public Text arenaSeasonPointTitleText;
	public Text arenaSeasonRankReward1Text;
	public Text arenaSeasonRankReward2Text;
	public Text arenaSeasonRankReward3Text;
	public Text arenaSeasonPointReward1Text;
	public Text arenaSeasonPointReward2Text;
	public Text arenaSeasonPointReward3Text;

	void Start () 
	{
		this.btnEnemyIdxList = new long[5];

		cUserData = GameObject.FindGameObjectWithTag("God").GetComponent<UserData>();
		cGameData = GameObject.FindGameObjectWithTag("God").GetComponent<GameData>();
		cAllCardInfo = GameObject.FindGameObjectWithTag("God").GetComponent<ALLCardInfo>();
		cNet = GameObject.FindGameObjectWithTag("God").GetComponent<Net>();
		cLocalDesc = GameObject.FindGameObjectWithTag("God").GetComponent<LocalDesc>();


		//bgm
		cGameData.SoundPlayMainBGM();

		//가능한 상태로 만들어준다.
		cUserData.SetPvPPossibleState(true);


		{//local desc
			this.arenaTitleText.text = this.cLocalDesc.GetUIMsg(eUIMsg.ARENA_TITLE_MSG);
			this.arenaDailyRewardText.text = this.cLocalDesc.GetUIMsg(eUIMsg.ARENA_DAILYREWARD_MSG);
			this.arenaSeasonText.text = this.cLocalDesc.GetUIMsg(eUIMsg.ARENA_ARENASEASON_MSG);
			this.arenaSeasonMaxPointText.text = this.cLocalDesc.GetUIMsg(eUIMsg.ARENA_ARENASEASON_MAXPOINT_MSG);
			this.arenaSeasonPointText.text = this.cLocalDesc.GetUIMsg(eUIMsg.ARENA_ARENASEASON_POINT_MSG);
			this.arenaPvPTipText.text = this.cLocalDesc.GetUIMsg(eUIMsg.ARENA_PVP_TIP_MSG);
			this.arenaSeasonTitleText.text = this.cLocalDesc.GetUIMsg(eUIMsg.ARENA_ARENASEASON_TITLE_MSG);
			this.arenaSeasonRankTitleText.text = this.cLocalDesc.GetUIMsg(eUIMsg.ARENA_ARENASEASON_RANKTITLE_MSG);
			this.arenaSeasonPointTitleText.text = this.cLocalDesc.GetUIMsg(eUIMsg.ARENA_ARENASEASON_POINTTITLE_MSG);

			this.arenaSeasonRankReward1Text.text = this.cLocalDesc.GetUIMsg(eUIMsg.ARENA_ARENASEASON_RANKREWARD1_MSG);
			this.arenaSeasonRankReward2Text.text = this.cLocalDesc.GetUIMsg(eUIMsg.ARENA_ARENASEASON_RANKREWARD2_MSG);
			this.arenaSeasonRankReward3Text.text = this.cLocalDesc.GetUIMsg(eUIMsg.ARENA_ARENASEASON_RANKREWARD3_MSG);

			this.arenaSeasonPointReward1Text.text = this.cLocalDesc.GetUIMsg(eUIMsg.ARENA_ARENASEASON_POINTREWARD1_MSG);
			this.arenaSeasonPointReward2Text.text = this.cLocalDesc.GetUIMsg(eUIMsg.ARENA_ARENASEASON_POINTREWARD2_MSG);
			this.arenaSeasonPointReward3Text.text = this.cLocalDesc.GetUIMsg(eUIMsg.ARENA_ARENASEASON_POINTREWARD3_MSG);
		}

		// Tutorial path: PvP matching is disabled, and the enemy buttons show fixed tutorial
		// opponents instead of server results.
		if(this.cUserData.GetTutoArenaClear() == 0)
		{
			this.BtnPvP.interactable = false;
			this.efArenaBtn.gameObject.SetActive(false);
			TutoPveGOGO();
		}
		else
		{
			// Otherwise the server is asked for opponents, and the enemy slots are filled only
			// when RecvSearchUserList is called.
			Debug.Log("CS_PVE_SEARCH_USER_REQUEST");
			cNet.SendPacket((short)PacketProtocol.CS_PVE_SEARCH_USER_REQUEST, true);

			this.pvpWaitingAni.SetActive(false);
		}
	}

	void Update () 
	{
		{//local desc
			//text
			this.gpText.text = this.cUserData.GetGP().ToString();
			this.cpText.text = this.cUserData.GetCP().ToString();

			if(0 == this.cUserData.GetArenaRank())
			{
				this.arenaRankText.text = this.cLocalDesc.GetUIMsg(eUIMsg.ARENA_ARENASEASON_NOT_RANK_MSG);
			}
			else
			{
				this.arenaRankText.text = this.cUserData.GetArenaRank().ToString() + this.cLocalDesc.GetUIMsg(eUIMsg.ARENA_ARENASEASON_RANK_MSG);
			}

			this.arenaMaxPointText.text = this.cUserData.GetArenaMaxPoint().ToString();
			this.arenaPointText.text = this.cUserData.GetArenaPoint().ToString();

			// Each milestone label shows the play count capped at its threshold and shows its
			// reward marker once the threshold is reached. With 3 plays, the 1-label reads "1"
			// with its marker shown, while the 5 and 10 labels read "3". Markers are never hidden
			// again here.
			if(1 <= this.cUserData.GetArenaPlayCnt())
			{
				this.arenaDailyPlayCntText1.text = "1";
				this.arenaDailyPlayGetCntText1.gameObject.SetActive(true);
			}
			else
			{
				this.arenaDailyPlayCntText1.text = this.cUserData.GetArenaPlayCnt().ToString();
			}
			
			if(5 <= this.cUserData.GetArenaPlayCnt())
			{
				this.arenaDailyPlayCntText5.text = "5";
				this.arenaDailyPlayGetCntText5.gameObject.SetActive(true);
			}
			else
			{
				this.arenaDailyPlayCntText5.text = this.cUserData.GetArenaPlayCnt().ToString();
			}
			
			if(10 <= this.cUserData.GetArenaPlayCnt())
			{
				this.arenaDailyPlayCntText10.text = "10";
				this.arenaDailyPlayGetCntText10.gameObject.SetActive(true);
			}
			else
			{
				this.arenaDailyPlayCntText10.text = this.cUserData.GetArenaPlayCnt().ToString();
			}
		}

		if(this.pvpBtnClick == false)
		{
			this.pvpBtnClickLimitETmie += Time.deltaTime;
			
			// With the 1.0 second limit and frames of about 0.0167 s, the button unlocks about 60
			// frames after the press. The timer then resets to 0 for the next press.
			if(this.pvpBtnClickLimitETmie > this.pvpBtnClickLimitTmie)
			{
				this.pvpBtnClickLimitETmie = 0.0f;
				
				this.pvpBtnClick = true;
			}
		}
	}

	private void TutoPveGOGO()
	{
		// Assumes the name and rank text lists are at least as long as enemyBtnList. Slots past
		// index 4 get the tutorial image and rank but keep their existing name.
		for(int i=0; i<this.enemyBtnList.Count; i++)
		{
			this.enemyBtnList[i].gameObject.SetActive(true);
			this.enemyBtnList[i].GetComponent<Image>().sprite = this.tutoHero.GetComponent<CardInfo>().TalkChrImage;
			this.enemyRankTextList[i].text = this.cLocalDesc.GetUIMsg(eUIMsg.ARENA_ARENASEASON_RANK_TUTO_MSG);

			switch(i)
			{
			case 0:
				this.enemyNameTextList[i].text = this.cLocalDesc.GetUIMsg(eUIMsg.ARENA_ARENASEASON_NAME1_TUTO_MSG);
				break;
			case 1:
				this.enemyNameTextList[i].text = this.cLocalDesc.GetUIMsg(eUIMsg.ARENA_ARENASEASON_NAME2_TUTO_MSG);
				break;
			case 2:
				this.enemyNameTextList[i].text = this.cLocalDesc.GetUIMsg(eUIMsg.ARENA_ARENASEASON_NAME3_TUTO_MSG);
				break;
			case 3:
				this.enemyNameTextList[i].text = this.cLocalDesc.GetUIMsg(eUIMsg.ARENA_ARENASEASON_NAME4_TUTO_MSG);
				break;
			case 4:
				this.enemyNameTextList[i].text = this.cLocalDesc.GetUIMsg(eUIMsg.ARENA_ARENASEASON_NAME5_TUTO_MSG);
				break;
			}
		}
	}

	
	/// <summary>
	/// Fills one opponent slot. The button is shown and the user index stored even if heroNum
	/// matches no hero card, but name, rank and image are set only on a match.
	/// </summary>
	public void RecvSearchUserList(int btnIdx, long userIdx, byte[] name, int heroNum, int userLv)
	{
		//enemy btn
		this.enemyBtnList[btnIdx].gameObject.SetActive(true);

		//userdata
		this.btnEnemyIdxList[btnIdx] = userIdx;
		for(var i =0;i<cAllCardInfo.allHeroCardList.Count;i++)
		{
			if(heroNum == cAllCardInfo.allHeroCardList[i].GetComponent<CardInfo>().CardIdx)
			{//유무 확인
				//이름
				var temEnemyName = string.Empty;
				ByteUtil.BytesToString(ref name, ref temEnemyName);
				this.enemyNameTextList[btnIdx].text = temEnemyName;

				this.enemyRankTextList[btnIdx].text = userLv.ToString() + this.cLocalDesc.GetUIMsg(eUIMsg.ARENA_ARENASEASON_RANK_MSG);
				// When userLv equals this exact value, the numeric rank is replaced by the
				// not-ranked message.
				if(userLv == 999999999)
				{
					this.enemyRankTextList[btnIdx].text = this.cLocalDesc.GetUIMsg(eUIMsg.ARENA_ARENASEASON_NOT_RANK_MSG);
				}

				//img
				this.enemyBtnList[btnIdx].GetComponent<Image>().sprite = cAllCardInfo.allHeroCardList[i].GetComponent<CardInfo>().TalkChrImage;

				break;
			}
		}
	}
	
	public void EnemyBtn(int btnIdx)
	{
		// Ignored while matchmaking is pending. In the tutorial, every slot leads to the same
		// tutorial stage.
		if(this.pvpWaitingAni.activeSelf == true)
		{
			return;
		}

		if(this.cUserData.GetTutoArenaClear() == 0)
		{
			TutoGOOOOOOOStage();
			return;
		}

		//eff btn
		this.cGameData.effInfo.ButtonEffPlay();

		sCS_PVE_CHOICE_USER_REQUEST info;
       	info = new sCS_PVE_CHOICE_USER_REQUEST();
		// The chosen index is both sent in the request and kept in user data as enemyPvPUserIdx.
		info.UserIndex = this.btnEnemyIdxList[btnIdx];
		this.cUserData.enemyPvPUserIdx = this.btnEnemyIdxList[btnIdx];
		cNet.SendPacket<sCS_PVE_CHOICE_USER_REQUEST>(info, (short)PacketProtocol.CS_PVE_CHOICE_USER_REQUEST, true);
	}

	private void TutoGOOOOOOOStage()
	{
		// The tutorial hero and deck are handed to user data as the enemy before the arena ready
		// scene loads. The deck list is passed by reference, not copied.
		this.cUserData.enemyHero = tutoHero;
		this.cUserData.enemyDeckList = tutoDeck;
		UnityEngine.Application.LoadLevel((int)eIngameScene.ARENA_READY);
	}

	public void PvPMatchingTimeOver()
	{
		//ani
		this.pvpWaitingAni.SetActive(false);
		this.cUserData.pvpWaiting = false;

		//text
		this.pvpBtnText.text = this.cLocalDesc.GetUIMsg(eUIMsg.ARENA_PVP_BTN_MSG);
		
		//notice
		this.errNotice.text = this.cLocalDesc.GetUIMsg(eUIMsg.ARENA_NOBODY_MATCHIING_FAIL_MSG);
		// The timer is set before the notice is shown, so AutoObjActive hides it about 3 seconds
		// after it appears.
		this.errNotice.GetComponent<AutoObjActive>().SetActiveFalseTime(3.0f);
		this.errNotice.gameObject.SetActive(true);
	}
	
	public void PvPBtn()
	{
		// The cooldown starts on every accepted press, whether it starts or cancels matching, so a
		// request and a cancel cannot be sent less than a second apart.
		if(this.pvpBtnClick == false)
		{
			return;
		}
		else
		{
			this.pvpBtnClick = false;
		}

		// A visible waiting animation means a matching request is pending, so this press cancels
		// it. Otherwise the press starts a request and switches the button text.
		if(this.pvpWaitingAni.activeSelf == true)
		{
			this.cNet.SendPacket ((short)PacketProtocol.CS_NOTICE_PVP_WAIT_CANCEL, false);

			this.pvpWaitingAni.SetActive(false);
			this.cUserData.pvpWaiting = false;
			this.pvpBtnText.text = this.cLocalDesc.GetUIMsg(eUIMsg.ARENA_PVP_BTN_MSG);
		}
		else
		{
			//eff btn
			this.cGameData.effInfo.ButtonEffPlay();

			this.cNet.SendPacket ((short)PacketProtocol.CS_PVP_MATCHING_REQUEST, false);
			
			this.pvpWaitingAni.SetActive(true);
			this.cUserData.pvpWaiting = true;
			this.pvpBtnText.text = this.cLocalDesc.GetUIMsg(eUIMsg.ARENA_PVP_BTN_PUSHED_MSG);
		}
	}

	public void BtnSeasonRewardPop()
	{
		this.cGameData.effInfo.ButtonEffPlay();

		this.seasonRewardPop.SetActive(true);
	}

	public void BtnSeasonRewardPopExit()
	{
		this.cGameData.effInfo.ButtonEffPlay();

		this.seasonRewardPop.SetActive(false);
	}
	
	public void BtnExit()
	{
		// Leaving for the home scene is blocked while matchmaking is pending.
		if(this.pvpWaitingAni.activeSelf == true)
		{
			return;
		}

		UnityEngine.Application.LoadLevel((int)eIngameScene.MAIN_HOME);
	}

	/// <summary>
	/// Per-slot lists read with the same btnIdx as btnEnemyIdxList.
	/// </summary>
	public List<GameObject> enemyBtnList;
	public List<Text> enemyNameTextList;
	public List<Text> enemyRankTextList;
}
