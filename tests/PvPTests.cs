/*
 * Each test runs the in-process game into the arena and pairs it with a Raw client. That client
 * registers, names itself and turns PvP matching on. Traffic is checked from both ends. The Raw
 * inbox holds what the server sends the raw player, and the list from Log records each packet the
 * server receives, keyed by sender. Matched runs the offer and accept handshake and leaves both
 * players at round 1 of a PvP battle. From there tests play cards, ready up, end scenes, surrender
 * or kill a hero. Other tests cover cancelling, declining, a busy player, and timeouts that fall
 * back to a PvE battle against the other player's deck.
 */
extern alias server;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using ExCore.Net;
using UnityEngine;
using Xunit;

// PvP between two players on one server stand-in: one is the game in-process (the fixture's start), the other is the
// test itself, sending that player's packets over a raw socket.
public class PvPTests
{
	static UserData User => GameObject.FindGameObjectWithTag("God").GetComponent<UserData>();
	static LocalDesc Desc => GameObject.FindGameObjectWithTag("God").GetComponent<LocalDesc>();
	/// <summary>
	/// Null-conditional, because no GameController exists before the battle scene loads. Matched
	/// and the timeout test wait for this to become non-null.
	/// </summary>
	static BattleLogic Battle => GameObject.FindGameObjectWithTag("GameController")?.GetComponent<BattleLogic>();
	static string Msg(eUIMsg m) => Desc.GetUIMsg(m);

	// The other player: a client made of the test's own packets.
	sealed class Raw : IDisposable
	{
		readonly ExSingleSocket socket = new ExSingleSocket();
		readonly BlockingCollection<Packet> inbox = new BlockingCollection<Packet>();
		public long UserIndex;
		public int Hero;
		public int[] Deck;

		// Makes an account (the server logs it in), names it and reports it ready for offers.
		public Raw(int port, string nick)
		{
			// The callback only queues packets. Next and Expect take them on the test thread with
			// a timeout, so reading them does not depend on frames being stepped.
			socket.OnPacketReceivedCallback = p => inbox.Add(p);
			Assert.True(socket.Connect("127.0.0.1", port));
			// The register request has no body. The server answers with a login result, the user
			// info, the selected deck and a login-end packet, read here in that order. Next skips
			// anything that comes in between.
			Send(PacketProtocol.CS_LOGIN_REGISTER_REQUEST);
			UserIndex = Expect<sCS_LOGIN_RESULT>(PacketProtocol.CS_LOGIN_RESULT).UserIndex;
			long selected = Expect<sCS_PUSH_USER_INFO>(PacketProtocol.CS_PUSH_USER_INFO).SelectDeckIndex;
			sCS_PUSH_USER_DECKINFO deck = Expect<sCS_PUSH_USER_DECKINFO>(PacketProtocol.CS_PUSH_USER_DECKINFO);
			// The pushed deck must be the one the user info names as selected. Its hero and card
			// list are kept for the tests' checks and plays.
			Assert.Equal(selected, deck.DeckIndex);
			Hero = deck.HeroCardIndex;
			Deck = deck.CardList;
			Expect(PacketProtocol.CS_PUSH_LOGIN_END);
			sCS_SET_USER_NICKNAME_REQUEST name = new sCS_SET_USER_NICKNAME_REQUEST();
			name.Init();
			// Writes the nickname's UTF-8 bytes into the fixed NickName buffer that Init set up.
			// The count passed is the string's character count.
			Encoding.UTF8.GetBytes(nick, 0, nick.Length, name.NickName, 0);
			Send(PacketProtocol.CS_SET_USER_NICKNAME_REQUEST, name);
			Expect(PacketProtocol.CS_SET_USER_NICKNAME_RESULT);
			// Sent last and not waited on. It marks this user as open to offers from a player
			// searching for PvP.
			Send(PacketProtocol.CS_NOTICE_UPDATE_PVP_MATCHING_STATUS, new sCS_NOTICE_UPDATE_PVP_MATCHING_STATUS { PVPMatchingEnable = true });
		}

		public void Send(PacketProtocol id)
		{
			socket.SendPacket(new Packet((short)id));
		}

		public void Send<T>(PacketProtocol id, T msg) where T : struct
		{
			socket.SendPacket(new Packet((short)id, ByteUtil.ToBytes(msg)));
		}

