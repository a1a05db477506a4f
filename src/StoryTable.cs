using System;
using System.Collections.Generic;
using System.IO;

// Reads Data/story.tsv: a header row, then one story chapter per row, chapter 1 first (tab separated): the CP, SGP and
// card (0: none) that its first win pays, and the text id of its description. The start fills GameData's story lists
// from it and the server stand-in pays the reward from it.
public static class StoryTable
{
	public struct Row
	{
		public int CP, SGP, CardIdx, StoryText;
	}

	public static string DefaultPath
	{
		get { return Path.Combine(AppContext.BaseDirectory, "Data", "story.tsv"); }
	}

	public static List<Row> Load(string path)
	{
		List<Row> rows = new List<Row>();
		string[] lines = File.ReadAllLines(path);
		for (int n = 1; n < lines.Length; n++)
		{
			if (lines[n].Trim().Length == 0)
			{
				continue;
			}

			int[] f = Array.ConvertAll(lines[n].Split('\t'), int.Parse);
			rows.Add(new Row { CP = f[0], SGP = f[1], CardIdx = f[2], StoryText = f[3] });
		}

		return rows;
	}
}
