/*
 * Runs the deck editor as a player does: log in, open it from the main title, send named gestures
 * for its buttons, and read back its texts, the UserData lists and, after RestartAndLogin, what
 * the server kept. Row turns a card index into the row number those gestures take, and Unowned
 * picks a card the account lacks. Gestures that ask the server something are followed by Wait,
 * which steps until bWaitingServer clears; refusals made in the editor are checked by asserting it
 * stayed false. Money is set on the server with game.Server.SetMoney and awaited in UserData
 * before any purchase.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The deck editor (scene 4), reached from the main title's `level 4` against the server stand-in.
// A new account owns the starter cards (ten kinds, three of each), all of them in both of its decks.
public class DeckEditTests
{
	/// <summary>
	/// The tutorial flags up to the card pack, so the deck edit tutorial is still due.
	/// </summary>
	static readonly string[] BeforeDeckEdit = { "TutoClear", "TutoNickClear", "TutoCardPackClear" };

	static UserData User => GameObject.FindGameObjectWithTag("God").GetComponent<UserData>();
	static ALLCardInfo Cards => GameObject.FindGameObjectWithTag("God").GetComponent<ALLCardInfo>();
	static EditDeckLogic Editor => GameObject.FindGameObjectWithTag("DeckEditController").GetComponent<EditDeckLogic>();

	/// <summary>
	/// Null means every tutorial is cleared.
	/// </summary>
	static GameFixture Open(string[] tutorialSteps = null)
	{
		GameFixture game = new GameFixture(tutorialSteps ?? GameFixture.AllTutorials);
		game.Login((int)eIngameScene.MAIN_HOME);
		game.Gesture("level 4");
		// One frame of 1/35 s is expected to load the editor; the next line fails otherwise.
		Engine.Step(1f / 35);
		Assert.Equal((int)eIngameScene.DECK_EDIT, Application.loadedLevel);
		return game;
	}

	// The owned-card row of a card: every unit and magic card, by cost then index.
	static int Row(int cardIdx)
	{
		// For cards (cost 1, index 7), (cost 0, index 9) and (cost 1, index 3) the order is 9, 3,
		// 7, so Row(3) is 1; a card not in the list gives −1.
		return Cards.allUnitMagicCardList.Select(c => c.GetComponent<CardInfo>()).OrderBy(c => c.Cost).ThenBy(c => c.CardIdx)
			.ToList().FindIndex(c => c.CardIdx == cardIdx);
	}

	static CardInfo Unowned(eCardGrade grade, int cost = -1)
	{
		// A cost of −1 accepts any cost; First throws when no such card exists, failing the test.
		return Cards.allUnitMagicCardList.Select(c => c.GetComponent<CardInfo>())
			.First(c => c.cardGrade == grade && (cost < 0 || c.Cost == cost) && !User.cardList.Any(o => o.GetComponent<CardInfo>().CardIdx == c.CardIdx));
	}

	static int[] DeckCards(int deck)
	{
		// Sorted by index so two decks compare equal whatever their slot order.
		return User.decklist[deck].deckList.Select(c => c.GetComponent<CardInfo>().CardIdx).OrderBy(c => c).ToArray();
	}

	static void Wait(GameFixture game)
	{
		Assert.True(game.StepUntil(() => !Editor.bWaitingServer), "no answer from the server");
	}

	static void Create(GameFixture game, int cardIdx)
	{
		// Opens the make popup on the card's row, confirms, then waits for the server's answer.
		game.Gesture("EditDeckLogic.BtnCreateCardPop " + Row(cardIdx));
		game.Gesture("EditDeckLogic.BtnCreateCard");
		Wait(game);
	}

	// Takes every copy of a card out of the deck: its slot is the first with that card.
	static void TakeOut(GameFixture game, int cardIdx)
	{
		while (true)
		{
			// The search restarts after each removal because slots can shift as a card leaves; the
			// loop ends once no slot holds the card.
			GameObject slot = Enumerable.Range(0, Define.MAX_DECK_CARD_COUNT).Select(i => GameObject.Find("deckCard" + i))
				.FirstOrDefault(o => o.GetComponent<DeckMoveCardLogic>().Card != null && o.GetComponent<DeckMoveCardLogic>().Card.CardIdx == cardIdx);
			if (slot == null)
				return;
			game.Gesture("EditDeckLogic.RemoveCardDeck " + slot.name);
		}
	}

	static void RestartAndLogin(GameFixture game)
	{
		// UserData is reloaded from the server, so what survives is what the server stored.
		game.Restart();
		game.Login((int)eIngameScene.MAIN_HOME);
	}

	[Fact]
	public void TheChosenDeckBecomesThePlayingDeckOnTheServer()
	{
		using GameFixture game = Open();
		// The editor opens on deck 1 with that deck's own button disabled.
		Assert.Equal("Deck 1 30/30", GameFixture.TextOf("deckCntText"));
		Assert.False(Editor.deck1Btn.interactable);

		game.Gesture("EditDeckLogic.BtnDeckSelect 1");
		Assert.Equal(1, User.GetSelectingPlayDeckNum());
		Assert.Equal("Deck 2 30/30", GameFixture.TextOf("deckCntText"));
		Assert.True(Editor.deck1Btn.interactable && !Editor.deck2Btn.interactable);

		long deck2 = User.decklist[1].deckIdx;
		// Thread.Sleep waits in real time, not game time; the selection is then expected to have
		// reached the server before the restart.
		System.Threading.Thread.Sleep(300);
		RestartAndLogin(game);
		Assert.Equal(1, User.GetSelectingPlayDeckNum());
		Assert.Equal(deck2, User.selectingPlayDeckIdx);
	}

	[Fact]
	public void OwnedCardsGoInAndOutWithinTheLimits()
	{
		using GameFixture game = Open();
		CardInfo first = User.decklist[0].deckList.Select(c => c.GetComponent<CardInfo>()).OrderBy(c => c.Cost).ThenBy(c => c.CardIdx).First();
		string name = GameObject.FindGameObjectWithTag("God").GetComponent<LocalDesc>().GetName(first.CardIdx);
		Assert.Same(first, GameObject.Find("deckCard0").GetComponent<DeckMoveCardLogic>().Card);
		Assert.Equal(name, GameFixture.TextOf("NameText"));
		Assert.Equal("x3", GameFixture.TextOf("deckCardCnt0"));
		// Each owned-card row shows cost, name and copies in the deck out of copies owned.
		Assert.Equal(first.Cost + " " + name + " 3/3", GameFixture.TextOf("takenCard" + Row(first.CardIdx)));

		// full deck: no 31st card
		game.Gesture("EditDeckLogic.BtnCardIn " + Row(first.CardIdx));
		Assert.Equal("A deck cannot hold more than 30 cards.", GameFixture.TextOf("errNotice"));

		game.Gesture("EditDeckLogic.RemoveCardDeck deckCard0");
		Assert.Equal("Deck 1 29/30", GameFixture.TextOf("deckCntText"));
		Assert.Equal("x2", GameFixture.TextOf("deckCardCnt0"));
		Assert.Equal(first.Cost + " " + name + " 2/3", GameFixture.TextOf("takenCard" + Row(first.CardIdx)));

		// not owned, and not more copies than owned (three at most)
		Engine.Step(3.5f);
		// The 3.5 s step has cleared the full-deck notice; this card is refused because it is not
		// owned.
		game.Gesture("EditDeckLogic.BtnCardIn " + Row(Unowned(eCardGrade.NORMAL).CardIdx));
		Assert.Equal("You cannot put more of this card into the deck.", GameFixture.TextOf("errNotice"));
		// The deck's last card is already in the deck as often as it is owned, so one more is
		// refused.
		int full = User.decklist[0].deckList.Select(c => c.GetComponent<CardInfo>().CardIdx).Last();
		Engine.Step(3.5f);
		Assert.Null(GameFixture.TextOf("errNotice"));
		game.Gesture("EditDeckLogic.BtnCardIn " + Row(full));
		Assert.Equal("You cannot put more of this card into the deck.", GameFixture.TextOf("errNotice"));

		// Putting the removed copy back restores 30/30 and x3.
		game.Gesture("EditDeckLogic.BtnCardIn " + Row(first.CardIdx));
		Assert.Equal("Deck 1 30/30", GameFixture.TextOf("deckCntText"));
		Assert.Equal("x3", GameFixture.TextOf("deckCardCnt0"));
	}

	[Fact]
	public void TheDecksHeroIsChosenAmongTheOwnedHeroesAndSaved()
	{
		using GameFixture game = new GameFixture(GameFixture.AllTutorials);
		game.Login((int)eIngameScene.MAIN_HOME);
		// The first hero the account does not own, then bought in the hero shop (level 3).
		int second = Cards.allHeroCardList.Select(h => h.GetComponent<CardInfo>().CardIdx).First(h => User.GetHero(h) == null);
		game.Gesture("level 3");
		Engine.Step(1f / 35);
		game.Gesture("HeroShopLogic.HeroBuyBtn " + second + " false");
		Assert.True(game.StepUntil(() => User.GetHero(second) != null));
		game.Gesture("level 4");
		Engine.Step(1f / 35);

		game.Gesture("EditDeckLogic.BtnHeroSelectPop");
		string heroName = GameObject.FindGameObjectWithTag("God").GetComponent<LocalDesc>().GetName(second);
		// The bought hero shows as the second entry of the hero list, heroSelect1.
		Assert.Equal(heroName, GameFixture.TextOf("heroSelect1"));
		game.Gesture("EditDeckLogic.BtnHeroSelect 1");
		Assert.Equal(heroName, GameFixture.TextOf("heroNameText"));
		// Choosing a hero closes the popup.
		Assert.Null(GameFixture.TextOf("heroSelectTitleText"));

		game.Gesture("EditDeckLogic.BtnSave");
		Assert.Null(GameFixture.TextOf("errNotice"));
		Wait(game);
		RestartAndLogin(game);
		// After a restart, deck 1's hero is the bought one.
		Assert.Equal(second, User.decklist[0].hero.GetComponent<CardInfo>().CardIdx);
	}

	[Fact]
	public void ResetEmptiesTheDeckDefaultDeckFillsItAndSaveStoresIt()
	{
		using GameFixture game = Open();
		// 100000 GP, enough to make cards without a refusal.
		game.Server.SetMoney(User.userIdx, 100000, 0, 0);
		Assert.True(game.StepUntil(() => User.GetGP() == 100000));
		CardInfo made = Unowned(eCardGrade.NORMAL, 2);
		Create(game, made.CardIdx);

		game.Gesture("EditDeckLogic.BtnReset");
		Assert.Equal("Deck 1 0/30", GameFixture.TextOf("deckCntText"));
		// An empty slot 0 shows an empty count text.
		Assert.Equal("", GameFixture.TextOf("deckCardCnt0"));
		game.Gesture("EditDeckLogic.BtnSave");
		Assert.Equal("A deck needs 30 cards.", GameFixture.TextOf("errNotice"));
		// A short deck is refused in the editor, so nothing is sent.
		Assert.False(Editor.bWaitingServer);

		// the cheapest owned cards, three of each: the made card takes the place of the dearest starter card
		int[] expected = User.cardList.Select(c => c.GetComponent<CardInfo>()).OrderBy(c => c.Cost).ThenBy(c => c.CardIdx)
			.Take(Define.MAX_DECK_CARD_COUNT).Select(c => c.CardIdx).OrderBy(c => c).ToArray();
		Assert.Contains(made.CardIdx, expected);
		// Default deck fills the emptied deck with the cards computed above.
		game.Gesture("EditDeckLogic.BtnDefaultDeck");
		Assert.Equal("Deck 1 30/30", GameFixture.TextOf("deckCntText"));
		game.Gesture("EditDeckLogic.BtnSave");
		Wait(game);
		Assert.Equal(expected, DeckCards(0));

		RestartAndLogin(game);
		Assert.Equal(expected, DeckCards(0));
	}

	[Fact]
	public void SaveRefusesADeckWithoutA0ManaOrA1ManaCard()
	{
		using GameFixture game = Open();
		game.Server.SetMoney(User.userIdx, 100000, 0, 0);
		Assert.True(game.StepUntil(() => User.GetGP() == 100000));
		int[] before = DeckCards(0);
		for (int n = 0; n < 2; n++)
		{
			// Two kinds of cost-2 card, each made Define.MAX_USER_HAS_SAME_CARD times, so that
			// with every card of cost 0, or of cost 1, left out the owned cards still fill 30, as
			// the 30/30 check requires.
			int made = Unowned(eCardGrade.NORMAL, 2).CardIdx;
			for (int i = 0; i < Define.MAX_USER_HAS_SAME_CARD; i++)
				Create(game, made);
		}

		foreach (int cost in new[] { 0, 1 })
		{
			Assert.Contains(User.cardList, c => c.GetComponent<CardInfo>().Cost == cost);
			game.Gesture("EditDeckLogic.BtnReset");
			// Each other kind is pressed in the maximum number of times; presses beyond what is
			// owned or past 30 are refused and the loop goes on.
			foreach (int kind in User.cardList.Select(c => c.GetComponent<CardInfo>()).Where(c => c.Cost != cost).Select(c => c.CardIdx).Distinct().ToArray())
				for (int i = 0; i < Define.MAX_USER_HAS_SAME_CARD; i++)
					game.Gesture("EditDeckLogic.BtnCardIn " + Row(kind));
			Assert.Equal("Deck 1 30/30", GameFixture.TextOf("deckCntText"));
			// The refusals above leave a notice; waiting 3.5 s clears it so the one read next
			// comes from the save.
			Engine.Step(3.5f);
			game.Gesture("EditDeckLogic.BtnSave");
			Assert.Equal("Put at least one 0-mana card and one 1-mana card in the deck.", GameFixture.TextOf("errNotice"));
			Assert.False(Editor.bWaitingServer);
		}
		// Both saves were refused, so deck 1 in UserData is unchanged.
		Assert.Equal(before, DeckCards(0));
	}

	[Fact]
	public void CardsAreMadeForGPOrSGPAndSoldBack()
	{
		using GameFixture game = Open();
		// 3000 GP and 1200 SGP, the SGP being the fourth argument as the next wait shows.
		game.Server.SetMoney(User.userIdx, 3000, 0, 1200);
		Assert.True(game.StepUntil(() => User.GetGP() == 3000 && User.GetSGP() == 1200));
		// A frame refreshes gpText.
		Engine.Step(0.1f);
		Assert.Equal("3000", GameFixture.TextOf("gpText"));

		CardInfo normal = Unowned(eCardGrade.NORMAL);
		game.Gesture("EditDeckLogic.BtnCreateCardPop " + Row(normal.CardIdx));
		Assert.Equal("Price 2000 GP", GameFixture.TextOf("createCardPriceText"));
		Assert.Equal("Owned 0", GameFixture.TextOf("createCardCountText"));
		game.Gesture("EditDeckLogic.BtnCreateCard");
		Wait(game);
		// 3000 − 2000 = 1000 GP.
		Assert.Equal(1000, User.GetGP());
		Assert.Equal("Owned 1", GameFixture.TextOf("createCardCountText"));
		// The made card is owned but in no deck: 0 of 1.
		Assert.EndsWith(" 0/1", GameFixture.TextOf("takenCard" + Row(normal.CardIdx)));
		Engine.Step(0.1f);
		Assert.Equal("1000", GameFixture.TextOf("gpText"));

		// not enough GP: refused here, nothing sent
		game.Gesture("EditDeckLogic.BtnCreateCard");
		// 1000 GP is below the 2000 price, so the editor refuses before contacting the server.
		Assert.Equal("Not enough GP.", GameFixture.TextOf("errNotice"));
		Assert.False(Editor.bWaitingServer);

		CardInfo urare = Unowned(eCardGrade.URARE);
		game.Gesture("EditDeckLogic.BtnCreateCardPop " + Row(urare.CardIdx));
		Assert.Equal("Price 1000 SGP", GameFixture.TextOf("createCardPriceText"));
		game.Gesture("EditDeckLogic.BtnCreateCard");
		Wait(game);
		// 1200 − 1000 = 200 SGP, awaited because the balance can arrive after the reply.
		Assert.True(game.StepUntil(() => User.GetSGP() == 200));

		// the starter cards are free cards, all in the decks: no making, no selling
		int starter = DeckCards(0)[0];
		game.Gesture("EditDeckLogic.BtnCreateCardPop " + Row(starter));
		Assert.False(Editor.createCardBtn.interactable);
		game.Gesture("EditDeckLogic.BtnSellCardPop " + Row(starter));
		// The sell popup replaces the make popup, whose price text is gone.
		Assert.Null(GameFixture.TextOf("createCardPriceText"));
		Assert.False(Editor.sellCardBtn.interactable);

		game.Gesture("EditDeckLogic.BtnSellCardPop " + Row(normal.CardIdx));
		Assert.Equal("Price 250 GP", GameFixture.TextOf("sellCardPriceText"));
		// The number in brackets counts copies in no deck, the ones that can be sold.
		Assert.Equal("Owned 1 (1)", GameFixture.TextOf("sellCardCountText"));
		game.Gesture("EditDeckLogic.BtnSellCard");
		Wait(game);
		// 1000 + 250 = 1250 GP.
		Assert.Equal(1250, User.GetGP());
		Assert.Equal("Owned 0 (0)", GameFixture.TextOf("sellCardCountText"));
		Assert.False(Editor.sellCardBtn.interactable);

		game.Gesture("EditDeckLogic.BtnSellCardPop " + Row(urare.CardIdx));
		Assert.Equal("Price 250 SGP", GameFixture.TextOf("sellCardPriceText"));
		game.Gesture("EditDeckLogic.BtnSellCard");
		Wait(game);
		// 200 + 250 = 450 SGP.
		Assert.True(game.StepUntil(() => User.GetSGP() == 450));
		Assert.DoesNotContain(User.cardList, c => c.GetComponent<CardInfo>().CardIdx == urare.CardIdx);

		game.Gesture("EditDeckLogic.BtnPopClose");
		// Closing hides the sell popup.
		Assert.Null(GameFixture.TextOf("sellCardPriceText"));
	}

	[Fact]
	public void CardInTheDeckIsNotForSaleUntilTheDeckLetsItGo()
	{
		using GameFixture game = Open();
		game.Server.SetMoney(User.userIdx, 100000, 0, 0);
		Assert.True(game.StepUntil(() => User.GetGP() == 100000));
		int made = Unowned(eCardGrade.NORMAL).CardIdx;
		Create(game, made);
		// One copy of the first deck card comes out to make room for the made card.
		game.Gesture("EditDeckLogic.RemoveCardDeck deckCard0");
		game.Gesture("EditDeckLogic.BtnCardIn " + Row(made));

		game.Gesture("EditDeckLogic.BtnSellCardPop " + Row(made));
		// The only copy is in deck 1, so none is free to sell.
		Assert.Equal("Owned 1 (0)", GameFixture.TextOf("sellCardCountText"));
		Assert.False(Editor.sellCardBtn.interactable);

		TakeOut(game, made);
		game.Gesture("EditDeckLogic.BtnSellCardPop " + Row(made));
		Assert.Equal("Owned 1 (1)", GameFixture.TextOf("sellCardCountText"));
		Assert.True(Editor.sellCardBtn.interactable);
	}

	[Fact]
	public void TutorialTakesACardOutPutsOneInAndLeavingReturnsToTheMainTitle()
	{
		using GameFixture game = new GameFixture(BeforeDeckEdit);
		game.Login((int)eIngameScene.MAIN_HOME);
		// With the deck edit tutorial due, the title shows editDeckTutoUI.
		Assert.True(game.StepUntil(() => GameObject.Find("editDeckTutoUI") != null));
		game.Gesture("level 4");
		Engine.Step(1f / 35);

		Assert.Equal("Tap a card in the deck to take it out.", GameFixture.TextOf("tutoText"));
		game.Gesture("EditDeckLogic.RemoveCardDeck deckCard0");
		Assert.Equal("Tap a card to put it into the deck.", GameFixture.TextOf("tutoText"));
		Assert.Equal(0, User.GetTutoCardEditClear());
		// deckCard0 still holds the first card, two copies being left after one was taken out;
		// that card is put back.
		int card = GameObject.Find("deckCard0").GetComponent<DeckMoveCardLogic>().Card.CardIdx;
		game.Gesture("EditDeckLogic.BtnCardIn " + Row(card));
		Assert.Null(GameFixture.TextOf("tutoText"));
		// Putting a card in completes the tutorial and hides its text.
		Assert.Equal(1, User.GetTutoCardEditClear());

		game.Gesture("EditDeckLogic.BtnExit");
		Engine.Step(1f / 35);
		Assert.Equal((int)eIngameScene.MAIN_HOME, Application.loadedLevel);
		// Back on the title, the arena tutorial is next.
		Assert.True(game.StepUntil(() => GameObject.Find("arenaTutoUI") != null));
	}
}