		// The next packet of that id within `seconds`, those before it skipped; null if none came.
		public Packet Next(PacketProtocol id, double seconds = 5)
		{
			// The deadline is fixed once. Each TryTake waits only the time left, clamped at zero,
			// so skipped packets do not stretch the wait. With 5 s and a skip after 2 s, the next
			// take waits about 3 s. Skipped packets are gone from the inbox for later calls.
			DateTime end = DateTime.UtcNow.AddSeconds(seconds);
			Packet p;
			while (inbox.TryTake(out p, Math.Max(0, (int)(end - DateTime.UtcNow).TotalMilliseconds)))
				if (p.Protocol == (short)id)
					return p;
			return null;
		}

		public void Expect(PacketProtocol id)
		{
			Assert.True(Next(id) != null, "no " + id);
		}

		public T Expect<T>(PacketProtocol id) where T : struct
		{
			Packet p = Next(id);
			Assert.True(p != null, "no " + id);
			// Decodes the body as T once the packet is known to have arrived.
			return ByteUtil.FromBytes<T>(p.Body);
		}

		public void Dispose()
		{
			socket.Disconnect();
		}
	}

	// What the server received, as (sender's user index, protocol).
	static List<(long, PacketProtocol)> Log(GameFixture game)
	{
		List<(long, PacketProtocol)> log = new List<(long, PacketProtocol)>();
		// Setting Received replaces any earlier handler, so each test calls Log once. The handler
		// may run off the test thread, so every add and read locks the list.
		game.Server.Received = (user, id) => { lock (log) log.Add((user, (PacketProtocol)id)); };
		return log;
	}

	static bool Got(List<(long, PacketProtocol)> log, long user, PacketProtocol id)
	{
		lock (log)
			return log.Contains((user, id));
	}

	// The in-process player, logged in, in the arena with its rivals shown.
	static void Arena(GameFixture game)
	{
		game.Login((int)eIngameScene.MAIN_HOME);
		// This gesture moves the player to the arena. The arena counts as ready once
		// enemyNameText4 is showing.
		game.Gesture("level 9");
		Assert.True(game.StepUntil(() => GameFixture.TextOf("enemyNameText4") != null));
	}

	// Arena player presses PvP and the raw player accepts the offer: both are matched, the in-process one is at the
	// READY of round 1 of the PvP battle; returns the game index.
	static int Matched(GameFixture game, Raw b)
	{
		Arena(game);
		// Pressing PvP makes the server offer the in-process player to B, whose matching is on. B
		// accepts, naming the rival index from the offer.
		game.Gesture("ArenaLogic.PvPBtn");
		sCS_ARENA_PVP_OFFER_REQUEST offer = b.Expect<sCS_ARENA_PVP_OFFER_REQUEST>(PacketProtocol.CS_ARENA_PVP_OFFER_REQUEST);
		b.Send(PacketProtocol.CS_ARENA_PVP_OFFER_RESULT, new sCS_ARENA_PVP_OFFER_RESULT { Accept = true, RivalIndex = offer.RivalIndex });
		Assert.Equal(eGameError.ERR_NO_ERROR, b.Expect<sCS_PVP_MATCHING_RESULT>(PacketProtocol.CS_PVP_MATCHING_RESULT).RetCode);
		sCS_PUSH_PVP_MATCHING_INFO info = b.Expect<sCS_PUSH_PVP_MATCHING_INFO>(PacketProtocol.CS_PUSH_PVP_MATCHING_INFO);
		// B is told its rival is the in-process user, along with the hero that user has selected.
		Assert.Equal(User.userIdx, info.RivalIndex);
		Assert.Equal(User.GetSelectingPlayHero().GetComponent<CardInfo>().CardIdx, info.RivalHeroCardIndex);

		Assert.True(game.StepUntil(() => Application.loadedLevel == (int)eIngameScene.PVP_BATTLE && Battle != null));
		// B reports ready only after the client has loaded the battle. The server then pushes the
		// start and turn 1 to B, and the client reaches its READY state.
		b.Send(PacketProtocol.CS_NOTICE_PVP_READY_TO_START);
		Assert.True(game.StepUntil(() => Battle.IsReadyState()));
		sCS_PUSH_PVP_START start = b.Expect<sCS_PUSH_PVP_START>(PacketProtocol.CS_PUSH_PVP_START);
		// The in-process player strikes first in the match.
		Assert.Equal(User.userIdx, start.FirstStrikeUser);
		Assert.Equal(1, b.Expect<sCS_PUSH_PVP_TURN_START>(PacketProtocol.CS_PUSH_PVP_TURN_START).Turns);
		Assert.Equal(b.Hero, Battle.enemyHero.GetComponent<UnitAI>().cCardInfo.CardIdx);
		Assert.Equal(Desc.GetBattleStartText(b.Hero), GameFixture.TextOf("enemyTalkText"));   // the stage start was played
		// The game index goes into every later PvP request B sends.
		return start.PVPGameIndex;
	}

