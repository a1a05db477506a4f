/*
 * Plays whole battles through GameFixture: log in, send gestures that change scenes or press
 * buttons, then advance the engine with Run or StepUntil until a battle state, a text or a scene
 * number appears, and assert on BattleLogic's lists, the units' stats and the texts on screen.
 * Battle, User and Desc look their objects up by tag on every use, so they follow whichever scene
 * is loaded. Mirror or Enter bring a battle to round 1's READY; Hand then puts a chosen card into
 * a hand slot, Summon plays it, At reads the unit on a position and NextRound runs a round to the
 * next READY.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The battles against the AI (arena, tutorial, story, practice) played from the start against the server stand-in,
// then the rules the battle rests on. Battles run on frames of 0.1 s simulated time.
public class BattleTests
{
	/// <summary>
	/// Card indices matched against CardInfo.CardIdx by Hand and in assertions; the costs and stats
	/// expected below are those these cards have in the game's data.
	/// </summary>
	const int Footman = 50100002, Mercenary = 50100004, Veteran = 50100005, Shieldbreaker = 50104002, ManaWyrmling = 50105003,
		ShadowStalker = 50103002, Champion = 50100008, FireBolt = 50200001, BattleCry = 50204002, ReturnToHell = 50203008;

	/// <summary>
	/// The ?. makes this null while no object tagged GameController exists, as during a scene load,
	/// and tests poll it with Battle != null; User and Desc have no such check and need the God
	/// object to exist.
	/// </summary>
	static BattleLogic Battle => GameObject.FindGameObjectWithTag("GameController")?.GetComponent<BattleLogic>();
	static UserData User => GameObject.FindGameObjectWithTag("God").GetComponent<UserData>();
	static LocalDesc Desc => GameObject.FindGameObjectWithTag("God").GetComponent<LocalDesc>();
	/// <summary>
	/// The tutorial flags handed to GameFixture minus TutoArenaClear, so the arena opens with its
	/// tutorial rival and the won tutorial battle is expected to set that flag to 1.
	/// </summary>
	static string[] AllButArena => Array.FindAll(GameFixture.AllTutorials, s => s != "TutoArenaClear");

	// Frames of 0.1 s until cond holds or `seconds` of game time have passed.
	static bool Run(Func<bool> cond, float seconds)
	{
		// The condition is tested before every step, so one already true costs no time; each pass
		// adds 0.1 s, so Run(cond, 1) steps about ten times, give or take one for the float
		// rounding of t.
		for (float t = 0; t < seconds; t += 0.1f)
		{
			if (cond())
				return true;
			Engine.Step(0.1f);
		}
		// A last check lets a condition that became true on the final step still count.
		return cond();
	}

	// The `summon H P` gesture: hand card H dragged onto position P (10 + i is the enemy's position i).
	static void Summon(int h, int p)
	{
		// Gestures.Run must return null or the test fails at once; a play the game refuses still
		// returns null, as the unaffordable Champion shows, so refusals are seen only on the
		// board.
		Assert.Null(Gestures.Run("summon " + h + " " + p));
	}

	static void Hand(int slot, int cardIdx)
	{
		// Finds the card by CardIdx in ALLCardInfo.allCardList and gives it to the slot's
		// HandCard, so a test chooses the card instead of what was dealt; List.Find gives null
		// when no card has that index.
		Battle.userHandSlotList[slot].GetComponent<HandCard>().GetCard(GameObject.FindGameObjectWithTag("God").GetComponent<ALLCardInfo>().allCardList.Find(c => c.GetComponent<CardInfo>().CardIdx == cardIdx));
	}

	static UnitAI At(int p)
	{
		// Positions below Define.MAX_BATTLEGROUND_POSITION index userList, the rest index
		// enemyList after that value is subtracted; cardSummonInfo is the unit standing there.
		GameObject unit = (p < Define.MAX_BATTLEGROUND_POSITION ? Battle.userList[p] : Battle.enemyList[p - Define.MAX_BATTLEGROUND_POSITION]).GetComponent<BattlePosInfo>().cardSummonInfo;
		// The Unity Object's bool test makes an empty place, or one whose unit has been destroyed,
		// give null.
		return unit ? unit.GetComponent<UnitAI>() : null;
	}

	// A hero brought to 0 HP, as the last hit does.
	static void Down(GameObject hero)
	{
		// The third argument is the hero's current HP negated, taking it to exactly 0; CheckDead
		// then lets the battle register the death, so callers only wait for the game-over text or
		// battle state.
		hero.GetComponent<UnitAI>().StatApply(0, 0, -hero.GetComponent<UnitAI>().unitHp);
		hero.GetComponent<UnitAI>().CheckDead();
	}

	// The battle scene `level` entered from the main title, at the READY of round 1 (cinemas tapped through).
	static void Enter(GameFixture game, string gesture, int level)
	{
		game.Gesture(gesture);
		// Both are required: the level number alone does not mean Battle can be read yet.
		Assert.True(game.StepUntil(() => Application.loadedLevel == level && Battle != null));
		// Because Tap returns true, each frame taps through a cinema if one shows and then checks
		// READY, for up to 60 s of game time.
		Assert.True(Run(() => Tap() && Battle.IsReadyState(), 60));
	}

	// The player taps the cinema's next button when it shows; always true.
	static bool Tap()
	{
		// Guarded because Tap also runs on frames with no battle, as in the tutorial loop while
		// the next scene loads.
		if (Battle != null && Battle.nextCinemaClickBtn.IsActive())
			Battle.NextCinemaBtnClick();
		return true;
	}

	// Mirror battle with an enemy that has no cards: only what the test plays happens.
	static void Mirror(GameFixture game)
	{
		game.Login((int)eIngameScene.MAIN_HOME);
		game.Gesture("level 13");
		// One 0.1 s frame is stepped after the controller appears, so enemyCardInfoList is emptied
		// only after the battle's first frame has run.
		Assert.True(game.StepUntil(() => Battle != null));
		Engine.Step(0.1f);
		Battle.enemyCardInfoList.Clear();
		Assert.True(Run(() => Battle.IsReadyState(), 10));
	}

	static void NextRound()
	{
		// MaxMana serves as the round number: it grows by one each round (1/1, then 2/2 in the
		// mana test), so the wait ends at the next round's READY, within 60 s of game time.
		int round = Battle.MaxMana;
		Battle.UserPressReadyBtn();
		Assert.True(Run(() => Battle.MaxMana > round && Battle.IsReadyState(), 60));
	}

	[Fact]
	public void ArenaTutorialRivalIsPlayedWithoutTheServerAndClearsTheArenaTutorial()
	{
		using (var game = new GameFixture(AllButArena))
		{
			game.Login((int)eIngameScene.MAIN_HOME);
			game.Gesture("level 9");
			// enemyNameText4 appearing means the rival list through its fifth entry has been
			// filled.
			Assert.True(game.StepUntil(() => GameFixture.TextOf("enemyNameText4") != null));
			// With TutoArenaClear unset the first rival is the tutorial one, named by
			// ARENA_ARENASEASON_NAME1_TUTO_MSG.
			Assert.Equal(Desc.GetUIMsg(eUIMsg.ARENA_ARENASEASON_NAME1_TUTO_MSG), GameFixture.TextOf("enemyNameText0"));
			game.Gesture("ArenaLogic.BtnSeasonRewardPop");
			Assert.Equal(Desc.GetUIMsg(eUIMsg.ARENA_ARENASEASON_TITLE_MSG), GameFixture.TextOf("arenaSeasonTitleText"));
			game.Gesture("ArenaLogic.BtnSeasonRewardPopExit");
			// TextOf gives null once the popup is closed.
			Assert.Null(GameFixture.TextOf("arenaSeasonTitleText"));

			// GP before the battle, to show below that the tutorial win pays nothing.
			int gp = User.GetGP();
			Enter(game, "ArenaLogic.EnemyBtn 2", (int)eIngameScene.ARENA_READY);
			Assert.Equal(50901001, Battle.enemyHero.GetComponent<UnitAI>().cCardInfo.CardIdx);
			// Cards left in the enemy's list plus those in its hand slots make a full
			// Define.MAX_DECK_CARD_COUNT, so nothing of the deck has been played or lost before
			// READY.
			Assert.Equal(Define.MAX_DECK_CARD_COUNT, Battle.enemyCardInfoList.Count + Battle.enemyHandSlotList.FindAll(s => s.GetComponent<HandCard>().Card != null).Count);
			Down(Battle.enemyHero);
			Assert.True(Run(() => GameFixture.TextOf("gameoverText") != null, 10));
			Assert.Equal(Desc.GetUIMsg(eUIMsg.BATTLE_GAME_WIN_MSG), GameFixture.TextOf("gameoverText"));
			// A tutorial win shows 0 GP and still sets TutoArenaClear.
			Assert.Equal("0", GameFixture.TextOf("rewardGPText"));
			Assert.Equal(1, PlayerPrefs.GetInt("TutoArenaClear"));
			game.StepUntil(() => false, 0.3f);	// time for an answer, had anything been sent
			Assert.Equal(gp, User.GetGP());

			// The arena can be reopened after the tutorial, and its exit leads back to MAIN_HOME.
			game.Gesture("level 9");
			Assert.True(game.StepUntil(() => Gestures.Find("ArenaLogic") != null));
			game.Gesture("ArenaLogic.BtnExit");
			Assert.True(game.StepUntil(() => Application.loadedLevel == (int)eIngameScene.MAIN_HOME));
		}
	}

	[Fact]
	public void ArenaRivalChosenIsPlayedByAutoPlayToTheEndThenReportedWithTheGPAndASurrenderIsTold()
	{
		using (var game = new GameFixture(GameFixture.AllTutorials))
		{
			game.Login((int)eIngameScene.MAIN_HOME);
			game.Gesture("level 9");
			Assert.True(game.StepUntil(() => GameFixture.TextOf("enemyNameText4") != null));
			// With every tutorial cleared the first rival comes from the server's list, here
			// Rival1, and the player has no rank yet.
			Assert.Equal("Rival1", GameFixture.TextOf("enemyNameText0"));
			Assert.Equal(Desc.GetUIMsg(eUIMsg.ARENA_ARENASEASON_NOT_RANK_MSG), GameFixture.TextOf("arenaRankText"));
			int gp = User.GetGP();
			Enter(game, "ArenaLogic.EnemyBtn 0", (int)eIngameScene.ARENA_READY);
			// The enemy hero and deck are the chosen rival's, kept in UserData as enemyHero and
			// enemyDeckList.
			Assert.Equal(User.enemyHero, Battle.enemyHero.GetComponent<UnitAI>().cCardInfo.gameObject);
			Assert.Equal(Define.MAX_DECK_CARD_COUNT, User.enemyDeckList.Count);

			game.Gesture("BattleLogic.BtnAuto");
			// Auto-play fights on until the battle state returns to NONE, given up to 1500 s of
			// game time.
			Assert.True(Run(() => Battle.battleState == BattleLogic.eBattleState.NONE, 1500));
			// The winner is read from the heroes' HP; a win shows 30 GP and adds
			// Define.ARENA_PVE_PLAY_GP_PER_GAME, a loss shows and adds 0.
			bool won = Battle.enemyHero.GetComponent<UnitAI>().unitHp <= 0;
			Assert.True(won || Battle.hero.GetComponent<UnitAI>().unitHp <= 0);
			Assert.True(game.StepUntil(() => GameFixture.TextOf("rewardGPText") != null));
			Assert.Equal(Desc.GetUIMsg(won ? eUIMsg.BATTLE_GAME_WIN_MSG : eUIMsg.BATTLE_GAME_LOSE_MSG), GameFixture.TextOf("gameoverText"));
			Assert.Equal(won ? "30" : "0", GameFixture.TextOf("rewardGPText"));
			Assert.Equal(gp + (won ? Define.ARENA_PVE_PLAY_GP_PER_GAME : 0), User.GetGP());

			game.Gesture("level 9");
			Assert.True(game.StepUntil(() => GameFixture.TextOf("enemyNameText4") != null));
			// Surrendering to a second rival counts as a loss with 0 GP.
			Enter(game, "ArenaLogic.EnemyBtn 3", (int)eIngameScene.ARENA_READY);
			game.Gesture("BattleLogic.BtnSurender");
			Assert.Equal(Desc.GetUIMsg(eUIMsg.BATTLE_SURRENDER_BOX_MSG), GameFixture.TextOf("surenderBoxText"));
			game.Gesture("BattleLogic.BtnSurenderOK");
			Assert.True(game.StepUntil(() => GameFixture.TextOf("gameoverText") != null));
			Assert.Equal(Desc.GetUIMsg(eUIMsg.BATTLE_GAME_LOSE_MSG), GameFixture.TextOf("gameoverText"));
			Assert.Equal("0", GameFixture.TextOf("rewardGPText"));
		}
	}

	[Fact]
	public void CardsDraggedOntoPositionsSummonUnitsAndCastMagicOnOwnAndEnemyUnits()
	{
		using (var game = new GameFixture(GameFixture.AllTutorials))
		{
			Mirror(game);
			foreach (GameObject hero in new[] { Battle.hero, Battle.enemyHero })		// the summon animation's end shows the stats
				Assert.Equal(hero.GetComponent<UnitAI>().unitHp.ToString(), hero.GetComponent<UnitAI>().HPPt.text);
			Hand(0, Footman);
			Hand(1, Champion);
			Hand(2, BattleCry);
			Hand(3, FireBolt);
			// The Champion needs 5 mana, as slot 1's text says later, and round 1 gives 1, so
			// position 4 stays empty.
			Summon(1, 4);
			Assert.Null(At(4));
			Summon(0, 3);
			// The Footman takes the single mana, so the mana text falls to 0/1.
			Assert.Equal(Footman, At(3).cCardInfo.CardIdx);
			// HPPt is empty until the summon has played out, so up to 1 s is waited.
			Assert.True(Run(() => At(3).HPPt.text != "", 1));
			Assert.Equal(new[] { "1", "2", "", "3" }, new[] { At(3).CostPt.text, At(3).AKPt.text, At(3).DPPt.text, At(3).HPPt.text });
			game.Gesture("BattleLogic.SetTopCardInfo " + Footman);		// pressing the unit shows its details
			// The details panel has two layouts, topCardInfoUnit for a unit without skill and
			// topCardInfoUnitSkill for one with, each with its own name text.
			Assert.Equal(Desc.GetName(Footman), GameFixture.TextOf(At(3).cCardInfo.unitSkill == eUnitSkill.NONE ? "topCardInfoUnitNameText" : "topCardInfoUnitSkillNameText"));
			Assert.True(GameObject.Find("topCardInfoUnit") || GameObject.Find("topCardInfoUnitSkill"));
			game.Gesture("BattleLogic.DisableTopCardInfo");
			Assert.False(GameObject.Find("topCardInfoUnit") || GameObject.Find("topCardInfoUnitSkill"));
			Assert.Null(Battle.userHandSlotList[0].GetComponent<HandCard>().Card);
			// One frame is stepped so the mana text and the slots' lack-of-mana texts are
			// refreshed.
			Engine.Step(0.1f);
			Assert.Equal("0/1", GameFixture.TextOf("ManaText"));
			Assert.Equal(Desc.GetUIMsg(eUIMsg.BATTLE_MANALACK_MSG) + "\n5 " + Desc.GetUIMsg(eUIMsg.MANA_MSG), GameFixture.TextOf("UserHandSlot1 disActingText"));

			// Round 2 gives 2 mana, which BattleCry and FireBolt together use up.
			NextRound();
			UnitAI enemyHero = Battle.enemyHero.GetComponent<UnitAI>();
			int hp = enemyHero.unitHp, ap = At(3).unitAp;
			Summon(2, 3);
			Summon(3, 17);
			// summonUnitList empties once the queued plays have resolved.
			Assert.True(Run(() => Battle.summonUnitList.Count == 0, 5));
			// BattleCry adds 2 to the Footman's attack; FireBolt's 4 damage is lessened by the
			// enemy hero's defence, so with defence 1 the hero loses 3 HP.
			Assert.Equal(ap + 2, At(3).unitAp);
			Assert.Equal(hp - (4 - enemyHero.unitDp), enemyHero.unitHp);
			Assert.Equal("0/2", GameFixture.TextOf("ManaText"));
		}
	}

	[Fact]
	public void StoryChapterWonIsReportedRewardedAndOpensTheNextAndAClearedOneSaysSo()
	{
		using (var game = new GameFixture(AllButArena))
		{
			game.Login((int)eIngameScene.MAIN_HOME);
			// Chapters 1 and 2 are first wins; chapter 1 is then replayed for the already-cleared
			// case.
			int[] chapters = { 1, 2, 1 };
			for (int i = 0; i < chapters.Length; i++)
			{
				int chapter = chapters[i];
				int cp = User.GetCP(), sgp = User.GetSGP(), cards = User.cardList.Count;
				game.Gesture("MainTitleLogic.BtnStoryClick");
				game.Gesture("MainTitleLogic.BtnStoryDetailClick " + chapter);
				HashSet<string> talks = new HashSet<string>();
				game.Gesture("MainTitleLogic.BtnStoryStart");
				Assert.True(game.StepUntil(() => Application.loadedLevel == (int)eIngameScene.STORY_BASE + chapter && Battle != null));
				// | binds tighter than && and does not short-circuit, so every frame records the
				// enemy's line and taps, whatever Add returns, before READY is tested.
				Assert.True(Run(() => talks.Add(Battle.enemyTalkText.text) | Tap() && Battle.IsReadyState(), 60));
				// The opening talk key follows the chapter: 51101 for chapter 1, 52101 for chapter
				// 2.
				Assert.Contains(Desc.GetScenarioTalk(50101 + 1000 * chapter), talks);
				Down(Battle.enemyHero);
				// After the kill the player's lines are recorded until the state is NONE; the
				// closing key is 50202 + 1000 × chapter.
				Assert.True(Run(() => talks.Add(Battle.talkText.text) | Tap() && Battle.battleState == BattleLogic.eBattleState.NONE, 30));
				Assert.Contains(Desc.GetScenarioTalk(50202 + 1000 * chapter), talks);
				Assert.True(game.StepUntil(() => GameFixture.TextOf("rewardSGPText") != null));
				GameData data = GameObject.FindGameObjectWithTag("God").GetComponent<GameData>();
				if (i < 2)
				{
					// The reward tables are read at chapter − 1, so chapter 1 reads entry 0.
					Assert.Equal(data.GetStoryRewardSGP(chapter - 1) + " " + data.GetStoryRewardCP(chapter - 1), GameFixture.TextOf("rewardSGPText") + " " + GameFixture.TextOf("rewardCPText"));
					Assert.Equal(data.GetStoryRewardCardIdx(chapter - 1) != 0 ? Desc.GetUIMsg(eUIMsg.BATTLE_STORY_REWARD_CARD_MSG) : "", GameFixture.TextOf("rewardArenaPointText"));
				}
				else
					Assert.Equal(Desc.GetUIMsg(eUIMsg.BATTLE_STORY_ALREAY_CLEAR_MSG), GameFixture.TextOf("rewardArenaPointText"));
				// The story mode number is 2 after chapter 1, 3 after chapter 2, and stays 3 after
				// the replay.
				Assert.Equal(Math.Min(i + 2, 3), User.GetStoryModeNum());
				int paid = i < 2 ? 1 : 0;		// the first win of a chapter pays its reward, a replay nothing
				// A reward card is added only on a first win and only when the chapter has one
				// (index not 0); StepUntil waits since it may arrive after the texts.
				Assert.True(game.StepUntil(() => User.cardList.Count == cards + paid * (data.GetStoryRewardCardIdx(chapter - 1) != 0 ? 1 : 0)));
				Assert.Equal((cp + paid * data.GetStoryRewardCP(chapter - 1), sgp + paid * data.GetStoryRewardSGP(chapter - 1)), (User.GetCP(), User.GetSGP()));
				game.Gesture("level 2");
				Assert.True(game.StepUntil(() => Application.loadedLevel == (int)eIngameScene.MAIN_HOME));
				Engine.Step(0.1f);
				game.Gesture("MainTitleLogic.BtnStoryClick");
				// The third chapter button opens only once chapter 2 is won: false after the first
				// pass, true after the second and third.
				Assert.Equal(i > 0, GameObject.FindGameObjectWithTag("MainTitleController").GetComponent<MainTitleLogic>().chapterBtnList[2].interactable);
				game.Gesture("MainTitleLogic.BtnStoryCloseClick");
			}
		}
	}

	[Fact]
	public void FirstLoginPlaysTutorialBattles5To8WithTheirTalksThenTheMainTitle()
	{
		using (var game = new GameFixture())
		{
			// With no tutorial flag set, login lands in TUTORIAL_1 instead of the main title.
			game.Login((int)eIngameScene.TUTORIAL_1);
			HashSet<string> talks = new HashSet<string>();
			for (int level = (int)eIngameScene.TUTORIAL_1; level <= (int)eIngameScene.TUTORIAL_4; level++)
			{
				Assert.True(Run(() => Battle != null, 1));
				Engine.Step(0.1f);
				Battle.BtnAuto();
				// Each frame stores the player's, the enemy's and the last tutorial text as one
				// entry, or an empty one while no battle exists, and taps; the wait ends when the
				// scene changes, within 300 s.
				Assert.True(Run(() => talks.Add(Battle ? Battle.talkText.text + "|" + Battle.enemyTalkText.text + "|" + GameFixture.TextOf("tutoLastText") : "")
					| Tap() && Application.loadedLevel != level, 300), "scene " + level);
				string all = string.Join("|", talks);
				Assert.Contains(Desc.GetScenarioTalk(40101 + 1000 * level), all);
				// Each tutorial closes with key 40202 + 1000 × level, except the last, which
				// closes with 41040.
				Assert.Contains(Desc.GetScenarioTalk(level == (int)eIngameScene.TUTORIAL_4 ? 41040 : 40202 + 1000 * level), all);
				// Each tutorial battle leads to the next level, the last one to MAIN_HOME.
				Assert.Equal(level == (int)eIngameScene.TUTORIAL_4 ? (int)eIngameScene.MAIN_HOME : level + 1, Application.loadedLevel);
			}
			Assert.Contains(Desc.GetTextBoxMsg(eTextBoxMsg.TUTO_LAST_MSG), string.Join("|", talks));
			Assert.True(Run(() => PlayerPrefs.GetInt("TutoClear") == 1, 1));
		}
	}

	[Fact]
	public void HeroWarAndMirrorBattlesEndWithTheirLocalResults()
	{
		using (var game = new GameFixture(GameFixture.AllTutorials))
		{
			game.Login((int)eIngameScene.MAIN_HOME);
			Enter(game, "level 12", (int)eIngameScene.HERO_WAR);
			Assert.Equal("HERO WAR LV 1", GameFixture.TextOf("heroWarLvText"));
			// Enemy position 5 holds a unit whose cost is the one UserData gives for the hero war
			// summon.
			Assert.Equal(User.GetHeroWarSummonCardCost(), At(15).cCardInfo.Cost);
			// The hero war enemy has four cards in all, list and hand together.
			Assert.Equal(4, Battle.enemyCardInfoList.Count + Battle.enemyHandSlotList.FindAll(s => s.GetComponent<HandCard>().Card != null).Count);
			int lv = User.GetHeroWarModeLv();
			Down(Battle.enemyHero);
			Assert.True(Run(() => GameFixture.TextOf("gameoverText") != null, 10));
			Assert.Equal(Desc.GetUIMsg(eUIMsg.BATTLE_GAME_WIN_MSG), GameFixture.TextOf("gameoverText"));
			// A win offers the next stage and raises heroWarModeLv in PlayerPrefs by one.
			Assert.True(Battle.nextStageBtn.IsActive());
			Assert.Equal(lv + 1, PlayerPrefs.GetInt("heroWarModeLv"));

			Enter(game, "level 13", (int)eIngameScene.MIRROR);
			// Both heroes of the mirror battle are the same card.
			Assert.Equal(Battle.hero.GetComponent<UnitAI>().cCardInfo, Battle.enemyHero.GetComponent<UnitAI>().cCardInfo);
			game.Gesture("BattleLogic.BtnSurender");
			game.Gesture("BattleLogic.BtnSurenderOK");
			Assert.True(Run(() => GameFixture.TextOf("gameoverText") != null, 10));
			Assert.Equal(Desc.GetUIMsg(eUIMsg.BATTLE_GAME_LOSE_MSG), GameFixture.TextOf("gameoverText"));
		}
	}

	[Fact]
	public void DamageIsAttackLessDefenceWithThePositionsAndSkillsAndTheDeadLeaveTheirPlace()
	{
		using (var game = new GameFixture(GameFixture.AllTutorials))
		{
			Mirror(game);
			// Mana is set directly so all five cards can be played in round 1.
			Battle.Mana = 10;
			int[] cards = { Footman, Mercenary, Veteran, Shieldbreaker, ShadowStalker };
			int[] places = { 1, 4, 5, 6, 3 };
			for (int i = 0; i < cards.Length; i++)
			{
				Hand(0, cards[i]);
				Summon(0, places[i]);
			}
			UnitAI footman = At(1), mercenary = At(4), veteran = At(5), shieldbreaker = At(6);
			// The Footman on position 1 has other stats than on position 3 in the summon test, the
			// place changing them.
			Assert.Equal(new[] { 1, 1, 6 }, new[] { footman.unitAp, footman.unitDp, footman.unitHp });
			Assert.Equal(4, shieldbreaker.unitAp);
			Assert.Equal(At(3).cCardInfo.BattleCardImage, At(3).transform.FindChild("Ani").GetComponent<SpriteRenderer>().sprite);	// the Vision Bane unit shows its battle image too

			mercenary.Damaged(veteran.gameObject);
			// The Veteran's hit leaves the Mercenary 3 HP and its defence at 0.
			Assert.Equal(new[] { 3, 0 }, new[] { mercenary.unitHp, mercenary.unitDp });
			// With the summon penalty set on the Shieldbreaker, its hit takes 4 of the Footman's 6
			// HP, its full attack despite the Footman's defence of 1.
			shieldbreaker.SetDisSummonPenalty();
			footman.Damaged(shieldbreaker.gameObject);
			Assert.Equal(2, footman.unitHp);
			veteran.SetDisSummonPenalty();
			mercenary.Damaged(veteran.gameObject);
			// A second Veteran hit kills the Mercenary; its place frees within 1.5 s and its
			// object is destroyed, which Unity's bool test reads as false.
			Assert.True(mercenary.CheckDead());
			Assert.True(Run(() => !Battle.userList[4].GetComponent<BattlePosInfo>().bUsingPos, 1.5f));
			Assert.False(mercenary);
		}
	}

	// A frame of several fixed steps: the bullet strikes once, then is destroyed.
	[Fact]
	public void ARangedHerosBulletHitsOnce()
	{
		using (var game = new GameFixture(GameFixture.AllTutorials))
		{
			Mirror(game);
			UnitAI hero = Battle.hero.GetComponent<UnitAI>(), enemyHero = Battle.enemyHero.GetComponent<UnitAI>();
			Assert.NotEqual(eEFFBulletType.NONE, hero.cCardInfo.effBulletType);
			int hp = enemyHero.unitHp;
			NextRound();
			// Exactly one hit: a second would take 2 × unitAp.
			Assert.Equal(hp - hero.unitAp, enemyHero.unitHp);
		}
	}

	// The units on 3 and 5 die by the player's own magic just before the battle phase (the enemy, without cards, is
	// ready by then); their places empty only after the phase began: the heroes after them must still attack.
	[Fact]
	public void UnitsThatFellBeforeTheirTurnDoNotCostTheNextTheirAttack()
	{
		using (var game = new GameFixture(GameFixture.AllTutorials))
		{
			Mirror(game);
			// Two mana for the two Footmen on 3 and 5.
			Battle.Mana = 2;
			Hand(0, Footman);
			Summon(0, 3);
			Hand(0, Footman);
			Summon(0, 5);
			NextRound();
			// Run with a false condition just lets 3.5 s of game time pass.
			Run(() => false, 3.5f);
			// Six mana for ReturnToHell cast on position 3.
			Battle.Mana = 6;
			Hand(0, ReturnToHell);
			Summon(0, 3);
			int hp = Battle.hero.GetComponent<UnitAI>().unitHp;
			NextRound();
			Assert.Null(At(3));
			Assert.Null(At(5));
			// The player's hero losing HP shows the round's attacks went on after both places
			// emptied.
			Assert.True(Battle.hero.GetComponent<UnitAI>().unitHp < hp);
		}
	}

	// The player's magic, played first, kills the two units played after it before their summon attacks.
	[Fact]
	public void UnitsKilledBeforeTheirSummonAttackDoNotHoldUpTheRound()
	{
		using (var game = new GameFixture(GameFixture.AllTutorials))
		{
			Mirror(game);
			// Eight mana pays for ReturnToHell on own position 7 and the Footmen on 3 and 4.
			Battle.Mana = 8;
			int[] cards = { ReturnToHell, Footman, Footman };
			int[] places = { 7, 3, 4 };
			for (int i = 0; i < cards.Length; i++)
			{
				Hand(0, cards[i]);
				Summon(0, places[i]);
			}
			Battle.UserPressReadyBtn();
			// Reaching BATTLE_START within 15 s shows the dead units left nothing waiting.
			Assert.True(Run(() => Battle.battleState == BattleLogic.eBattleState.BATTLE_START, 15));
			Assert.Null(At(3));
			Assert.Null(At(4));
		}
	}

	[Fact]
	public void ManaGrowsEachRoundAndASupportUnitAddsTwo()
	{
		using (var game = new GameFixture(GameFixture.AllTutorials))
		{
			Mirror(game);
			Assert.Equal("1/1", GameFixture.TextOf("ManaText"));
			NextRound();
			Engine.Step(0.1f);
			// One frame refreshes the mana text after READY.
			Assert.Equal("2/2", GameFixture.TextOf("ManaText"));
			Hand(0, ManaWyrmling);
			// ManaWyrmling goes on position 9.
			Summon(0, 9);
			NextRound();
			Engine.Step(0.1f);
			// Round 3 gives 3 mana of its own plus 2 from the unit, 5 in all, while the maximum
			// shown stays 3.
			Assert.Equal("5/3", GameFixture.TextOf("ManaText"));
		}
	}

	[Fact]
	public void TheHandIsRefilledEachRoundAndShuffledOnceKeepingLockedCards()
	{
		using (var game = new GameFixture(GameFixture.AllTutorials))
		{
			Mirror(game);
			List<HandCard> hand = Battle.userHandSlotList.ConvertAll(s => s.GetComponent<HandCard>());
			Assert.All(hand, h => Assert.NotNull(h.Card));
			Assert.Equal(25, Battle.userCardInfoList.Count);
			GameObject kept = hand[0].Card;
			// The locked card must stay in slot 0 through the shuffle while the list keeps its 25
			// cards.
			hand[0].cardLock.isOn = true;
			game.Gesture("BattleLogic.Shuffle");
			Assert.Equal(kept, hand[0].Card);
			Assert.All(hand, h => Assert.NotNull(h.Card));
			Assert.Equal(25, Battle.userCardInfoList.Count);
			// Shuffle is once per round: its button hides after use and shows again next round.
			Assert.False(Battle.shuffleBtn.IsActive());

			Hand(1, Footman);
			Summon(1, 3);
			Assert.Null(hand[1].Card);
			NextRound();
			Assert.NotNull(hand[1].Card);
			// Refilling slot 1 takes one card from the list, 25 to 24.
			Assert.Equal(24, Battle.userCardInfoList.Count);
			Assert.True(Battle.shuffleBtn.IsActive());
		}
	}
}
