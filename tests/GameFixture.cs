extern alias server;
using System;

using System.IO;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The game as a player runs it: the server stand-in in-process, the start's scenes, frames on simulated time.
public class GameFixture : IDisposable
{
	public readonly server::GameServer Server;
	/// <summary>
	/// Each fixture gets its own PlayerPrefs file, so no test sees another's stored ID or tutorial
	/// steps; Dispose deletes it.
	/// </summary>
	public readonly string Prefs = Path.GetTempFileName();

	// tutorialSteps: the PlayerPrefs keys of the tutorial steps this device has already cleared, e.g. "TutoClear".
	public GameFixture(string[] tutorialSteps = null, int[] serverVersion = null)
	{
		Server = new server::GameServer(null, serverVersion);
		// Port 0 lets the system pick a free port; Restart reads the chosen one from Server.Port.
		Server.Start(0);
		Debug.Output = TextWriter.Null;
		// Must be set before the SetInt calls below, or the steps would land in another file.
		PlayerPrefs.FilePath = Prefs;
		foreach (string step in tutorialSteps ?? new string[0])
			PlayerPrefs.SetInt(step, 1);
		// Runs last, so the first start already sees the cleared steps.
		Restart();
	}

	// The player starts the game again on the same device (PlayerPrefs kept).
	public void Restart()
	{
		Engine.Reset();
		// A fixed seed, so every start draws the same random values.
		UnityEngine.Random.InitState(1);
		Scenes.Start("127.0.0.1:" + Server.Port);
	}

	/// <summary>
	/// With every step cleared, login goes straight to MAIN_HOME with no tutorial UI.
	/// </summary>
	public static readonly string[] AllTutorials = { "TutoClear", "TutoNickClear", "TutoCardPackClear", "TutoCardEditClear", "TutoArenaClear", "TutoHeroSelectClear" };

	// Runs frames (letting the server answer in real time) until the condition holds; false after 10 s.
	public bool StepUntil(Func<bool> condition, float seconds = 10)
	{
		var watch = System.Diagnostics.Stopwatch.StartNew();
		while (!condition())
		{
			// The timeout is checked before each frame, so a condition that never holds costs
			// `seconds` of wall time, not frames.
			if (watch.Elapsed.TotalSeconds > seconds)
				return false;
			// Simulated time advances 1/35 s per frame however long the loop really takes; the
			// sleep gives the server's thread room to answer.
			Engine.Step(1f / 35);
			Thread.Sleep(1);
		}
		return true;
	}

	public void Gesture(string line)
	{
		// Any non-null result from Gestures.Run fails the test; the extra frame lets the gesture's
		// handlers run.
		Assert.Null(Gestures.Run(line));
		Engine.Step(1f / 35);
	}

	// Waits until the login screen has started.
	public void AtLogin()
	{
		// The timeout result is not checked; a login screen that never comes fails at the next
		// assertion.
		StepUntil(() => Gestures.Find("LoginLogic") != null);
		Engine.Step(1f / 35);
	}

	// Logs in from scene 0 and waits for the scene that login goes on to.
	public void Login(int expectedLevel)
	{
		AtLogin();
		Gesture("LoginLogic.LogicBtnClick false");
		Assert.True(StepUntil(() => Application.loadedLevel == expectedLevel), "login did not reach scene " + expectedLevel);
		Engine.Step(1f / 35);
	}

	// The text of the active Text object of that name, or null.
	public static string TextOf(string name)
	{
		// The first match wins; inactive objects and objects without a Text are skipped.
		foreach (GameObject obj in Engine.AllGameObjects())
			if (obj.name == name && obj.activeInHierarchy && obj.GetComponent<Text>() != null)
				return obj.GetComponent<Text>().text;
		return null;
	}

	public void Dispose()
	{
		Engine.Reset();
		Server.Stop();
		File.Delete(Prefs);
	}
}