	static UnitAI At(List<GameObject> side, int p)
	{
		// Each board position carries a BattlePosInfo whose cardSummonInfo holds the unit placed
		// there. The Unity object test gives null for an empty position.
		GameObject unit = side[p].GetComponent<BattlePosInfo>().cardSummonInfo;
		return unit ? unit.GetComponent<UnitAI>() : null;
	}

	static CardInfo Card(int cardIdx)
	{
		// Finds the card prototype in ALLCardInfo by index. The index must be present in
		// allCardList.
		return GameObject.FindGameObjectWithTag("God").GetComponent<ALLCardInfo>().allCardList.Find(c => c.GetComponent<CardInfo>().CardIdx == cardIdx).GetComponent<CardInfo>();
	}

	[Fact]
	public void PvPButtonWaitsForARivalAndPressingItAgainCancelsTheWait()
	{
		using (var game = new GameFixture(GameFixture.AllTutorials))
		using (var b = new Raw(game.Server.Port, "Bob"))
		{
			// Logging starts before Arena, so every packet the in-process player sends is
			// recorded.
			var log = Log(game);
			Arena(game);
			game.Gesture("ArenaLogic.PvPBtn");
			// The first press shows the waiting text and sets pvpWaiting. B receives an offer
			// naming the in-process user.
			Assert.Equal(Msg(eUIMsg.ARENA_PVP_BTN_PUSHED_MSG), GameFixture.TextOf("pvpBtnText"));
			Assert.True(User.pvpWaiting);
			Assert.Equal(User.userIdx, b.Expect<sCS_ARENA_PVP_OFFER_REQUEST>(PacketProtocol.CS_ARENA_PVP_OFFER_REQUEST).RivalIndex);

			Engine.Run(1.1f);   // the button takes one press a second
			game.Gesture("ArenaLogic.PvPBtn");
			// The second press cancels. The button text returns, the wait flag clears, B gets a
			// time-over result, and the server records the cancel. No new offer reaches B within
			// 0.5 s.
			Assert.Equal(Msg(eUIMsg.ARENA_PVP_BTN_MSG), GameFixture.TextOf("pvpBtnText"));
			Assert.False(User.pvpWaiting);
			Assert.Equal(eGameError.ERR_PVP_MATCHING_TIME_OVER, b.Expect<sCS_PVP_MATCHING_RESULT>(PacketProtocol.CS_PVP_MATCHING_RESULT).RetCode);
			Assert.True(Got(log, User.userIdx, PacketProtocol.CS_NOTICE_PVP_WAIT_CANCEL));
			Assert.Null(b.Next(PacketProtocol.CS_ARENA_PVP_OFFER_REQUEST, 0.5));
		}
	}

