/*
 * Turns a tab-separated card file into a list of Row values, one per non-blank line after the
 * first. Load maps each trimmed header name to its column position, then reads every later line
 * through a per-row lookup that throws FormatException naming the 1-based file line and the
 * missing column. Enum fields go through Parse, and numbers and flags go through int.Parse and
 * bool.Parse, so any bad field stops the whole load with an exception rather than skipping the
 * row.
 */
using System;
using System.Collections.Generic;
using System.IO;

// Reads Data/cards.tsv: a header row, then one card per row (tab separated).
// Columns are found by their header name; enum values are written by member name.
public static class CardTable
{
	public struct Row
	{
		public sCardInfo info;
		public eEFFWeaponType effWeaponType;
		public eEFFBulletType effBulletType;
	}

	public static string DefaultPath
	{
		get { return Path.Combine(AppContext.BaseDirectory, "Data", "cards.tsv"); }
	}

	public static List<Row> Load(string path)
	{
		List<Row> rows = new List<Row>();
		string[] lines = File.ReadAllLines(path);
		// An empty file has no header to read, so it returns an empty list.
		if (lines.Length == 0)
		{
			return rows;
		}

		Dictionary<string, int> col = new Dictionary<string, int>();
		string[] header = lines[0].Split('\t');
		for (int i = 0; i < header.Length; i++)
		{
			// If two header cells share a name, the later column wins.
			col[header[i].Trim()] = i;
		}

		for (int n = 1; n < lines.Length; n++)
		{
			if (lines[n].Trim().Length == 0)
			{
				continue;
			}

			string[] f = lines[n].Split('\t');
			Func<string, string> get = name =>
			{
				int i;
				if (!col.TryGetValue(name, out i) || i >= f.Length)
				{
					throw new FormatException(path + " line " + (n + 1) + ": no column " + name);
				}
				return f[i].Trim();
			};

			Row row = new Row();
			row.info.CardIdx = int.Parse(get("CardIdx"));
			row.info.cardType = Parse<eCardType>(get("cardType"));
			row.info.cardRace = Parse<eCardRace>(get("cardRace"));
			row.info.cardGrade = Parse<eCardGrade>(get("cardGrade"));
			row.info.Cost = int.Parse(get("Cost"));
			row.info.Attack = int.Parse(get("Attack"));
			row.info.Defence = int.Parse(get("Defence"));
			row.info.Hp = int.Parse(get("Hp"));
			row.info.magicType = Parse<eMagicType>(get("magicType"));
			row.info.unitSkill = Parse<eUnitSkill>(get("unitSkill"));
			row.info.effCastingType = Parse<eEFFCastingType>(get("effCastingType"));
			row.info.effApplyType = Parse<eEFFApplyType>(get("effApplyType"));
			// bool.Parse takes "True" or "false" in any letter case and throws on anything else,
			// including 0 and 1.
			row.info.magicTargetHeroForbid = bool.Parse(get("magicTargetHeroForbid"));
			row.info.Desc = get("Desc");
			row.info.addCardRace = Parse<eCardRace>(get("addCardRace"));
			row.effWeaponType = Parse<eEFFWeaponType>(get("effWeaponType"));
			row.effBulletType = Parse<eEFFBulletType>(get("effBulletType"));
			rows.Add(row);
		}

		return rows;
	}

	static T Parse<T>(string value) where T : struct
	{
		T result;
		// TryParse also accepts a number such as "99", and a comma list of names; IsDefined then
		// rejects any result that is not exactly one declared member.
		if (!Enum.TryParse<T>(value, false, out result) || !Enum.IsDefined(typeof(T), result))
		{
			throw new FormatException("not a " + typeof(T).Name + ": " + value);
		}
		return result;
	}
}
