using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

// All texts of the game, English and Korean, read once from Data/texts.tsv:
// a header row, then "key<TAB>English<TAB>Korean" per line; lines starting with # are comments; \n in a text is a line break.
// A missing key returns the key itself; an empty Korean text falls back to the English one.
//
// Keys:
//   ui.<eUIMsg member>, box.<eTextBoxMsg member>, race.<eCardRace member>
//   skill.<eUnitSkill member> (name), skilldesc.<eUnitSkill member> (description)
//   name.<CardIdx>, magic.<CardIdx> (magic cards), hero.<CardIdx> (heroes)
//   attack./summon./damaged.<CardIdx> (units and heroes)
//   start./win./lose./fastready./normalready./summonready./boringready.<hero CardIdx>
//   guide.<0..12>, click.<hero CardIdx>.<0..8>, nick.<0..59>, talk.<id>, story.<id>
//
// Scenario talk ids (GetScenarioTalk; ScenarioCinemaInfo lists them in order; odd line = enemy speaks, even line = user):
//   main title, first join cinema (MainTitleLogic.FirstJoinCinemaTalk): 90010, 90020, 90030, 90040, 90050 (all the guide's);
//   after the nickname is set: 90060 (fixed in MainTitleLogic)
//   tutorial battle scene S (5..8): intro 4S101..4S104, outro 4S201..4S202 (e.g. scene 5: 45101..45104, 45201..45202)
//   scene 8 finale (BattleLogic.HeroAllAttackScenarioCinema): 41010 enemy (boss readies its spell), 41020 user,
//   41030 enemy, 41040 user (the heroes' all-out attack); BattleLogic tests 41010 and 41040
//   story chapter N (1..5, scene 15+N): intro 5N101..5N104, outro 5N201..5N202 (e.g. chapter 1: 51101..51104, 51201..51202)
// Story chapter descriptions (GetStoryDesc; GameData.StoryTextList): 80001..80005 for chapters 1..5.
public class LocalDesc : MonoBehaviour
{
	public eLan lan;
	public Font koreanFont;

	static readonly Lazy<Dictionary<string, string[]>> table = new Lazy<Dictionary<string, string[]>>(Load);

	public static string TextPath
	{
		get { return Path.Combine(AppContext.BaseDirectory, "Data", "texts.tsv"); }
	}

	public static string GetText(string key, eLan language)
	{
		string[] texts;
		if (!table.Value.TryGetValue(key, out texts))
		{
			return key;
		}

		string text = (language == eLan.Korean) ? texts[1] : texts[0];
		if (string.IsNullOrEmpty(text))
		{
			text = texts[0];
		}
		return string.IsNullOrEmpty(text) ? key : text;
	}

	static Dictionary<string, string[]> Load()
	{
		Dictionary<string, string[]> result = new Dictionary<string, string[]>();
		string[] lines = File.ReadAllLines(TextPath);

		for (int n = 1; n < lines.Length; n++)
		{
			string line = lines[n].TrimEnd('\r');
			if (line.Trim().Length == 0 || line.StartsWith("#"))
			{
				continue;
			}

			string[] f = line.Split('\t');
			string key = f[0].Trim();
			string english = (f.Length > 1) ? f[1].Replace("\\n", "\n") : string.Empty;
			string korean = (f.Length > 2) ? f[2].Replace("\\n", "\n") : string.Empty;

			if (result.ContainsKey(key))
			{
				throw new FormatException(TextPath + " line " + (n + 1) + ": key " + key + " twice");
			}
			result[key] = new string[] { english, korean };
		}

		return result;
	}

	string Text(string key)
	{
		return GetText(key, lan);
	}

	public string GetUIMsg(eUIMsg msg)
	{
		return Text("ui." + msg);
	}

	public string GetTextBoxMsg(eTextBoxMsg msg)
	{
		return Text("box." + msg);
	}

	public string GetName(int cardIdx)
	{
		return Text("name." + cardIdx);
	}

	public string GetMagicDesc(int cardIdx)
	{
		return Text("magic." + cardIdx);
	}

	public string GetSkillName(eUnitSkill skill)
	{
		return Text("skill." + skill);
	}

	public string GetSkillDesc(eUnitSkill skill)
	{
		return Text("skilldesc." + skill);
	}

	public string GetRaceName(eCardRace race)
	{
		return Text("race." + race);
	}

	public string GetHeroDesc(int heroCardIdx)
	{
		return Text("hero." + heroCardIdx);
	}

	public string GetStoryDesc(int storyTextId)
	{
		return Text("story." + storyTextId);
	}

	public string GetAttackText(int cardIdx)
	{
		return Text("attack." + cardIdx);
	}

	public string GetSummonText(int cardIdx)
	{
		return Text("summon." + cardIdx);
	}

	public string GetDamagedText(int cardIdx)
	{
		return Text("damaged." + cardIdx);
	}

	public string GetBattleStartText(int heroCardIdx)
	{
		return Text("start." + heroCardIdx);
	}

	public string GetWinText(int heroCardIdx)
	{
		return Text("win." + heroCardIdx);
	}

	public string GetLoseText(int heroCardIdx)
	{
		return Text("lose." + heroCardIdx);
	}

	public string GetFastReadyText(int heroCardIdx)
	{
		return Text("fastready." + heroCardIdx);
	}

	public string GetNormalReadyText(int heroCardIdx)
	{
		return Text("normalready." + heroCardIdx);
	}

	public string GetUserSummonReadyText(int heroCardIdx)
	{
		return Text("summonready." + heroCardIdx);
	}

	public string GetBoringReadyText(int heroCardIdx)
	{
		return Text("boringready." + heroCardIdx);
	}

	public string GetScenarioTalk(int talkId)
	{
		return Text("talk." + talkId);
	}

	public string GetRandomNick(int n)
	{
		return Text("nick." + n);
	}

	public string GetGuideChoboGuideTalk(int n)
	{
		return Text("guide." + n);
	}

	public string GetGuideClickTalk(int heroCardIdx, int n)
	{
		return Text("click." + heroCardIdx + "." + n);
	}
}
