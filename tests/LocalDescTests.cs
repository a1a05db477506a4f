/*
 * Checks the localisation tables against the keys the game builds: every UI and text-box message
 * name, and the keys each card in the card table needs. A lookup that returns its own key counts
 * as a miss. All misses are collected, so a single assertion at the end lists every gap at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class LocalDescTests
{
	/// <summary>
	/// Matches any character in the Hangul syllables block, U+AC00 to U+D7A3. A Korean entry that
	/// was left in English fails this check.
	/// </summary>
	static bool HasHangul(string s)
	{
		return Regex.IsMatch(s, "[\uAC00-\uD7A3]");
	}

	[Fact]
	public void EveryUIAndTextBoxMessageHasEnglishAndKoreanText()
	{
		List<string> missing = new List<string>();
		// The keys are the enum names with the prefix "ui." or "box.", the same form used when
		// passing them to LocalDesc.GetText here.
		IEnumerable<string> keys = Enum.GetNames(typeof(eUIMsg)).Select(m => "ui." + m)
			.Concat(Enum.GetNames(typeof(eTextBoxMsg)).Select(m => "box." + m));

		foreach (string key in keys)
		{
			string english = LocalDesc.GetText(key, eLan.English);
			string korean = LocalDesc.GetText(key, eLan.Korean);
			// A key returned unchanged means there is no entry. English also fails when it is
			// blank, and Korean fails when it has no Hangul.
			if (english == key || korean == key || english.Trim().Length == 0 || !HasHangul(korean))
			{
				missing.Add(key);
			}
		}

		Assert.Empty(missing);
	}

	[Fact]
	public void EveryCardHasTheTextsTheGameAsksFor()
	{
		List<string> missing = new List<string>();

		foreach (CardTable.Row row in CardTable.Load(CardTable.DefaultPath))
		{
			int idx = row.info.CardIdx;
			// The hundred-thousands digit, taken after dropping everything above the millions,
			// marks a hero. For example, 50102004 % 1000000 = 102004, and / 100000 = 1, so that
			// card is not a hero.
			bool hero = (idx % 1000000) / 100000 == 9;
			List<string> keys = new List<string> { "name." + idx };

			if (row.info.cardType == eCardType.MAGIC)
			{
				keys.Add("magic." + idx);
			}
			else
			{
				keys.AddRange(new[] { "attack.", "summon.", "damaged." }.Select(k => k + idx));
			}
			if (hero)
			{
				keys.AddRange(new[] { "hero.", "start.", "win.", "lose.", "fastready.", "normalready.", "summonready.", "boringready." }.Select(k => k + idx));
				// Heroes also need nine click lines, "click.<idx>.0" through "click.<idx>.8".
				keys.AddRange(Enumerable.Range(0, 9).Select(n => "click." + idx + "." + n));
			}
			if (row.info.unitSkill != eUnitSkill.NONE)
			{
				// Skill keys use the enum name, so all cards with the same skill share one entry.
				// NONE needs none.
				keys.Add("skill." + row.info.unitSkill);
				keys.Add("skilldesc." + row.info.unitSkill);
			}
			keys.Add("race." + row.info.cardRace);

			foreach (string key in keys)
			{
				if (LocalDesc.GetText(key, eLan.English) == key || LocalDesc.GetText(key, eLan.Korean) == key)
				{
					missing.Add(key);
				}
			}
		}

		Assert.Empty(missing);
	}
}
