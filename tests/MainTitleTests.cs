/*
 * Covers the main home scene after login. It checks the tutorial chain, unlocked one PlayerPrefs
 * step per restart, and the money and collection readouts. It also covers the story menu, the
 * account password, ad rewards, refused crystal purchases, and the exit and disconnect dialogs.
 * Most tests clear every tutorial first, so the home scene opens without tutorial UI. The user
 * data and the MainTitleLogic are looked up by tag on every use, so they follow each scene reload.
 */
using UnityEngine;
using Xunit;

public class MainTitleTests
{
	static UserData User => GameObject.FindGameObjectWithTag("God").GetComponent<UserData>();
	static MainTitleLogic Main => GameObject.FindGameObjectWithTag("MainTitleController").GetComponent<MainTitleLogic>();
	static bool Shown(string name) => GameObject.Find(name) != null;

	[Fact]
	public void TutorialStepsComeInOrderStartingWithTheSuggestedNickname()
	{
		// Only the first step is cleared, so the nickname step comes next and the shop button
		// starts locked.
		using (var game = new GameFixture(new[] { "TutoClear" }))
		{
			game.Login((int)eIngameScene.MAIN_HOME);
			Assert.False(Main.shopBtn.interactable);
			// Waits up to 60 s, not the default 10, for the nickname UI.
			Assert.True(game.StepUntil(() => Shown("nickUI"), 60));
			string suggested = GameFixture.TextOf("nickPreText");
			Assert.False(string.IsNullOrEmpty(suggested));

			// Ending the input without typing anything accepts the suggested name. That name then
			// appears as the rendered nickname once the card pack step is up.
			game.Gesture("MainTitleLogic.EndNickInputField");
			Assert.True(game.StepUntil(() => GameFixture.TextOf("talkText") == "A fine name! Now let us open your first card pack."));
			Assert.True(game.StepUntil(() => Shown("cardPackTutoUI") && Main.shopBtn.interactable));
			Assert.Equal(suggested, GameFixture.TextOf("nickRenderText"));

			// steps[i] and shown[i] are paired. After clearing steps[i] and restarting, shown[i]
			// is the UI that must be showing. Clearing the last step shows no tutorial UI, and the
			// remaining buttons must all be unlocked.
			string[] steps = { "TutoCardPackClear", "TutoCardEditClear", "TutoArenaClear", "TutoHeroSelectClear" };
			string[] shown = { "editDeckTutoUI", "arenaTutoUI", "heroShopTutoUI", null };
			for (int i = 0; i < steps.Length; i++)
			{
				PlayerPrefs.SetInt(steps[i], 1);
				game.Restart();
				game.Login((int)eIngameScene.MAIN_HOME);
				// One 0.1 s step after login, before looking for the UI.
				Engine.Step(0.1f);
				if (shown[i] != null)
					Assert.True(Shown(shown[i]), shown[i]);
			}
			Assert.True(Main.heroShopBtn.interactable && Main.storyBtn.interactable && Main.accountBtn.interactable);
		}
	}

	[Fact]
	public void MoneyCollectionArenaRewardFreePackAndGuideShow()
	{
		using (var game = new GameFixture(GameFixture.AllTutorials))
		{
			game.Login((int)eIngameScene.MAIN_HOME);
			Engine.Step(0.1f);
			// Each readout must equal the matching UserData value as a string. The collection rate
			// carries a trailing percent sign.
			Assert.Equal(User.GetGP().ToString(), GameFixture.TextOf("gpText"));
			Assert.Equal(User.GetSGP().ToString(), GameFixture.TextOf("sgpText"));
			Assert.Equal(User.GetCP().ToString(), GameFixture.TextOf("cpText"));
			Assert.Equal(User.CalcRateCardCollection() + "%", GameFixture.TextOf("collectionRate"));
			Assert.True(Shown("arenaPlayBtn") && Shown("freePackBtn"));
			Assert.Equal("100", GameFixture.TextOf("arenaPlayRewardText"));
			Assert.False(string.IsNullOrEmpty(GameFixture.TextOf("sysText")));

			// The chain is null only when none of the three texts is active. So there is no
			// tutorial text, and no mirror text before the practice button is pressed.
			Assert.Null(GameFixture.TextOf("cardPackTutoText") ?? GameFixture.TextOf("heroShopTutoText") ?? GameFixture.TextOf("mirrorText"));
			game.Gesture("MainTitleLogic.PracticsBtnClick");
			Assert.Equal("Mirror Battle", GameFixture.TextOf("mirrorText"));

			game.Gesture("MainTitleLogic.GuildBtnClick");
			Assert.True(Shown("talkBG"));
		}
	}

	[Fact]
	public void StoryMenuShowsChaptersAndAChaptersRewards()
	{
		using (var game = new GameFixture(GameFixture.AllTutorials))
		{
			game.Login((int)eIngameScene.MAIN_HOME);
			game.Gesture("MainTitleLogic.BtnStoryClick");
			// On a fresh account, only chapter 1 is open and no clear marker shows.
			Assert.True(Main.chapterBtnList[0].interactable);
			Assert.False(Main.chapterBtnList[1].interactable);
			Assert.False(Shown("chapterBtnClearText1"));

			// Chapter 1's detail shows its rewards. The reward card must carry the name LocalDesc
			// gives for card 50102004.
			game.Gesture("MainTitleLogic.BtnStoryDetailClick 1");
			Assert.True(Shown("storyDetailCanvas"));
			Assert.Equal("50", GameFixture.TextOf("rewardCPText"));
			Assert.Equal("100", GameFixture.TextOf("rewardSGPText"));
			Assert.False(string.IsNullOrEmpty(GameFixture.TextOf("storyText")));
			Assert.Equal(GameObject.FindGameObjectWithTag("God").GetComponent<LocalDesc>().GetName(50102004), Main.rewardCard.GetComponent<DeckMoveCardLogic>().NameText.text);
		}
	}

