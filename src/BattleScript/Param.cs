/*
 * Turns a script string into DetailScript objects. The string is split on '&' and each command
 * goes to Parse, which picks colon or parenthesis syntax, matches the name against ScriptType
 * ignoring case, finds the class BattleScript.Script_<name> in the same assembly by reflection,
 * creates it and passes it the values. Commands that fail any step are dropped without an error,
 * so Count can be lower than the number of commands. Enumeration returns the effects in script
 * order.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace BattleScript
{
	/// <summary>
	/// 効果スクリプトの解析結果。
	/// スクリプトは「名前(値,値,…)」か「名前:値,値,…」を '&amp;' でつないだもの（例 "Heal(300)&amp;AtkDownKiller(2.0,1.0)"、
	/// 通常攻撃の "attack:x1"）。名前の大文字小文字は問わず、値の先頭の 'x' は倍率の印。
	/// 名前は ScriptType の名前で、先頭に '@' を付けると使用者自身への効果になる。
	/// 値に "100~300" と書くとレベルで補間する値になる。知らない名前は読み飛ばす。
	/// </summary>
	public class Param : IEnumerable<DetailScript>
	{
		private List<DetailScript> scripts = new List<DetailScript>();

		public Param(string script)
		{
			if (string.IsNullOrEmpty(script)) return;

			foreach (string command in script.Split('&'))
			{
				DetailScript ds = Parse(command.Trim());
				if (ds != null)
				{
					scripts.Add(ds);
				}
			}
		}

		public int Count { get { return scripts.Count; } }

		private static DetailScript Parse(string command)
		{
			if (command.Length == 0) return null;

			// A leading '@' is removed before the name is read and marks the effect as targeting
			// the user.
			bool current = command[0] == '@';
			if (current) command = command.Substring(1);

			string name = command;
			string[] values = new string[0];
			int open = command.IndexOf('(');
			int colon = command.IndexOf(':');
			// Colon syntax wins when the colon comes before any '('. Example: "attack:x1" gives
			// the name "attack" and values ["1"], with a leading x or X stripped from every value.
			if (0 <= colon && (open < 0 || colon < open))
			{
				name = command.Substring(0, colon);
				values = command.Substring(colon + 1).Split(',');
				for (int i = 0; i < values.Length; i++) values[i] = values[i].Trim().TrimStart('x', 'X');
			}
			else if (0 <= open)
			{
				int close = command.LastIndexOf(')');
				// With no closing ')' the arguments run to the end, so "Heal(300" still yields
				// "300".
				if (close < open) close = command.Length;
				name = command.Substring(0, open);
				string args = command.Substring(open + 1, close - open - 1).Trim();
				// "Heal()" produces no values rather than one empty value.
				if (args.Length != 0)
				{
					values = args.Split(',');
					for (int i = 0; i < values.Length; i++) values[i] = values[i].Trim();
				}
			}

			ScriptType type;
			// None is rejected even though it parses.
			if (!Enum.TryParse(name.Trim(), true, out type) || type == ScriptType.None) return null;

			// The class name is built from the enum name, so Attack maps to
			// BattleScript.Script_Attack. An enum member with no such class is dropped.
			Type cls = typeof(DetailScript).Assembly.GetType("BattleScript.Script_" + type);
			if (cls == null || cls.IsAbstract || !typeof(DetailScript).IsAssignableFrom(cls)) return null;

			// This needs a public parameterless constructor on the subclass.
			DetailScript ds = (DetailScript)Activator.CreateInstance(cls);
			ds.Setup(values, current);
			return ds;
		}

		public IEnumerator<DetailScript> GetEnumerator()
		{
			return scripts.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
