/*
 * Plays the card-pack and hero shop scenes through a GameFixture. Each test logs in with a chosen
 * set of cleared tutorial steps and switches to a shop scene with a "level" gesture. It then
 * presses buttons by gesture name and checks UI texts, active objects and the UserData on the
 * object tagged "God". Server replies are steered through game.Server, either by queuing the cards
 * the next pack yields or by setting money. Replies are awaited with StepUntil, while one
 * Engine.Step of 1/35 s is enough for a scene load.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The card-pack shop (scene 1) and the hero shop (scene 3), played from the main title against the server stand-in.
public class ShopTests
{
	/// <summary>
	/// The pack step itself is left uncleared, so the shop still counts as the tutorial: the first
	/// pack is free, and GetTutoCardPackClear starts at 0.
	/// </summary>
	static readonly string[] BeforeCardPack = { "TutoClear", "TutoNickClear" };
	/// <summary>
	/// Every step up to the arena is cleared, which leaves the hero-select step open, so
	/// GetTutoHeroSelectClear starts at 0.
	/// </summary>
	static readonly string[] BeforeHeroShop = { "TutoClear", "TutoNickClear", "TutoCardPackClear", "TutoCardEditClear", "TutoArenaClear" };

	/// <summary>
	/// Looked up again on each access, so after a scene change they read whichever God object then
	/// exists.
	/// </summary>
	static UserData User { get { return GameObject.FindGameObjectWithTag("God").GetComponent<UserData>(); } }
	static ALLCardInfo Cards { get { return GameObject.FindGameObjectWithTag("God").GetComponent<ALLCardInfo>(); } }

	/// <summary>
	/// Steps one frame so the requested scene has loaded; the assert stops a failed switch here
	/// rather than in later text checks.
	/// </summary>
	static GameFixture Open(string[] tutorialSteps, int level)
	{
		GameFixture game = new GameFixture(tutorialSteps);
		game.Login((int)eIngameScene.MAIN_HOME);
		game.Gesture("level " + level);
		Engine.Step(1f / 35);
		Assert.Equal(level, Application.loadedLevel);
		return game;
	}

	static bool Shown(string name)
	{
		GameObject obj = GameObject.Find(name);
		// A missing object and an inactive one both count as not shown, so closed popups read
		// false either way.
		return obj != null && obj.activeInHierarchy;
	}

	static int[] ShownCards()
	{
		// Card indices of every active DeckMoveCardLogic in AllGameObjects order; tests compare
		// this order with the expected pack order.
		return Engine.AllGameObjects().Where(o => o.activeInHierarchy && o.GetComponent<DeckMoveCardLogic>() != null)
			.Select(o => o.GetComponent<DeckMoveCardLogic>().Card.CardIdx).ToArray();
	}

	static int Unowned(eCardGrade grade)
	{
		// First throws when the user already owns every card of the grade, so the starting
		// collection must leave one unowned.
		return Cards.allUnitMagicCardList.Select(c => c.GetComponent<CardInfo>())
			.First(c => c.cardGrade == grade && !User.cardList.Any(o => o.GetComponent<CardInfo>().CardIdx == c.CardIdx)).CardIdx;
	}

	[Fact]
	public void FirstPackIsTheTutorialsFreePackWithNewRareAndOverTheLimitMarks()
	{
		using GameFixture game = Open(BeforeCardPack, (int)eIngameScene.CARDPACK_SHOP);
		Assert.Equal("Free", GameFixture.TextOf("Pack1 priceText"));
		int superRare = Unowned(eCardGrade.SRARE), normal = Unowned(eCardGrade.NORMAL);
		// A NORMAL card whose copies in cardList reach MAX_USER_HAS_SAME_CARD, so drawing one more
		// goes over the limit.
		int full = User.cardList.Select(c => c.GetComponent<CardInfo>())
			.First(c => c.cardGrade == eCardGrade.NORMAL && User.cardList.Count(o => o.GetComponent<CardInfo>() == c) == Define.MAX_USER_HAS_SAME_CARD).CardIdx;
		// Queued draws; the shown pack also puts the tutorial card first, giving five cards:
		// tutorial, superRare, full, tutorial, normal.
		foreach (int card in new[] { superRare, full, Define.TUTORIAL_FIRST_BOOSTER_PACK_CARDINDEX, normal })
			game.Server.NextPackCards.Enqueue(card);
		int gp = User.GetGP(), cp = User.GetCP();

		game.Gesture("CardPackShopPackInfo.PackBuyBtn");
		Assert.True(game.StepUntil(() => Shown("getCardPop")));
		int tutorialCard = Define.TUTORIAL_FIRST_BOOSTER_PACK_CARDINDEX;
		Assert.Equal(new[] { tutorialCard, superRare, full, tutorialCard, normal }, ShownCards());
		// New appears only on first sight of a card, so the second tutorial copy and the
		// over-limit card lack it.
		Assert.Equal(new[] { "New", "New", null, null, "New" }, Enumerable.Range(1, 5).Select(i => GameFixture.TextOf("Card" + i + " New")));
		Assert.Equal(new[] { "Rare", "SuperRare", null, "Rare", null }, Enumerable.Range(1, 5).Select(i => GameFixture.TextOf("Card" + i + " Rare")));
		// Only the third card, the over-limit one, shows a payout, and it gets the Over mark
		// checked next.
		Assert.Equal(new[] { null, null, "250", null, null }, Enumerable.Range(1, 5).Select(i => GameFixture.TextOf("Card" + i + " OverPrice")));
		Assert.True(Shown("Card3 Over"));
		// The 250 arrives as GP through the server reply, so it is awaited, and CP stays
		// unchanged.
		Assert.True(game.StepUntil(() => User.GetGP() == gp + 250));
		Assert.Equal(cp, User.GetCP());

		game.Gesture("CardPackLogic.GetCardBtn");
		Engine.Step(1f / 35);
		Assert.Equal((int)eIngameScene.MAIN_HOME, Application.loadedLevel);
		Assert.Equal(1, User.GetTutoCardPackClear());
		Assert.Empty(ShownCards());
	}

	[Fact]
	public void DailyFreeCardThenPaidPackThenNotEnoughCP()
	{
		using GameFixture game = Open(BeforeCardPack, (int)eIngameScene.CARDPACK_SHOP);
		game.Gesture("CardPackShopPackInfo.PackBuyBtn");
		Assert.True(game.StepUntil(() => Shown("getCardPop")));
		game.Gesture("CardPackLogic.GetCardBtn");
		// The tutorial pack returned the user to MAIN_HOME, so this reopens the card-pack shop.
		game.Gesture("level 1");
		Engine.Step(1f / 35);

		Assert.Equal("Daily Free", GameFixture.TextOf("Pack1 priceText"));
		game.Gesture("CardPackShopPackInfo.PackBuyBtn");
		Assert.True(game.StepUntil(() => Shown("getCardPop")));
		Assert.Single(ShownCards());
		Assert.Equal(0f, GameObject.Find("CardRender(Clone)").transform.position.x);   // the middle place
		// After the daily card the user holds 300 CP, exactly the paid pack price checked below.
		Assert.Equal("300", GameFixture.TextOf("cpText"));
		game.Gesture("CardPackLogic.GetCardBtn");
		Engine.Step(1f / 35);
		Assert.False(Shown("getCardPop"));
		Assert.Empty(ShownCards());

		Assert.Equal("300", GameFixture.TextOf("Pack1 priceText"));
		game.Gesture("CardPackShopPackInfo.PackBuyBtn");
		Assert.True(game.StepUntil(() => Shown("getCardPop")));
		Assert.Equal(Define.MAX_CARD_COUNT_PER_BOOSTER_PACK, ShownCards().Length);
		// Buying the full pack spends all 300 CP, leaving 0.
		Assert.True(game.StepUntil(() => GameFixture.TextOf("cpText") == "0"));
		game.Gesture("CardPackLogic.GetCardBtn");

		// With 0 CP the refusal happens on the client: an error text, no server wait, and the
		// notice is gone after about three seconds.
		game.Gesture("CardPackShopPackInfo.PackBuyBtn");
		Assert.Equal("Not enough CP.", GameFixture.TextOf("errNotice"));
		Assert.False(Shown("waitingServer"));
		Engine.Run(3.1f);
		Assert.Null(GameFixture.TextOf("errNotice"));
		Assert.Empty(ShownCards());

		User.SetFreePack(false);	// the daily pack taken elsewhere: the server refuses, the shop goes on
		game.Gesture("CardPackShopPackInfo.PackBuyBtn");
		Assert.True(game.StepUntil(() => !Shown("waitingServer")));
		game.Gesture("CardPackShopPackInfo.PackDetailBtn");
		Assert.True(Shown("packDetailPop"));
	}

	[Fact]
	public void PackDetailsOpenAndCloseAndLeavingClearsTheTutorialStep()
	{
		using GameFixture game = Open(BeforeCardPack, (int)eIngameScene.CARDPACK_SHOP);
		Assert.Equal("Card Pack Buy", GameFixture.TextOf("titleText"));
		game.Gesture("CardPackShopPackInfo.PackDetailBtn");
		Assert.StartsWith("5 cards a pack", GameFixture.TextOf("PackDetail"));
		game.Gesture("CardPackLogic.PackDetailBackBtn");
		Assert.False(Shown("packDetailPop"));

		Assert.Equal(0, User.GetTutoCardPackClear());
		// BtnExit alone clears the pack step, both in UserData and in PlayerPrefs.
		game.Gesture("CardPackLogic.BtnExit");
		Assert.Equal((int)eIngameScene.MAIN_HOME, Application.loadedLevel);
		Assert.Equal(1, User.GetTutoCardPackClear());
		Assert.Equal(1, PlayerPrefs.GetInt("TutoCardPackClear"));
	}

	[Fact]
	public void HeroesWithPricesAndDetailsThenLeavingClearsTheTutorialStep()
	{
		using GameFixture game = Open(BeforeHeroShop, (int)eIngameScene.HERO_SHOP);
		// Single also checks that the user starts with exactly one hero.
		int owned = User.heroList.Single().GetComponent<CardInfo>().CardIdx;
		foreach (GameObject hero in Cards.allHeroCardList)
		{
			int idx = hero.GetComponent<CardInfo>().CardIdx;
			// While hero select is uncleared every hero is Free in both currencies; only the owned
			// one reads Owned and has its buy button disabled.
			Assert.Equal(idx == owned ? "Owned" : null, GameFixture.TextOf("Hero" + idx + " heroGetText"));
			Assert.Equal("Free", GameFixture.TextOf("Hero" + idx + " priceText"));
			Assert.Equal("Free", GameFixture.TextOf("Hero" + idx + " cashPriceText"));
			Assert.Equal(idx != owned, GameObject.Find("Hero" + idx + " heroBuyBtn").GetComponent<Button>().interactable);
		}

		// The gesture argument is the hero's card index; the detail popup fills in name, text and
		// stats and spawns an animation object.
		game.Gesture("HeroShopLogic.HeroDetailBtn 50903001");
		Assert.Equal("Drachel", GameFixture.TextOf("heroName"));
		Assert.Equal("Devil lord whose hunger for battle is never sated.", GameFixture.TextOf("heroDesc"));
		Assert.Equal(new[] { "Devil", "4", "1", "30" }, new[] { "godText", "APText", "DPText", "HPText" }.Select(GameFixture.TextOf));
		Assert.True(Shown("heroDetailPop2"));
		Assert.True(Shown("HeroAni50903001(Clone)"));
		game.Gesture("HeroShopLogic.HeroDetailBackBtn");
		Assert.False(Shown("heroDetailPop"));
		// Closing the popup destroys the spawned animation object rather than hiding it.
		Assert.Null(GameObject.Find("HeroAni50903001(Clone)"));

		Assert.Equal(0, User.GetTutoHeroSelectClear());
		game.Gesture("HeroShopLogic.BtnExit");
		Assert.Equal((int)eIngameScene.MAIN_HOME, Application.loadedLevel);
		Assert.Equal(1, PlayerPrefs.GetInt("TutoHeroSelectClear"));
	}

	[Fact]
	public void FirstHeroIsFreeThenBuyingWithGPOrCPAndNotEnoughMoney()
	{
		using GameFixture game = Open(BeforeHeroShop, (int)eIngameScene.HERO_SHOP);
		// The trailing flag picks the currency: false buys with GP, true with CP, as the error
		// texts further down show.
		game.Gesture("HeroShopLogic.HeroBuyBtn " + User.heroList.Single().GetComponent<CardInfo>().CardIdx + " false");
		Assert.True(game.StepUntil(() => !Shown("waitingServer")));		// already owned: refused, the shop goes on
		game.Gesture("HeroShopLogic.HeroBuyBtn 50902001 false");
		Assert.True(game.StepUntil(() => Application.loadedLevel == (int)eIngameScene.MAIN_HOME));   // the tutorial's hero: back to the main title
		Assert.Equal(1, User.GetTutoHeroSelectClear());
		// The tutorial hero cost nothing, so the starting 2000 GP and 300 CP are untouched.
		Assert.Equal(2000, User.GetGP());
		Assert.Equal(300, User.GetCP());

		game.Gesture("level 3");
		Engine.Run(0.1f);
		Assert.Equal("Owned", GameFixture.TextOf("Hero50902001 heroGetText"));
		// Outside the tutorial a hero costs 60000 GP or 900 CP; both exceed the balance and are
		// refused without a server wait.
		Assert.Equal("60000", GameFixture.TextOf("Hero50903001 priceText"));
		Assert.Equal("900", GameFixture.TextOf("Hero50903001 cashPriceText"));
		game.Gesture("HeroShopLogic.HeroBuyBtn 50903001 false");
		Assert.Equal("Not enough GP.", GameFixture.TextOf("errNotice"));
		game.Gesture("HeroShopLogic.HeroBuyBtn 50903001 true");
		Assert.Equal("Not enough CP.", GameFixture.TextOf("errNotice"));
		Assert.False(Shown("waitingServer"));

		// Sets GP and CP to exactly one hero's price each, then waits until the client shows the
		// new balance.
		game.Server.SetMoney(User.userIdx, Define.HERO_CARD_GP_BUY_PRICE, Define.HERO_CARD_CP_BUY_PRICE, 0);
		Assert.True(game.StepUntil(() => User.GetCP() == Define.HERO_CARD_CP_BUY_PRICE && User.GetGP() == Define.HERO_CARD_GP_BUY_PRICE));
		game.Gesture("HeroShopLogic.HeroBuyBtn 50903001 false");
		Assert.True(game.StepUntil(() => GameFixture.TextOf("Hero50903001 heroGetText") == "Owned"));
		// The GP purchase empties GP but leaves CP for the next one.
		Assert.Equal("0", GameFixture.TextOf("gpText"));
		game.Gesture("HeroShopLogic.HeroBuyBtn 50904001 true");
		Assert.True(game.StepUntil(() => GameFixture.TextOf("Hero50904001 heroGetText") == "Owned"));
		Assert.Equal("0", GameFixture.TextOf("cpText"));
		// Once owned, the hero's CP buy button is disabled as well.
		Assert.False(GameObject.Find("Hero50904001 heroCashBuyBtn").GetComponent<Button>().interactable);
		Assert.Equal(4, User.heroList.Count);   // the starter hero and three bought
	}
}
