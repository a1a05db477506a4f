/*
 * Keeps one socket to serverHost:serverPort and moves its traffic onto Update. The receive and
 * disconnect callbacks only queue a packet or set a flag under queueLock. Update takes the queued
 * packets, shows netDisCanvas once the connection is lost, and passes each packet to Dispatch,
 * which decodes the struct body and calls UserData or the scene script found by type. A PvP turn
 * start stays queued while the battle is still in STAGE_START. requestSending marks a request in
 * flight until any packet other than a ping or pong arrives.
 */
using UnityEngine;
using System.Collections.Generic;
using ExCore.Net;

// The game server connection: sends the sCS_* packets and hands each answer to the script that waits for it.
public class Net : MonoBehaviour
{
	//---- 게임 서버 (the start sets them)
	public string serverHost = "127.0.0.1";
	public int serverPort = 7000;

	/// <summary>
	/// Successful login and CS_PUSH_LOGIN_END set these. This class never resets them.
	/// </summary>
	public bool bLoginSuccess;
	public bool bDataReceiveSuccess;

	private ExSingleSocket socket;
	/// <summary>
	/// The lock guards both queuePacket and disconnected, which the socket callbacks and Update
	/// share.
	/// </summary>
	private object queueLock = new object();
	private Queue<Packet> queuePacket = new Queue<Packet>();
	private bool disconnected;
	/// <summary>
	/// Set by any send that waits for a response and cleared by the next packet that is not a ping
	/// or pong, even one that is not the answer.
	/// </summary>
	private bool requestSending;
	/// <summary>
	/// Set by a PvP (non-PvE) match and kept until the PvP battle scene is loaded.
	/// </summary>
	private bool pvpReadySending;

	private UserData cUserData;
	private LocalDesc cLocalDesc;

	void Start()
	{
		cUserData = GetComponent<UserData>();
		cLocalDesc = GetComponent<LocalDesc>();

		socket = new ExSingleSocket();
		socket.OnPacketReceivedCallback += PacketReceived;
		socket.OnDisconnectedCallback += Disconnected;
		// A failed connect takes the same path as a later disconnect.
		if (!socket.Connect(serverHost, serverPort))
			Disconnected();
	}

	void OnDestroy()
	{
		// The callback is removed first so that this deliberate close does not set disconnected.
		socket.OnDisconnectedCallback = null;
		socket.Disconnect();
	}

	private void PacketReceived(Packet packet)
	{
		lock (queueLock)
			queuePacket.Enqueue(packet);
	}

	private void Disconnected()
	{
		lock (queueLock)
			disconnected = true;
	}

	void Update()
	{
		List<Packet> packets;
		lock (queueLock)
		{
			// The queue is copied and emptied under the lock so that dispatching runs without
			// holding it. Packets that arrive during dispatch wait for the next frame.
			packets = new List<Packet>(queuePacket);
			queuePacket.Clear();
			if (disconnected && !cUserData.netDisCanvas.gameObject.activeSelf)
				cUserData.netDisCanvas.gameObject.SetActive(true);
		}

		for (int i = 0; i < packets.Count; i++)
		{
			if (Held(packets[i]))
			{
				// kept, with those after it, for the next frame
				lock (queueLock)
				{
					// Packets before index i have already been handled. The held packet and those
					// after it go ahead of anything queued since. For example, [A,T,B] with T held
					// and C newly queued becomes [T,B,C].
					packets.RemoveRange(0, i);
					packets.AddRange(queuePacket);
					queuePacket = new Queue<Packet>(packets);
				}
				break;
			}
			if (packets[i].Protocol != (short)PacketProtocol.CS_PONG && packets[i].Protocol != (short)PacketProtocol.CS_PING)
				requestSending = false;
			Dispatch(packets[i]);
		}

		// the PvP battle scene has started: the server may begin
		if (pvpReadySending && Application.loadedLevel == (int)eIngameScene.PVP_BATTLE)
		{
			pvpReadySending = false;
			SendPacket(PacketProtocol.CS_NOTICE_PVP_READY_TO_START, false);
		}
	}