	[Fact]
	public void APasswordOfFourOrMoreIsSetAndShownAShorterOneIsIgnored()
	{
		using (var game = new GameFixture(GameFixture.AllTutorials))
		{
			game.Login((int)eIngameScene.MAIN_HOME);
			game.Gesture("MainTitleLogic.BtnAccount");
			game.Gesture("MainTitleLogic.PassWordInputText abc");
			game.Gesture("MainTitleLogic.BtnPassWordInputDone");
			// A condition that never holds just runs frames for 0.5 s. The three-letter password
			// gets that long to be refused, and the account canvas must still be closed.
			game.StepUntil(() => false, 0.5f);
			Assert.False(Shown("accountInfoCanvas"));

			// Four letters are accepted. The account info then opens with the ID and the new
			// password.
			game.Gesture("MainTitleLogic.PassWordInputText abcd");
			game.Gesture("MainTitleLogic.BtnPassWordInputDone");
			Assert.True(game.StepUntil(() => Shown("accountInfoCanvas")));
			Assert.Equal(User.ID, GameFixture.TextOf("ID"));
			Assert.Equal("abcd", GameFixture.TextOf("PW"));
		}
	}

	[Fact]
	public void WatchingAnAdRewardsCPUntilTheDailyLimit()
	{
		using (var game = new GameFixture(GameFixture.AllTutorials))
		{
			game.Login((int)eIngameScene.MAIN_HOME);
			int before = User.GetCP();
			game.Gesture("MainTitleLogic.BtnWatchAD");
			// The reward is checked both in UserData and in the system text, which shows the old
			// and new CP as "old -> new".
			Assert.True(game.StepUntil(() => User.GetCP() > before && GameFixture.TextOf("sysText").Contains(before + " -> " + User.GetCP())));

			// Together with the first watch, this makes AD_MAX_WATCH_PER_DAY rewarded watches. The
			// next press gets only the daily-limit text.
			for (int i = 1; i < Define.AD_MAX_WATCH_PER_DAY; i++)
			{
				int cp = User.GetCP();
				game.Gesture("MainTitleLogic.BtnWatchAD");
				Assert.True(game.StepUntil(() => User.GetCP() > cp));
			}
			game.Gesture("MainTitleLogic.BtnWatchAD");
			Assert.True(game.StepUntil(() => GameFixture.TextOf("sysText") == "You have watched all the ads for today."));
		}
	}

	[Fact]
	public void CrystalPurchasesAreRefusedAsUnpaid()
	{
		using (var game = new GameFixture(GameFixture.AllTutorials))
		{
			game.Login((int)eIngameScene.MAIN_HOME);
			int cp = User.GetCP();
			game.Gesture("MainTitleLogic.BtnCashCanvas");
			// The purchase fails at once, and the cash canvas is closed.
			game.Gesture("MainTitleLogic.BtnBuy100Cri");
			Assert.Equal("The purchase failed.", GameFixture.TextOf("sysText"));
			Assert.False(Shown("cashCanvas"));

			// A 2500-character receipt is handed in as if it came from the store. It is refused as
			// well, the canvas stays closed, and the "KETO" pref ends up empty.
			iOSManager.GetInstance().ResultBuyItem(new string('r', 2500));
			Assert.True(game.StepUntil(() => !Main.cashCanvas.gameObject.activeSelf && PlayerPrefs.GetString("KETO") == ""));
			Assert.Equal("The purchase failed.", GameFixture.TextOf("sysText"));

			// Values left in "KETO" and "POUD" are taken up at the next login. That purchase is
			// refused too, "KETO" is emptied, and CP is unchanged.
			PlayerPrefs.SetString("KETO", "token-of-an-earlier-run");
			PlayerPrefs.SetString("POUD", "100_cristal");
			game.Restart();
			game.Login((int)eIngameScene.MAIN_HOME);
			Assert.True(game.StepUntil(() => PlayerPrefs.GetString("KETO") == ""));
			Assert.Equal("The purchase failed.", GameFixture.TextOf("sysText"));
			Assert.Equal(cp, User.GetCP());
		}
	}

	[Fact]
	public void EscapeTogglesTheExitDialogAndALostServerShowsTheDisconnectPopup()
	{
		using (var game = new GameFixture(GameFixture.AllTutorials))
		{
			game.Login((int)eIngameScene.MAIN_HOME);
			// One Escape opens the exit dialog, and a second frame is stepped before its text is
			// read. A second Escape closes the dialog.
			Input.PressKey(KeyCode.Escape);
			Engine.Step(0.03f);
			Assert.True(Shown("exitCanvas"));
			Engine.Step(0.03f);
			Assert.Equal("Do you want to quit the game?", GameFixture.TextOf("exitCanvas GAME_EXIT"));
			Input.PressKey(KeyCode.Escape);
			Engine.Step(0.03f);
			Assert.False(Shown("exitCanvas"));

			// Stopping the server while the home scene runs must bring up the disconnect popup
			// with its message.
			game.Server.Stop();
			Assert.True(game.StepUntil(() => GameFixture.TextOf("netDisCanvas NET_DISCONNECT") == "The connection to the server was lost."));
		}
	}
}
