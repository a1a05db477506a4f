/*
 * Drives the login scene through the fixture. It covers account creation on the first start and
 * reuse of the stored ID on the next, the notice shown when the server reports a newer version, a
 * change-device login that fails and then succeeds, and the switch to Korean.
 */
using UnityEngine;
using Xunit;

public class LoginTests
{
	/// <summary>
	/// Looked up by tag on every use instead of being cached, so it reaches the objects built again
	/// after Restart.
	/// </summary>
	static UserData User => GameObject.FindGameObjectWithTag("God").GetComponent<UserData>();

	[Fact]
	public void FirstStartMakesAnAccountAndTheNextLogsInWithTheStoredID()
	{
		using (var game = new GameFixture())
		{
			// With no tutorial cleared, the first login goes to the first tutorial scene. The new
			// account's ID is saved in PlayerPrefs at full ID length.
			game.Login((int)eIngameScene.TUTORIAL_1);
			string id = PlayerPrefs.GetString("ID");
			Assert.Equal(Define.MAX_ID_LENGTH, id.Length);
			Assert.Equal(Define.MAX_DECK_CARD_COUNT, User.decklist[0].deckList.Count);
			long userIdx = User.userIdx;

			// Once "TutoClear" is set, the second login on the same device goes to the main home
			// instead, using the same ID and user index.
			PlayerPrefs.SetInt("TutoClear", 1);
			game.Restart();
			game.Login((int)eIngameScene.MAIN_HOME);
			Assert.Equal(id, User.ID);
			Assert.Equal(userIdx, User.userIdx);
		}
	}

	[Fact]
	public void ANewerServerVersionShowsTheUpdateNotice()
	{
		// The fixture hands version 2.0.0 to the server. Login must then stay on the login scene
		// with a notice that starts with that version.
		using (var game = new GameFixture(null, new[] { 2, 0, 0 }))
		{
			game.AtLogin();
			game.Gesture("LoginLogic.LogicBtnClick false");
			Assert.True(game.StepUntil(() => GameFixture.TextOf("noticeText").StartsWith("2.0.0")));
			Assert.Contains("new version", GameFixture.TextOf("noticeText"));
			Assert.Equal((int)eIngameScene.LOGIN, Application.loadedLevel);
		}
	}

	[Fact]
	public void ChangeDeviceLogsInToTheTypedAccountAfterAWrongPassword()
	{
		using (var game = new GameFixture(GameFixture.AllTutorials))
		{
			game.Login((int)eIngameScene.MAIN_HOME);
			string id = User.ID;
			game.Gesture("MainTitleLogic.PassWordInputText secret");
			game.Gesture("MainTitleLogic.BtnPassWordInputDone");
			Assert.True(game.StepUntil(() => GameFixture.TextOf("PW") == "secret"));

			// Blanking the stored ID and password makes the device look new. The account can then
			// only be reached by typing its ID under change device.
			PlayerPrefs.SetString("ID", "");
			PlayerPrefs.SetString("PASS", "");
			game.Restart();
			game.AtLogin();
			game.Gesture("LoginLogic.BtnChangeDevice");
			game.Gesture("LoginLogic.IDText " + id);
			game.Gesture("LoginLogic.EndIDInputField");
			game.Gesture("LoginLogic.PWText wrong");
			game.Gesture("LoginLogic.EndPWInputField");
			game.Gesture("LoginLogic.LogicBtnClick true");
			// A wrong password leaves the player on the login scene with this notice. The correct
			// one then reaches the main home and stores both the ID and the password.
			Assert.True(game.StepUntil(() => GameFixture.TextOf("noticeText") == "Wrong ID or password."));

			game.Gesture("LoginLogic.PWText secret");
			game.Gesture("LoginLogic.EndPWInputField");
			game.Gesture("LoginLogic.LogicBtnClick true");
			Assert.True(game.StepUntil(() => Application.loadedLevel == (int)eIngameScene.MAIN_HOME));
			Assert.Equal(id, PlayerPrefs.GetString("ID"));
			Assert.Equal("secret", PlayerPrefs.GetString("PASS"));
		}
	}

	[Fact]
	public void ChoosingKoreanChangesTheTexts()
	{
		using (var game = new GameFixture())
		{
			game.AtLogin();
			game.Gesture("LoginLogic.BtnLanSet 1");
			// Called directly, without Gesture's null check or frame step. The two texts are then
			// read straight after.
			Gestures.Run("LoginLogic.LogicBtnClick false");
			Assert.Equal("Korean", GameFixture.TextOf("selectingLanText"));
			Assert.Equal("환영합니다.", GameFixture.TextOf("noticeText"));
		}
	}
}
