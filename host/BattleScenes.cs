// The battle scenes (5-8 tutorial, 10 arena battle, 11 PvP, 12 hero war, 13 mirror, 15+n story chapter n) and
// scene 9 (arena), as their Unity scene files would hold them.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	const int MACHINA = 50901001, ANGEL = 50902001, DEVIL = 50903001, ODIN = 50904001, TIAMAT = 50905001;
	static GameObject battleUnit, battleMagic, summonFinEff;

	/// <summary>
	/// Builds every battle scene from one routine: flags from the level pick the mode, then the
	/// board, the shared prefabs, the UI parts the scripts look up, and finally each mode's heroes,
	/// decks and talks; the root is shown last so its components wake with all these fields already
	/// set.
	/// </summary>
	static void BuildBattle(int level)
	{
		// Tutorial covers the whole TUTORIAL_1..TUTORIAL_4 range; story is any level above
		// STORY_BASE, and chapter n is level - STORY_BASE.
		bool tutorial = level >= (int)eIngameScene.TUTORIAL_1 && level <= (int)eIngameScene.TUTORIAL_4;
		bool story = level > (int)eIngameScene.STORY_BASE;
		GameObject root = New("BattleLogic", null, "GameController");
		BattleLogic b = Add<BattleLogic>(root, "hero", "enemyHero", "defPosSelectCard", "cardRenderInfo");
		b.pvpMode = level == (int)eIngameScene.PVP_BATTLE;
		b.heroWarMode = level == (int)eIngameScene.HERO_WAR;
		b.mirrorBattleMode = level == (int)eIngameScene.MIRROR;
		b.scenarioPlay = tutorial || story;
		b.normalMode = level == (int)eIngameScene.ARENA_READY || b.pvpMode;

		// the board: 10 + 10 positions, casting slots and hand slots of both sides
		for (int i = 0; i < Define.MAX_BATTLEGROUND_POSITION; i++)
		{
			// The first nine places form a 3x3 grid: vRow = 1 + i/3 and hRow = 1 + i%3, so i = 5
			// gives vRow 2, hRow 3. Every later index goes to the middle of a fourth row (vRow 4,
			// hRow 2).
			int vRow = i < 9 ? 1 + i / 3 : 4, hRow = i < 9 ? 1 + i % 3 : 2;
			// The player's side lies at negative x and the enemy's mirrors it at positive x. For i
			// = 5 the player's place is at (-4, -2), and i = 9 is at (-8, 0).
			b.userList.Add(BattlePos(root, "UserPos" + i, false, -2 * vRow, 2 * (2 - hRow), vRow, hRow));
			b.enemyList.Add(BattlePos(root, "EnemyPos" + i, true, 2 * vRow, 2 * (2 - hRow), vRow, hRow));
			// One null entry per place, so that the hero's entry can later be set by index at
			// heroPosNum; without these that assignment would be out of range.
			b.userFTurnSummonCard.Add(null);
			b.enemyFTurnSummonCard.Add(null);
		}
		// The unit and magic prefabs are built once and reused by every later battle scene;
		// battleUnit stands for all three statics.
		if (!battleUnit)
			BattlePrefabs();
		b.battleUnitCard = battleUnit;
		b.battleMagicCard = battleMagic;
		for (int i = 0; i < 3; i++)
		{
			// Three casting slots per side at x = ±10 and y = 2, 0, -2, with both rows 0.
			b.userCastingList.Add(BattlePos(root, "UserCasting" + i, false, -10, 2 * (1 - i), 0, 0));
			b.enemyCastingList.Add(BattlePos(root, "EnemyCasting" + i, true, 10, 2 * (1 - i), 0, 0));
		}
		for (int i = 0; i < 5; i++)
		{
			b.userHandSlotList.Add(HandSlot(root, "UserHandSlot" + i, true));
			b.enemyHandSlotList.Add(HandSlot(root, "EnemyHandSlot" + i, false));
		}

		// what the scripts find on the UI objects
		b.effManaUP.AddComponent<ParticleSystem>();
		b.effManaUP.AddComponent<AudioSource>();
		b.effEnemyManaUP.AddComponent<ParticleSystem>();
		b.effEnemyManaUP.AddComponent<AudioSource>();
		b.effManaUse.AddComponent<ParticleSystem>();
		b.effEnemyManaUse.AddComponent<ParticleSystem>();
		b.talk.AddComponent<AutoObjActive>();
		b.enemyTalk.AddComponent<AutoObjActive>();
		b.battleNoticeUI.AddComponent<AutoObjActive>();
		b.battleNoticeUI.AddComponent<Text>();
		b.roundTextAni.AddComponent<Text>();
		b.heroBG.AddComponent<SpriteRenderer>();
		b.heroBG.AddComponent<Animator>();
		b.enemyHeroBG.AddComponent<SpriteRenderer>();
		b.enemyHeroBG.AddComponent<Animator>();
		b.helpBG.AddComponent<SpriteRenderer>();
		Add<TutoFinCinema>(b.TutoFinCinema);
		Under(b.GameOverUI, b.gameoverText);
		Under(b.rewardUI.gameObject, b.rewardGPText, b.rewardCPText, b.rewardSGPText, b.rewardArenaPointText, b.nextStageBtn, b.reTryBtn);
		Under(b.surenderBox.gameObject, b.surenderBoxText, b.surenderOkText, b.surenderNoText);
		Under(b.talk, b.talkText);
		Under(b.enemyTalk, b.enemyTalkText);
		// The two arrays are paired by index in the loop below, so they must keep the same length
		// and order; a shorter tutoTexts throws IndexOutOfRangeException.
		GameObject[] tutoBoxes = { b.battleBtnTuto, b.ActingSummonTuto, b.AttackTuto1, b.ActingSummonTuto2, b.AttackTuto2,
			b.StageFinTuto, b.ManaBaseTuto, b.ManaUseTuto, b.ManaFillTuto, b.ManaEmptyTuto, b.DefSummonTuto };
		Text[] tutoTexts = { b.battleBtnTutoText, b.actingSummonTutoText, b.attackTutoText, b.actingSummonTutoText2, b.attackTutoText2,
			b.stageFinTutoText, b.ManaBaseTutoText, b.ManaUseTutoText, b.ManaFillTutoText, b.ManaEmptyTutoText, b.DefSummonTutoText };
		for (int i = 0; i < tutoBoxes.Length; i++)
			Under(tutoBoxes[i], tutoTexts[i]);
		Hide(tutoBoxes);
		Hide(b.GameOverUI, b.popViewBG, b.helpBG, b.talk, b.enemyTalk, b.battleNoticeUI, b.effHurryUp, b.effAutoingBtn,
			b.effFastingBtn, b.effUserReadyZone, b.effEnemyReadyZone, b.userReadyBG, b.enemyReadyBG, b.PosTuto,
			b.FinTutoBossMagicReadyEff, b.FinTutoBossMagicFireEff, b.TutoFinCinema);
		Hide(b.rewardUI, b.surenderBox, b.nextCinemaClickBtn, b.recvNetUI, b.pvpSummonLimitTime, b.heroWarLvText, b.reTryBtn,
			b.nextStageBtn, b.topCardInfoUnit, b.topCardInfoUnitSkill, b.topCardInfoMagic);

		// each mode's data (the talks, decks and first-turn cards of the tutorial and story scenes)
		ScenarioCinemaInfo intro = Add<ScenarioCinemaInfo>(b.scenarioInfo, "TipUIStageEnd");
		ScenarioCinemaInfo outro = Add<ScenarioCinemaInfo>(b.outroScenarioInfo, "TipUIStageEnd");
		ScenarioCinemaInfo finale = Add<ScenarioCinemaInfo>(b.HeroAllAttackScenarioCinema, "TipUIStageEnd");
		// The hero war's enemy hero is always DEVIL; the player's side is left as Add made it.
		if (b.heroWarMode)
			b.enemyFTurnSummonCard[b.heroPosNum] = Card(DEVIL);
		if (b.scenarioPlay)
		{
			// Talk numbers are grouped by thousands. Story chapter 2 gives 52000, so its intro
			// talks are 52101..52104 and its outro talks 52201 and 52202.
			int talk = tutorial ? 40000 + level * 1000 : 50000 + (level - (int)eIngameScene.STORY_BASE) * 1000;
			intro.talkNumList.AddRange(new[] { talk + 101, talk + 102, talk + 103, talk + 104 });
			outro.talkNumList.AddRange(new[] { talk + 201, talk + 202 });
			// In every tutorial and story scene the player's hero is ODIN.
			b.userFTurnSummonCard[b.heroPosNum] = Card(ODIN);
			if (tutorial)
				TutorialData(b, level, intro, finale);
			else
			{
				int[] heroes = { MACHINA, ANGEL, DEVIL, ODIN, TIAMAT };
				// Chapter n takes heroes[n-1]. Scenes.Build sends only chapters 1..5 here, so the
				// index stays within 0..4.
				b.enemyFTurnSummonCard[b.heroPosNum] = Card(heroes[level - (int)eIngameScene.STORY_BASE - 1]);
				// The enemy deck is limited to the enemy hero's race plus NORMAL; the player's
				// deck takes every unit costing 1 to 6.
				eCardRace race = b.enemyFTurnSummonCard[b.heroPosNum].GetComponent<CardInfo>().cardRace;
				b.userCardInfoList = Deck(Define.MAX_DECK_CARD_COUNT, c => c.cardType == eCardType.UNIT && c.Cost >= 1 && c.Cost <= 6);
				b.enemyCardInfoList = Deck(Define.MAX_DECK_CARD_COUNT, c => c.cardType == eCardType.UNIT && c.Cost >= 1 && c.Cost <= 6
					&& (c.cardRace == race || c.cardRace == eCardRace.NORMAL));
			}
			// This must run after both heroes are set, including the one TutorialData places. If
			// Card found no card, the hero entry is null and GetComponent throws.
			foreach (ScenarioCinemaInfo cinema in new[] { intro, outro, finale })
			{
				cinema.userTalkChr = b.userFTurnSummonCard[b.heroPosNum].GetComponent<CardInfo>().TalkChrImage;
				cinema.enemyTalkChr = b.enemyFTurnSummonCard[b.heroPosNum].GetComponent<CardInfo>().TalkChrImage;
			}
		}
		root.Show();
	}

	// Tutorial scene 5..8: small decks of plain units, a weak enemy in 6 and 7 (their ending needs a hero down),
	// scene 5's scripted last summons, scene 8's all-out attack and its finale talks.
	static void TutorialData(BattleLogic b, int level, ScenarioCinemaInfo intro, ScenarioCinemaInfo finale)
	{
		// step is 0..3 and indexes the four parallel arrays below.
		int step = level - (int)eIngameScene.TUTORIAL_1;
		int[] enemyHeroes = { MACHINA, DEVIL, TIAMAT, DEVIL };
		// An Hp of 0 means the shared hero card is used as it is. Otherwise a copy gets that Hp,
		// so step 1 fights a DEVIL copy with Hp 8 while the card in the God's list keeps its own
		// value.
		int[] enemyHeroHp = { 0, 8, 12, 0 };
		int[] maxCost = { 1, 2, 3, 2 };
		eTextBoxMsg[] tips = { eTextBoxMsg.CARD_SUMMON_TIP, eTextBoxMsg.BTN_ATTACK_TIP, eTextBoxMsg.MANA_BASE_TIP, eTextBoxMsg.UNIT_POS_BUFF_TIP };

		GameObject enemyHero = Card(enemyHeroes[step]);
		if (enemyHeroHp[step] > 0)
		{
			// The copy is parented under BattleLogic and kept inactive, as the card it copies is
			// not live in the scene either.
			enemyHero = UnityEngine.Object.Instantiate(enemyHero);
			enemyHero.transform.parent = b.transform;
			enemyHero.SetActive(false);
			enemyHero.GetComponent<CardInfo>().Hp = enemyHeroHp[step];
		}
		b.enemyFTurnSummonCard[b.heroPosNum] = enemyHero;
		// Ten plain units costing from 1 up to maxCost[step]; step 2, for example, allows costs 1
		// to 3.
		b.userCardInfoList = Deck(10, c => Plain(c) && c.Cost >= 1 && c.Cost <= maxCost[step]);
		// Only the first and last tutorials get an enemy deck; in the other two the list stays as
		// Add left it.
		if (level == (int)eIngameScene.TUTORIAL_1 || level == (int)eIngameScene.TUTORIAL_4)
			b.enemyCardInfoList = Deck(6, c => Plain(c) && c.Cost >= 1 && c.Cost <= maxCost[step]);
		// The help picture is a bare Sprite named after the step's tip message.
		intro.helpBGList.Add(new Sprite { name = tips[step].ToString() });

		// These two lists are filled in every step, not only in the scenes that use them.
		b.tuto1FinSummonMonList = Deck(9, c => Plain(c) && c.Cost >= 5);
		b.HeroAllAttackSummonCard = Deck(Define.MAX_BATTLEGROUND_POSITION, c => Plain(c) && c.Cost >= 7);
		// The hero's own place gets no unit in the all-out attack.
		b.HeroAllAttackSummonCard[b.heroPosNum] = null;
		finale.talkNumList.AddRange(new[] { 41010, 41020, 41030, 41040 });
	}

	// A unit without skill.
	static bool Plain(CardInfo c)
	{
		return c.cardType == eCardType.UNIT && c.unitSkill == eUnitSkill.NONE;
	}

	// count cards of the data file that pick takes (heroes never), in its order, again from the first when short.
	static List<GameObject> Deck(int count, Predicate<CardInfo> pick)
	{
		// Cards keep the data file's order and hero cards are always left out. If none matches,
		// cards.Count is 0 and the modulo below throws DivideByZeroException for any count above
		// zero.
		List<GameObject> cards = AllCards().allCardList.FindAll(c => !AllCards().allHeroCardList.Contains(c) && pick(c.GetComponent<CardInfo>()));
		List<GameObject> deck = new List<GameObject>();
		for (int i = 0; i < count; i++)
			deck.Add(cards[i % cards.Count]);
		return deck;
	}

	static GameObject Card(int cardIdx)
	{
		// Gives the first card with that CardIdx, or null when there is none.
		return AllCards().allCardList.Find(c => c.GetComponent<CardInfo>().CardIdx == cardIdx);
	}

	static ALLCardInfo AllCards()
	{
		// The tagged God object built at start holds the card lists Card and Deck read.
		return GameObject.FindGameObjectWithTag("God").GetComponent<ALLCardInfo>();
	}

	// A place on the board (position or casting slot): BattlePosInfo with its markers hidden until asked for.
	static GameObject BattlePos(GameObject root, string name, bool enemy, float x, float y, int vRow, int hRow)
	{
		GameObject pos = New(name, root, "UnitPos");
		pos.transform.localPosition = new Vector3(x, y, 0);
		// cardSummonInfo is left null. The place's markers are hidden, and the place itself is
		// shown at once, unlike the scene root.
		BattlePosInfo info = Add<BattlePosInfo>(pos, "cardSummonInfo");
		info.bEnemyPos = enemy;
		info.vRow = vRow;
		info.hRow = hRow;
		Hide(info.effPosInfo, info.effMPosInfo, info.effGoodPos, info.effCardTagInfo, info.effReady);
		return pos.Show();
	}

	// A hand slot: HandCard and its sprite; the enemy's (User false) shows nothing, the player's has the card's texts
	// and the collider the drag uses.
	static GameObject HandSlot(GameObject root, string name, bool user)
	{
		GameObject slot = New(name, root);
		slot.AddComponent<SpriteRenderer>();
		// The enemy's HandCard is added without Fill, so its fields keep their defaults.
		if (!user)
		{
			slot.AddComponent<HandCard>().User = false;
			return slot.Show();
		}
		slot.AddComponent<BoxCollider2D>();
		// The Card field is left null, and summonFinEff is set to the one shared effect prefab
		// rather than a new child.
		HandCard hand = Add<HandCard>(slot, "Card", "summonFinEff");
		hand.summonFinEff = summonFinEff;
		hand.ActingEff.AddComponent<Text>();
		Hide(hand.ActingEff, hand.disActingBG, hand.cardLock.gameObject, hand.disActingText.gameObject);
		// With five slots per side this prefixing tells their printed texts apart.
		PrefixChildNames(hand);
		return slot.Show();
	}

	// The unit (and hero) and magic card prefabs the battle summons, the bullet of ranged units and the effect of a
	// hand card played.
	static void BattlePrefabs()
	{
		summonFinEff = Effect("summonFinEff");
		// Only UnitAnimation refers to the bullet; the bullet is never stored in a static.
		GameObject bullet = Prefab("Bullet");
		bullet.AddComponent<Rigidbody2D>();
		bullet.AddComponent<Bullet>();

		battleUnit = Prefab("BattleUnit");
		battleUnit.AddComponent<Rigidbody2D>();
		battleUnit.AddComponent<BoxCollider2D>();
		battleUnit.AddComponent<CardMove>();
		GameObject ani = New("Ani", battleUnit).Show();
		ani.AddComponent<SpriteRenderer>();
		ani.AddComponent<UnitAnimation>().bullet = bullet;
		// The named fields stay null; every other public field gets a child under the unit prefab,
		// such as talkBG and damagedAni, which get their extra parts just below.
		UnitAI unit = Add<UnitAI>(battleUnit, "attackCutScene", "eAttackCutScene", "DamageEff", "unitUiCanva", "attPos", "defPos", "UnitAni");
		unit.talkBG.AddComponent<AutoObjActive>();
		unit.waitingEff.AddComponent<ParticleSystem>();
		// A shown child with a Text, under damagedAni, which itself starts hidden.
		New("damageText", unit.damagedAni).Show().AddComponent<Text>();
		Under(unit.talkBG, unit.TalkText);
		Hide(unit.talkBG, unit.waitingEff, unit.damagedAni);

		battleMagic = Prefab("BattleMagic");
		battleMagic.AddComponent<Rigidbody2D>();
		battleMagic.AddComponent<CardMove>();
		New("Ani", battleMagic).Show().AddComponent<SpriteRenderer>();
		GameObject magicAni = New("MagicAni", battleMagic).Show();
		magicAni.AddComponent<Animator>();
		magicAni.AddComponent<MagicAnimation>();
		GameObject canvas = New("Canvas", battleMagic).Show();
		canvas.AddComponent<Canvas>();
		MagicAI magic = Add<MagicAI>(battleMagic, "attackCutScene", "eAttackCutScene", "targetPos", "castingObj");
		// The three magic card texts go under the Canvas child, so they are drawn with it.
		Under(canvas, magic.nameText, magic.skillDescText, magic.costText);
	}

	// Scene 9: the arena. Five rival buttons (shown when the rivals come), the season reward popup, and the rival
	// and deck of the arena tutorial.
	static void BuildArena()
	{
		GameObject root = New("ArenaLogic");
		// tutoHero is kept out of Fill only so that it is set to the real MACHINA card on the next
		// line.
		ArenaLogic arena = Add<ArenaLogic>(root, "tutoHero");
		arena.tutoHero = Card(MACHINA);
		arena.tutoDeck = Deck(Define.MAX_DECK_CARD_COUNT, c => Plain(c) && c.Cost >= 1 && c.Cost <= 3);
		for (int i = 0; i < Define.MAX_ARENA_USER_SEARCH_COUNT; i++)
		{
			// Buttons are made with New and never shown, so they stay inactive until ArenaLogic
			// activates them; their name and rank texts are shown children.
			GameObject btn = New("enemyBtn" + i, root);
			btn.AddComponent<Image>();
			arena.enemyBtnList.Add(btn);
			arena.enemyNameTextList.Add(New("enemyNameText" + i, btn).Show().AddComponent<Text>());
			arena.enemyRankTextList.Add(New("enemyRankText" + i, btn).Show().AddComponent<Text>());
		}
		arena.errNotice.gameObject.AddComponent<AutoObjActive>();
		Under(arena.seasonRewardPop, arena.arenaSeasonTitleText, arena.arenaSeasonRankTitleText, arena.arenaSeasonPointTitleText,
			arena.arenaSeasonRankReward1Text, arena.arenaSeasonRankReward2Text, arena.arenaSeasonRankReward3Text,
			arena.arenaSeasonPointReward1Text, arena.arenaSeasonPointReward2Text, arena.arenaSeasonPointReward3Text);
		Hide(arena.seasonRewardPop, arena.pvpWaitingAni);
		Hide(arena.errNotice, arena.arenaDailyPlayGetCntText1, arena.arenaDailyPlayGetCntText5, arena.arenaDailyPlayGetCntText10);
		root.Show();
	}
}