	[Fact]
	public void OfferBoxShowsTheRequestersNicknameAndIsDeclinedAndABusyPlayerDeclinesAtOnce()
	{
		using (var game = new GameFixture(GameFixture.AllTutorials))
		{
			var log = Log(game);
			Arena(game);
			using (var a = new Raw(game.Server.Port, "Alice"))
			{
				// A searches, and the server offers A to the in-process player. The box text is
				// A's nickname followed by the box message.
				a.Send(PacketProtocol.CS_PVP_MATCHING_REQUEST);
				Assert.True(game.StepUntil(() => User.pvpCallCanvas.gameObject.activeSelf));
				Assert.Equal("Alice" + Msg(eUIMsg.GOD_PVPCALL_BOX_MSG), GameFixture.TextOf("pvpCallBoxText"));
				// Declining closes the box in the same frame, and the client answers the server
				// with an offer result.
				game.Gesture("UserData.BtnPVPCALLNO");
				Assert.False(User.pvpCallCanvas.gameObject.activeSelf);
				Assert.True(game.StepUntil(() => Got(log, User.userIdx, PacketProtocol.CS_ARENA_PVP_OFFER_RESULT)));

				// offered again, then the requester gives up: the box closes, with no word of a search of its own
				a.Send(PacketProtocol.CS_NOTICE_PVP_WAIT_CANCEL);
				// A cancels first, then searches again, which brings up the box a second time.
				a.Send(PacketProtocol.CS_PVP_MATCHING_REQUEST);
				Assert.True(game.StepUntil(() => User.pvpCallCanvas.gameObject.activeSelf));
				a.Send(PacketProtocol.CS_NOTICE_PVP_WAIT_CANCEL);
				Assert.True(game.StepUntil(() => !User.pvpCallCanvas.gameObject.activeSelf));
				Assert.Null(GameFixture.TextOf("errNotice"));

				// the offer crosses the player's way into the shop: it is declined there without a box
				game.Gesture("level 1");
				// This gesture loaded the card pack shop.
				Assert.Equal((int)eIngameScene.CARDPACK_SHOP, Application.loadedLevel);
				// The log is cleared, so only packets sent after reaching the shop are compared.
				lock (log) log.Clear();
				a.Send(PacketProtocol.CS_NOTICE_PVP_WAIT_CANCEL);
				a.Send(PacketProtocol.CS_PVP_MATCHING_REQUEST);
				// Waits until the offer sits in the client's queue before stepping any frame. It
				// is then handled with the player already in the shop.
				Assert.True(Arrived(PacketProtocol.CS_ARENA_PVP_OFFER_REQUEST));
				// The result is not asserted here. The exact sequence check below covers it.
				game.StepUntil(() => Got(log, User.userIdx, PacketProtocol.CS_ARENA_PVP_OFFER_RESULT), 2);
				Assert.False(User.pvpCallCanvas.gameObject.activeSelf);
				// From the in-process user, the server must get exactly a matching-status update
				// followed by an offer result. No box opens, and A gets no match info.
				lock (log)
					Assert.Equal(new[] { (User.userIdx, PacketProtocol.CS_NOTICE_UPDATE_PVP_MATCHING_STATUS), (User.userIdx, PacketProtocol.CS_ARENA_PVP_OFFER_RESULT) },
						log.FindAll(e => e.Item1 == User.userIdx));
				Assert.Null(a.Next(PacketProtocol.CS_PUSH_PVP_MATCHING_INFO, 0.3));
			}
		}
	}

	// True once a packet of that id waits in the in-process player's connection, not yet handled (within 5 s).
	static bool Arrived(PacketProtocol id)
	{
		// Reads Net's private queuePacket and queueLock by reflection. It scans the queue under
		// the same lock Net uses, polling every 5 ms until a match or the deadline.
		Net net = GameObject.FindGameObjectWithTag("God").GetComponent<Net>();
		FieldInfo queue = typeof(Net).GetField("queuePacket", BindingFlags.NonPublic | BindingFlags.Instance);
		FieldInfo queueLock = typeof(Net).GetField("queueLock", BindingFlags.NonPublic | BindingFlags.Instance);
		DateTime end = DateTime.UtcNow.AddSeconds(5);
		while (DateTime.UtcNow < end)
		{
			lock (queueLock.GetValue(net))
				foreach (Packet p in (Queue<Packet>)queue.GetValue(net))
					if (p.Protocol == (short)id)
						return true;
			System.Threading.Thread.Sleep(5);
		}
		return false;
	}

