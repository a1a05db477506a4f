// Turns one typed line into what a player's tap, typing or key press would do (README lists the gestures).
using System;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Turns a typed line into a game action in one of two ways. Fixed words (key, level, summon) have
/// their own handling, and a Type.member form reaches any active component by reflection.
/// </summary>
public static class Gestures
{
	// Returns null when the gesture was carried out, else why not.
	public static string Run(string line)
	{
		line = line.Trim();
		if (line.Length == 0)
			return null;
		// Split into at most two parts: the gesture word, and a rest that may still contain
		// spaces.
		string[] words = line.Split(' ', 2);
		string rest = words.Length > 1 ? words[1] : "";
		switch (words[0])
		{
		case "key":
			// Key names are matched ignoring case; an unknown name throws, and Program prints that
			// exception's message after "?".
			Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), rest, true));
			return null;
		case "level":
			Application.LoadLevel(int.Parse(rest));
			return null;
		case "summon":
			// hand slot H onto position P: 0..9 own side, 10..19 the enemy's
			BattleLogic battle = (BattleLogic)Find("BattleLogic");
			if (battle == null)
				return "no active BattleLogic";
			// Example: "summon 2 13" takes hand slot 2. A place index below
			// MAX_BATTLEGROUND_POSITION is the player's own, and a higher one is the enemy's,
			// shifted down by that maximum.
			int[] handPos = Array.ConvertAll(rest.Split(' '), int.Parse);
			battle.CheckSummon(battle.userHandSlotList[handPos[0]], handPos[1] < Define.MAX_BATTLEGROUND_POSITION
				? battle.userList[handPos[1]] : battle.enemyList[handPos[1] - Define.MAX_BATTLEGROUND_POSITION]);
			return null;
		}
		int dot = words[0].IndexOf('.');
		if (dot < 0)
			return "unknown gesture: " + line;
		return Call(words[0].Substring(0, dot), words[0].Substring(dot + 1), rest);
	}

	public static Component Find(string typeName)
	{
		// The type is looked up in the assembly that holds UserData. The result is the first
		// active object in AllGameObjects' order that carries that component.
		Type type = typeof(UserData).Assembly.GetType(typeName);
		if (type == null)
			return null;
		foreach (GameObject obj in Engine.AllGameObjects())
		{
			if (!obj.activeInHierarchy)
				continue;
			Component c = obj.GetComponent(type);
			if (c != null)
				return c;
		}
		return null;
	}

	static string Call(string typeName, string member, string rest)
	{
		Component target = Find(typeName);
		if (target == null)
			return "no active " + typeName;
		const BindingFlags flags = BindingFlags.Public | BindingFlags.Instance;
		FieldInfo field = target.GetType().GetField(member, flags);
		// A public Text field takes the whole rest as its text, which is how typing into a shown
		// field is done.
		if (field != null && field.FieldType == typeof(Text))
		{
			((Text)field.GetValue(target)).text = rest;
			return null;
		}
		foreach (MethodInfo method in target.GetType().GetMethods(flags))
		{
			if (method.Name != member)
				continue;
			ParameterInfo[] ps = method.GetParameters();
			// With zero or one parameter the whole rest is one argument; otherwise it is split at
			// spaces. So "3 true" is one argument for one parameter and two for two.
			string[] args = ps.Length <= 1 ? new[] { rest } : rest.Split(' ');
			// A parameterless method needs an empty rest. Overloads are tried in GetMethods order,
			// and the first whose count fits is invoked.
			if (ps.Length == 0 ? rest.Length != 0 : args.Length != ps.Length)
				continue;
			object[] values = new object[ps.Length];
			for (int i = 0; i < ps.Length; i++)
				values[i] = Convert(args[i], ps[i].ParameterType);
			// A throw inside the method arrives wrapped, which is why Program reports
			// InnerException's message.
			method.Invoke(target, values);
			return null;
		}
		return "no " + typeName + "." + member + " taking '" + rest + "'";
	}

	static object Convert(string word, Type type)
	{
		if (type.IsEnum)
			return Enum.Parse(type, word, true);
		if (type == typeof(bool))
			return word == "1" || word.Equals("true", StringComparison.OrdinalIgnoreCase);
		if (type == typeof(GameObject))
			return GameObject.Find(word);
		if (type == typeof(CardInfo))		// a card by its index
			return GameObject.FindGameObjectWithTag("God").GetComponent<ALLCardInfo>().GetUnitMagicObj(int.Parse(word)).GetComponent<CardInfo>();
		// The invariant culture makes numbers like "1.5" parse with a dot whatever the system's
		// locale.
		return System.Convert.ChangeType(word, type, CultureInfo.InvariantCulture);
	}
}