	// A PvP round start waits until the battle has played the stage start that CS_PUSH_PVP_START began (the server
	// sends both at once; handled in one frame, the round would be overwritten by the stage start).
	private bool Held(Packet packet)
	{
		if (packet.Protocol != (short)PacketProtocol.CS_PUSH_PVP_TURN_START)
			return false;
		// With no battle in the scene, nothing is held.
		BattleLogic battle = Object.FindObjectOfType<BattleLogic>();
		return battle != null && battle.battleState == BattleLogic.eBattleState.STAGE_START;
	}

	public bool GetRequestSending()
	{
		return requestSending;
	}

	public void SendPacket(short protocol, bool waitResponse = true)
	{
		Send(new Packet(protocol), waitResponse);
	}

	public void SendPacket<T>(T msg, short protocol, bool waitResponse = true) where T : struct
	{
		// The body is the struct marshalled to bytes by ByteUtil.ToBytes.
		Send(new Packet(protocol, ByteUtil.ToBytes(msg)), waitResponse);
	}

	public void SendPacket(PacketProtocol protocol, bool waitResponse = true)
	{
		SendPacket((short)protocol, waitResponse);
	}

	public void SendPacket<T>(T msg, PacketProtocol protocol, bool waitResponse = true) where T : struct
	{
		SendPacket(msg, (short)protocol, waitResponse);
	}

	private void Send(Packet packet, bool waitResponse)
	{
		// After a disconnect, sends are dropped and requestSending is left unchanged.
		if (disconnected)
			return;
		if (waitResponse)
			requestSending = true;
		socket.SendPacket(packet);
	}

	private static T Body<T>(Packet packet) where T : struct
	{
		// A body shorter than the struct is read with the missing bytes set to zero.
		return ByteUtil.FromBytes<T>(packet.Body);
	}