	[Fact]
	public void AcceptedMatchIsPlayedTurnByTurnThroughTheServerUntilASurrenderGivesTheOtherTheWin()
	{
		using (var game = new GameFixture(GameFixture.AllTutorials))
		using (var b = new Raw(game.Server.Port, "Bob"))
		{
			var log = Log(game);
			int g = Matched(game, b);
			long a = User.userIdx;
			// The client's ready notice reached the server before round 1 began.
			Assert.True(Got(log, a, PacketProtocol.CS_NOTICE_PVP_READY_TO_START));

			// B's card comes onto A's board on B's side
			int bCard = Array.Find(b.Deck, c => Card(c).cardType == eCardType.UNIT && Card(c).Cost <= 1);
			// B plays that card at position 0. The server confirms it to B and relays it to A,
			// where the card appears at enemy position 0.
			b.Send(PacketProtocol.CS_PVP_USE_CARD_REQUEST, new sCS_PVP_USE_CARD_REQUEST { PVPGameIndex = g, UseCardIndex = bCard, CardPosition = 0, UserIndex = b.UserIndex });
			Assert.Equal(bCard, b.Expect<sCS_PVP_USE_CARD_RESULT>(PacketProtocol.CS_PVP_USE_CARD_RESULT).UseCardIndex);
			Assert.True(game.StepUntil(() => At(Battle.enemyList, 0) != null));
			Assert.Equal(bCard, At(Battle.enemyList, 0).cCardInfo.CardIdx);

			// A's card goes to B, and onto A's board once the server has answered
			int h = Battle.userHandSlotList.FindIndex(s => s.GetComponent<HandCard>().Card.GetComponent<CardInfo>().cardType == eCardType.UNIT
				&& s.GetComponent<HandCard>().Card.GetComponent<CardInfo>().Cost <= Battle.Mana);
			Assert.True(h >= 0);
			int aCard = Battle.userHandSlotList[h].GetComponent<HandCard>().Card.GetComponent<CardInfo>().CardIdx;
			Battle.CheckSummon(Battle.userHandSlotList[h], Battle.userList[1]);   // the drag of hand card h onto position 1
			// B sees the relayed play with A's user index, the card and position 1. Only after
			// that does A's own position 1 fill.
			sCS_PVP_USE_CARD_RESULT used = b.Expect<sCS_PVP_USE_CARD_RESULT>(PacketProtocol.CS_PVP_USE_CARD_RESULT);
			Assert.Equal((a, aCard, 1), (used.UserIndex, used.UseCardIndex, used.CardPosition));
			Assert.True(game.StepUntil(() => At(Battle.userList, 1) != null));

			// both ready: the battle scene starts, is played on both sides and the next round begins
			game.Gesture("BattleLogic.UserPressReadyBtn");
			// A's ready reaches B as a ready result carrying A's index. B's own ready comes back
			// to it, followed by the scene start.
			Assert.Equal(a, b.Expect<sCS_PVP_TURN_READY_RESULT>(PacketProtocol.CS_PVP_TURN_READY_RESULT).UserIndex);
			b.Send(PacketProtocol.CS_PVP_TURN_READY_REQUEST, new sCS_PVP_TURN_READY_REQUEST { PVPGameIndex = g, UserIndex = b.UserIndex });
			Assert.Equal(b.UserIndex, b.Expect<sCS_PVP_TURN_READY_RESULT>(PacketProtocol.CS_PVP_TURN_READY_RESULT).UserIndex);
			b.Expect(PacketProtocol.CS_PUSH_PVP_SCENE_START);
			// Once A reports its scene end, B reports the end of turn 1. The server then starts
			// turn 2.
			Assert.True(game.StepUntil(() => Got(log, a, PacketProtocol.CS_NOTICE_PVP_SCENE_END)));
			b.Send(PacketProtocol.CS_NOTICE_PVP_SCENE_END, new sCS_NOTICE_PVP_SCENE_END { PVPGameIndex = g, MyUserIndex = b.UserIndex, Turns = 1 });
			Assert.Equal(2, b.Expect<sCS_PUSH_PVP_TURN_START>(PacketProtocol.CS_PUSH_PVP_TURN_START).Turns);
			Assert.True(game.StepUntil(() => Battle.IsReadyState()));
			// In round 2 the client's maximum mana is 2. A ping from A has reached the server by
			// this point.
			Assert.Equal(2, Battle.MaxMana);
			Assert.True(Got(log, a, PacketProtocol.CS_PING));

			// B gives up: A wins
			b.Send(PacketProtocol.CS_ARENA_PVP_SURRENDER_REQUEST, new sCS_ARENA_PVP_SURRENDER_REQUEST { PVPGameIndex = g, MyUserIndex = b.UserIndex });
			// B's surrender is confirmed to B, and A's game-over text shows the win.
			Assert.Equal(eGameError.ERR_NO_ERROR, b.Expect<sCS_ARENA_PVP_SURRENDER_RESULT>(PacketProtocol.CS_ARENA_PVP_SURRENDER_RESULT).RetCode);
			Assert.True(game.StepUntil(() => GameFixture.TextOf("gameoverText") != null));
			Assert.Equal(Msg(eUIMsg.BATTLE_GAME_WIN_MSG), GameFixture.TextOf("gameoverText"));
			Assert.Equal(1, User.GetArenaPlayCnt());		// counted by the client, no day count push
		}
	}

