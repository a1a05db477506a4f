// The start: plays the Unity player's part for this game. Builds each scene in code (Scenes), runs frames at
// Application.targetFrameRate in real time, turns each stdin line into a gesture and prints every change of a shown Text.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	public static int Main(string[] args)
	{
		string server = "127.0.0.1:7000";
		PlayerPrefs.FilePath = "player.prefs";
		for (int i = 0; i + 1 < args.Length; i++)
		{
			if (args[i] == "--server")
				server = args[i + 1];
			else if (args[i] == "--prefs")
				PlayerPrefs.FilePath = args[i + 1];
		}
		Debug.Output = System.IO.TextWriter.Null;
		Scenes.Start(server);

		var lines = new BlockingCollection<string>();
		new Thread(() =>
		{
			string line;
			while ((line = Console.ReadLine()) != null)
				lines.Add(line);
			lines.Add("quit");
		}) { IsBackground = true }.Start();

		var shown = new TextWatch(Console.Out);
		while (!Engine.QuitRequested)
		{
			int fps = Application.targetFrameRate > 0 ? Application.targetFrameRate : 35;
			Engine.Step(1f / fps);
			shown.Print();
			Thread.Sleep(1000 / fps);
			while (lines.TryTake(out string line))
			{
				if (line.Trim() == "quit")
					return 0;
				string err;
				try
				{
					err = Gestures.Run(line);
				}
				catch (Exception e)
				{
					err = (e.InnerException ?? e).Message;
				}
				if (err != null)
					Console.WriteLine("? " + err);
			}
		}
		return 0;
	}
}

// Prints "ObjectName: text" once for every shown Text whose text changed since the last frame.
public class TextWatch
{
	readonly System.IO.TextWriter output;
	readonly Dictionary<Text, string> last = new Dictionary<Text, string>();

	public TextWatch(System.IO.TextWriter output)
	{
		this.output = output;
	}

	public void Print()
	{
		foreach (GameObject obj in Engine.AllGameObjects())
		{
			Text text = obj.GetComponent<Text>();
			if (text == null)
				continue;
			if (!obj.activeInHierarchy)
			{
				last.Remove(text);		// shown again later: printed again
				continue;
			}
			last.TryGetValue(text, out string before);
			if (text.text != before)
			{
				last[text] = text.text;
				if (!string.IsNullOrEmpty(text.text))
					output.WriteLine(obj.name + ": " + text.text);
			}
		}
	}
}