	private void Dispatch(Packet packet)
	{
		// the PvP battle packets go to the battle; one that comes after it has gone (the player left) is dropped
		BattleLogic battle = Object.FindObjectOfType<BattleLogic>();
		// The range test depends on the numeric order of the protocol values from
		// CS_PUSH_PVP_START to CS_PUSH_PVP_RESULT. These two returns let the PvP cases below use
		// battle without a null check.
		if (battle == null && packet.Protocol >= (short)PacketProtocol.CS_PUSH_PVP_START && packet.Protocol <= (short)PacketProtocol.CS_PUSH_PVP_RESULT)
			return;
		if (battle == null && packet.Protocol == (short)PacketProtocol.CS_ARENA_PVP_SURRENDER_RESULT)
			return;

		switch ((PacketProtocol)packet.Protocol)
		{
		//---- login
		case PacketProtocol.CS_PING:
			SendPacket(PacketProtocol.CS_PONG, false);
			break;
		case PacketProtocol.CS_CLIENT_VERSION_CHECK_RESULT:
			Object.FindObjectOfType<LoginLogic>().NET_CS_CLIENT_VERSION_CHECK_RESULT(Body<sCS_CLIENT_VERSION_CHECK_RESULT>(packet));
			break;
		case PacketProtocol.CS_LOGIN_REGISTER_RESULT:
			sCS_LOGIN_REGISTER_RESULT register = Body<sCS_LOGIN_REGISTER_RESULT>(packet);
			string newID = string.Empty;
			// The ID is read up to the first zero byte. The password is then set to empty.
			ByteUtil.BytesToString(ref register.UserID, ref newID);
			cUserData.SetID(newID);
			cUserData.SetPass(string.Empty);
			break;
		case PacketProtocol.CS_LOGIN_RESULT:
			sCS_LOGIN_RESULT login = Body<sCS_LOGIN_RESULT>(packet);
			LoginLogic cLogin = Object.FindObjectOfType<LoginLogic>();
			if (login.RetCode != eGameError.ERR_NO_ERROR)
			{
				cLogin.LoginIDPWFail();
				cLogin.SetNoticeLogin(cLocalDesc.GetUIMsg(eUIMsg.ERR_LOGIN_IDPW));
				break;
			}
			cUserData.userIdx = login.UserIndex;
			bLoginSuccess = true;
			cLogin.CheckDevicePass2();
			cLogin.ChangeDeviceSuccess();
			break;
		case PacketProtocol.CS_PUSH_USER_INFO:
			sCS_PUSH_USER_INFO info = Body<sCS_PUSH_USER_INFO>(packet);
			string nick = string.Empty;
			ByteUtil.BytesToString(ref info.NickName, ref nick);
			cUserData.userIdx = info.UserIndex;
			cUserData.SetNick(nick);
			cUserData.SetGP(info.GameMoney);
			cUserData.SetCP(info.CashMoney);
			cUserData.SetSGP(info.ShiningGameMoney);
			cUserData.SetArenaRank(info.ArenaRank);
			cUserData.SetArenaPoint(info.ArenaPoint);
			cUserData.SetArenaMaxPoint(info.ArenaMaxPoint);
			cUserData.SetArenaPlayCnt(info.TodayArenaCount);
			cUserData.SetFreePack(info.FreeBoosterPackUsed);
			cUserData.SetUserFlag(info.UserFlag);
			// UserData receives ScenarioBit plus 1 as the story mode number.
			cUserData.SetStoryModeNum(info.ScenarioBit + 1);
			cUserData.SetSelectingPlayDeckIdx(info.SelectDeckIndex);
			break;
		case PacketProtocol.CS_PUSH_USER_CARD:
			sCS_PUSH_USER_CARD cards = Body<sCS_PUSH_USER_CARD>(packet);
			// Zero entries are dropped, so a zero in CardIndex does not count as a card.
			cUserData.SetLoadPrefabUserCardList(System.Array.FindAll(cards.CardIndex, (i) => i != 0));
			break;
		case PacketProtocol.CS_PUSH_USER_DECKINFO:
			sCS_PUSH_USER_DECKINFO deck = Body<sCS_PUSH_USER_DECKINFO>(packet);
			cUserData.SetLoadPrefabDeckHero(deck.DeckSlot, deck.DeckIndex, deck.HeroCardIndex);
			cUserData.SetLoadPrefabDeck(deck.DeckSlot, deck.CardList);
			// The name is written by ref straight into the slot's deckName, with DeckSlot used as
			// the list index.
			ByteUtil.BytesToString(ref deck.DeckName, ref cUserData.decklist[deck.DeckSlot].deckName);
			break;
		case PacketProtocol.CS_PUSH_LOGIN_END:
			bDataReceiveSuccess = true;
			break;

		//---- money, arena, daily counts
		case PacketProtocol.CS_PUSH_CHANGE_USER_GAMEMONEY:
			cUserData.SetGP(Body<sCS_PUSH_CHANGE_USER_GAMEMONEY>(packet).GameMoney);
			break;
		case PacketProtocol.CS_PUSH_CHANGE_USER_CASHMONEY:
			cUserData.SetCP(Body<sCS_PUSH_CHANGE_USER_CASHMONEY>(packet).CashMoney);
			break;
		case PacketProtocol.CS_PUSH_CHANGE_USER_SHINING_GAME_MONEY:
			cUserData.SetSGP(Body<sCS_PUSH_CHANGE_USER_SHINING_GAME_MONEY>(packet).ShiningGameMoney);
			break;
		case PacketProtocol.CS_PUSH_UPDATE_ARENA_RANKING:
			cUserData.SetArenaRank(Body<sCS_PUSH_UPDATE_ARENA_RANKING>(packet).ArenaRank);
			break;
		case PacketProtocol.CS_PUSH_CHANGE_TODAY_ARENA_COUNT:
			cUserData.SetArenaPlayCnt(Body<sCS_PUSH_CHANGE_TODAY_ARENA_COUNT>(packet).TodayArenaCount);
			break;
		case PacketProtocol.CS_PUSH_CHANGE_ARENA_SCORE:
			sCS_PUSH_CHANGE_ARENA_SCORE score = Body<sCS_PUSH_CHANGE_ARENA_SCORE>(packet);
			cUserData.SetArenaPoint(score.ArenaPoint);
			cUserData.SetArenaMaxPoint(score.ArenaMaxPoint);
			break;
		case PacketProtocol.CS_PUSH_RESET_DAILY_ACTION_COUNT:
			cUserData.SetFreePack(false);
			cUserData.SetArenaPlayCnt(0);
			break;

		//---- deck, shops, account
		case PacketProtocol.CS_SAVE_USER_DECK_RESULT:
			cUserData.RecvSaveDeck(Body<sCS_SAVE_USER_DECK_RESULT>(packet).DeckIndex);
			break;
		case PacketProtocol.CS_SHOP_MAKE_CARD_RESULT:
			cUserData.RecvCreateCard(Body<sCS_SHOP_MAKE_CARD_RESULT>(packet).RetCode);
			break;
		case PacketProtocol.CS_SHOP_SELL_CARD_RESULT:
			cUserData.RecvSellCard(Body<sCS_SHOP_SELL_CARD_RESULT>(packet).RetCode);
			break;
		case PacketProtocol.CS_PUSH_ADD_CARD:
			cUserData.RecvAddCard(Body<sCS_PUSH_ADD_CARD>(packet));
			break;
		case PacketProtocol.CS_SHOP_BUY_HERO_RESULT:
			cUserData.RecvBuyHero(Body<sCS_SHOP_BUY_HERO_RESULT>(packet));
			break;
		case PacketProtocol.CS_SHOP_BUY_BOOSTER_PACK_RESULT:
			cUserData.RecvBuyPack(Body<sCS_SHOP_BOOSTER_PACK_RESULT>(packet));
			break;
		case PacketProtocol.CS_SET_USER_NICKNAME_RESULT:
			cUserData.RecvNick(Body<sCS_SET_USER_NICKNAME_RESULT>(packet));
			break;
		case PacketProtocol.CS_SET_PASSWORD_RESULT:
			cUserData.RecvPass(Body<sCS_SET_PASSWORD_RESULT>(packet));
			break;
		case PacketProtocol.CS_AD_WATCH_START_RESULT:
			Object.FindObjectOfType<MainTitleLogic>().RecvWatchAD(Body<sCS_AD_WATCH_START_RESULT>(packet).RetCode);
			break;
		case PacketProtocol.CS_AD_WATCH_END_RESULT:
			Object.FindObjectOfType<MainTitleLogic>().RecvWatchADEnd(Body<sCS_AD_WATCH_END_RESULT>(packet).RetCode);
			break;
		case PacketProtocol.CS_BILLING_CHECK_RESULT:
			Object.FindObjectOfType<MainTitleLogic>().RecvPurchaseToken(Body<sCS_BILLING_CHECK_RESULT>(packet).RetCode);
			break;

		//---- arena
		case PacketProtocol.CS_PVE_SEARCH_USER_RESULT:
			sCS_PVE_SEARCH_USER_RESULT search = Body<sCS_PVE_SEARCH_USER_RESULT>(packet);
			// Only the first Count user entries are read, and each row index is passed along.
			for (int i = 0; i < search.Count; i++)
			{
				sPVE_SEARCH_USER user = search.Users[i];
				Object.FindObjectOfType<ArenaLogic>().RecvSearchUserList(i, user.UserIndex, user.NickName, user.HeroCardIndex, user.Rank);
			}
			break;
		case PacketProtocol.CS_PVE_CHOICE_USER_RESULT:
			sCS_PVE_CHOICE_USER_RESULT rival = Body<sCS_PVE_CHOICE_USER_RESULT>(packet);
			cUserData.SetLoadPrefabEnemyHero(rival.HeroCardIndex);
			cUserData.SetLoadPrefabEnemyDeck(rival.CardList);
			Application.LoadLevel((int)eIngameScene.ARENA_READY);
			break;
		case PacketProtocol.CS_ARENA_PVE_END_RESULT:
			Object.FindObjectOfType<BattleLogic>().NET_CS_ARENA_PVE_END_RESULT(Body<sCS_ARENA_PVE_END_RESULT>(packet));
			break;
		case PacketProtocol.CS_ARENA_PVE_SURRENDER_RESULT:
			Object.FindObjectOfType<BattleLogic>().NET_CS_ARENA_PVE_SURRENDER_RESULT(Body<sCS_ARENA_PVE_SURRENDER_RESULT>(packet));
			break;
		case PacketProtocol.CS_SCENARIO_COMPLETE_RESULT:
			Object.FindObjectOfType<BattleLogic>().NET_CS_SCENARIO_COMPLETE_RESULT(Body<sCS_SCENARIO_COMPLETE_RESULT>(packet));
			break;

		//---- pvp
		case PacketProtocol.CS_PVP_MATCHING_RESULT:
			sCS_PVP_MATCHING_RESULT matching = Body<sCS_PVP_MATCHING_RESULT>(packet);
			cUserData.NET_CS_PVP_MATCHING_RESULT(matching);
			// the requester's search ended with nobody (the other side of an offer only has its box closed)
			ArenaLogic cArena = Object.FindObjectOfType<ArenaLogic>();
			// Only a user who is still waiting and is on the arena screen gets the time-over
			// handling.
			if (matching.RetCode != eGameError.ERR_NO_ERROR && cArena != null && cUserData.pvpWaiting)
				cArena.PvPMatchingTimeOver();
			break;
		case PacketProtocol.CS_ARENA_PVP_OFFER_REQUEST:
			cUserData.PvPCallBOXShow(Body<sCS_ARENA_PVP_OFFER_REQUEST>(packet));
			break;
		case PacketProtocol.CS_PUSH_PVP_MATCHING_INFO:
		case PacketProtocol.CS_PUSH_PVP_MATCHING_INFO_PVE_MODE:
			sCS_PUSH_PVP_MATCHING_INFO match = Body<sCS_PUSH_PVP_MATCHING_INFO>(packet);
			// Both protocols share one struct. PvE mode loads the arena ready scene and sends no
			// ready notice, while PvP loads the battle scene and arms pvpReadySending.
			bool pveMode = packet.Protocol == (short)PacketProtocol.CS_PUSH_PVP_MATCHING_INFO_PVE_MODE;
			cUserData.enemyPvPUserIdx = match.RivalIndex;
			cUserData.SetLoadPrefabEnemyHero(match.RivalHeroCardIndex);
			cUserData.SetLoadPrefabEnemyDeck(match.RivalCardList);
			cUserData.pvpWaiting = false;
			cUserData.pvpInPvEing = pveMode;
			pvpReadySending = !pveMode;
			Application.LoadLevel((int)(pveMode ? eIngameScene.ARENA_READY : eIngameScene.PVP_BATTLE));
			break;
		case PacketProtocol.CS_PUSH_PVP_START:
			battle.NET_CS_PUSH_PVP_START(Body<sCS_PUSH_PVP_START>(packet));
			break;
		case PacketProtocol.CS_PUSH_PVP_TURN_START:
			sCS_PUSH_PVP_TURN_START turn = Body<sCS_PUSH_PVP_TURN_START>(packet);
			battle.NET_CS_PUSH_PVP_TURN_START(turn.PVPGameIndex, turn.Turns);
			break;
		case PacketProtocol.CS_PVP_USE_CARD_RESULT:
			battle.NET_CS_PVP_USE_CARD_RESULT(Body<sCS_PVP_USE_CARD_RESULT>(packet));
			break;
		case PacketProtocol.CS_PVP_TURN_READY_RESULT:
			battle.NET_CS_PVP_TURN_READY_RESULT(Body<sCS_PVP_TURN_READY_RESULT>(packet));
			break;
		case PacketProtocol.CS_PUSH_PVP_SCENE_START:
			battle.NET_CS_PUSH_PVP_SCENE_START();
			break;
		case PacketProtocol.CS_PUSH_PVP_RESULT:
			battle.NET_CS_PUSH_PVP_RESULT(Body<sCS_PUSH_PVP_RESULT>(packet));
			break;
		case PacketProtocol.CS_ARENA_PVP_SURRENDER_RESULT:
			battle.NET_CS_ARENA_PVP_SURRENDER_RESULT(Body<sCS_ARENA_PVP_SURRENDER_RESULT>(packet));
			break;
		}
	}
}