	[Fact]
	public void AFallenHeroEndsTheMatchWithTheSameWinnerForBoth()
	{
		using (var game = new GameFixture(GameFixture.AllTutorials))
		using (var b = new Raw(game.Server.Port, "Bob"))
		{
			int g = Matched(game, b);
			// Lowering A's hero HP by its full value and running CheckDead ends the match. A shows
			// the loss, and B is pushed a result naming B as winner of the same game.
			UnitAI hero = Battle.hero.GetComponent<UnitAI>();
			hero.StatApply(0, 0, -hero.unitHp);
			hero.CheckDead();
			Assert.True(game.StepUntil(() => GameFixture.TextOf("gameoverText") != null));
			Assert.Equal(Msg(eUIMsg.BATTLE_GAME_LOSE_MSG), GameFixture.TextOf("gameoverText"));
			sCS_PUSH_PVP_RESULT result = b.Expect<sCS_PUSH_PVP_RESULT>(PacketProtocol.CS_PUSH_PVP_RESULT);
			Assert.Equal((g, b.UserIndex), (result.PVPGameIndex, result.PVPWinnerUserIndex));
		}
	}

	[Fact]
	public void NobodyAcceptingInTimeGivesTheMessageOrWhenSomeoneWasOfferedAPvEBattleAgainstTheirDeck()
	{
		using (var game = new GameFixture(GameFixture.AllTutorials))
		{
			// The matching wait is cut to 1.5 s and the offer wait to 0.3 s, so both timeouts land
			// well inside StepUntil's default 10 s.
			game.Server.MatchingWaitMs = 1500;
			game.Server.OfferWaitMs = 300;
			var log = Log(game);
			Arena(game);

			// nobody to offer
			game.Gesture("ArenaLogic.PvPBtn");
			// With no player open to offers, the wait ends on its own. The error notice shows the
			// nobody-matching message, and the button text resets.
			Assert.True(game.StepUntil(() => !User.pvpWaiting));
			Assert.Equal(Msg(eUIMsg.ARENA_NOBODY_MATCHIING_FAIL_MSG), GameFixture.TextOf("errNotice"));
			Assert.Equal(Msg(eUIMsg.ARENA_PVP_BTN_MSG), GameFixture.TextOf("pvpBtnText"));

			// B is offered and lets the offer run out: a battle against B's deck, played by the AI
			using (var b = new Raw(game.Server.Port, "Bob"))
			{
				int gp = User.GetGP();
				game.Gesture("ArenaLogic.PvPBtn");
				// B gets the offer and never answers. After the offer wait, B receives a time-over
				// result, and the in-process player moves to ARENA_READY.
				b.Expect(PacketProtocol.CS_ARENA_PVP_OFFER_REQUEST);
				Assert.Equal(eGameError.ERR_PVP_MATCHING_TIME_OVER, b.Expect<sCS_PVP_MATCHING_RESULT>(PacketProtocol.CS_PVP_MATCHING_RESULT).RetCode);
				Assert.True(game.StepUntil(() => Application.loadedLevel == (int)eIngameScene.ARENA_READY && Battle != null));
				// pvpInPvEing and enemyPvPUserIdx mark this as a PvE battle against B's deck, led
				// by B's hero.
				Assert.True(User.pvpInPvEing);
				Assert.Equal(b.UserIndex, User.enemyPvPUserIdx);
				Assert.True(game.StepUntil(() => Battle.IsReadyState()));
				Assert.Equal(b.Hero, Battle.enemyHero.GetComponent<UnitAI>().cCardInfo.CardIdx);

				UnitAI enemy = Battle.enemyHero.GetComponent<UnitAI>();
				// Killing the enemy hero wins the battle. Afterwards the flag clears, the server
				// gets CS_NOTICE_PVP_END, GP rises and the arena play count is 1.
				enemy.StatApply(0, 0, -enemy.unitHp);
				enemy.CheckDead();
				// Waits until the GP reward text exists and is no longer "0".
				Assert.True(game.StepUntil(() => GameFixture.TextOf("rewardGPText") != null && GameFixture.TextOf("rewardGPText") != "0"));
				Assert.Equal(Msg(eUIMsg.BATTLE_GAME_WIN_MSG), GameFixture.TextOf("gameoverText"));
				Assert.False(User.pvpInPvEing);
				Assert.True(Got(log, User.userIdx, PacketProtocol.CS_NOTICE_PVP_END));
				Assert.True(game.StepUntil(() => User.GetGP() > gp));
				Assert.Equal(1, User.GetArenaPlayCnt());
			}
		}
	}
}
