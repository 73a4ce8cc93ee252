/*
 * Holds the battle tutorial's script: the localized guide texts and the ordered list of steps that
 * BattleTutorialManager walks through. DefaultSetting reloads all ten texts from language data and
 * rebuilds events from scratch. Until it runs, events is empty and no tutorial step can open. Each
 * step pairs the checkpoint that opens it with a help message, a focus highlight, a cursor and the
 * controls allowed while it shows. The manager only looks at the entry after the last opened one,
 * so the order of the Add calls is the order the player sees.
 */
using System.Collections.Generic;

/// <summary>
/// バトルチュートリアルの内容（手順と案内文）
/// </summary>
public static class BattleTutorialContents
{
	/// <summary>案内メッセージの種類（章_手順）</summary>
	public enum HelpMessageType
	{
		/// <summary>
		/// None means no message; the other members follow chapter_step and match the HelpTutorial
		/// fields with the same numbers.
		/// </summary>
		None,
		_1_0, _1_1, _1_2, _1_3, _1_4, _1_5,
		_2_0, _2_1, _2_2, _2_3,
	}

	/// <summary>
	/// Empty until DefaultSetting fills it from language data.
	/// </summary>
	public static string HelpTutorial1_0 = string.Empty;
	public static string HelpTutorial1_1 = string.Empty;
	public static string HelpTutorial1_2 = string.Empty;
	public static string HelpTutorial1_3 = string.Empty;
	public static string HelpTutorial1_4 = string.Empty;
	public static string HelpTutorial1_5 = string.Empty;
	public static string HelpTutorial2_0 = string.Empty;
	public static string HelpTutorial2_1 = string.Empty;
	public static string HelpTutorial2_2 = string.Empty;
	public static string HelpTutorial2_3 = string.Empty;

	/// <summary>チュートリアルの手順（上から順に、チェックポイントを通過した時に開く）</summary>
	public static List<BattleTutorialManager.BattleTutorialEvent> events = new List<BattleTutorialManager.BattleTutorialEvent>();

	/// <summary>案内文を言語データから読み、手順を作り直す</summary>
	public static void DefaultSetting()
	{
		ExternalData ed = SingleObject<ExternalData>.instance;
		HelpTutorial1_0 = ed.GetLanguageData("battle_tutorial_1_0");
		HelpTutorial1_1 = ed.GetLanguageData("battle_tutorial_1_1");
		HelpTutorial1_2 = ed.GetLanguageData("battle_tutorial_1_2");
		HelpTutorial1_3 = ed.GetLanguageData("battle_tutorial_1_3");
		HelpTutorial1_4 = ed.GetLanguageData("battle_tutorial_1_4");
		HelpTutorial1_5 = ed.GetLanguageData("battle_tutorial_1_5");
		HelpTutorial2_0 = ed.GetLanguageData("battle_tutorial_2_0");
		HelpTutorial2_1 = ed.GetLanguageData("battle_tutorial_2_1");
		HelpTutorial2_2 = ed.GetLanguageData("battle_tutorial_2_2");
		HelpTutorial2_3 = ed.GetLanguageData("battle_tutorial_2_3");

		// Cleared first so that repeated calls replace the steps instead of adding a second copy
		// after the first.
		events.Clear();
		// 1: 攻撃の仕方
		Add(BattleTutorialManager.CheckPoint.TurnChangeEnd, HelpMessageType._1_0, BattleTutorialManager.FocusType.Target, BattleTutorialManager.CursorType.ToTarget, BattleTutorialManager.ControlMask.Attack | BattleTutorialManager.ControlMask.FieldTouch);
		// A mask of None makes this a wait-for-tap step: the manager halts the battle until a tap
		// closes it.
		Add(BattleTutorialManager.CheckPoint.ActionEnd, HelpMessageType._1_1, BattleTutorialManager.FocusType.HpBar, BattleTutorialManager.CursorType.None, BattleTutorialManager.ControlMask.None);
		Add(BattleTutorialManager.CheckPoint.TurnChangeEnd, HelpMessageType._1_2, BattleTutorialManager.FocusType.IconAttribute, BattleTutorialManager.CursorType.ToTarget, BattleTutorialManager.ControlMask.Attack | BattleTutorialManager.ControlMask.FieldTouch);
		Add(BattleTutorialManager.CheckPoint.TurnChangeEnd, HelpMessageType._1_3, BattleTutorialManager.FocusType.None, BattleTutorialManager.CursorType.ToFriend, BattleTutorialManager.ControlMask.Attack | BattleTutorialManager.ControlMask.FieldTouch);
		// Only skill change and chakra max are allowed here, and the next step waits for the
		// ChangeSkill checkpoint.
		Add(BattleTutorialManager.CheckPoint.EnemyWaveEnd, HelpMessageType._1_4, BattleTutorialManager.FocusType.CurrentIcon, BattleTutorialManager.CursorType.IconTouch, BattleTutorialManager.ControlMask.SkillChange | BattleTutorialManager.ControlMask.ChakraMax);
		Add(BattleTutorialManager.CheckPoint.ChangeSkill, HelpMessageType._1_5, BattleTutorialManager.FocusType.None, BattleTutorialManager.CursorType.ToSkill, BattleTutorialManager.ControlMask.Attack | BattleTutorialManager.ControlMask.FieldTouch);
		// 2: 入れ替えと属性
		Add(BattleTutorialManager.CheckPoint.NextFloorStart, HelpMessageType._2_0, BattleTutorialManager.FocusType.Attribute, BattleTutorialManager.CursorType.None, BattleTutorialManager.ControlMask.None);
		Add(BattleTutorialManager.CheckPoint.TurnChangeEnd, HelpMessageType._2_1, BattleTutorialManager.FocusType.CurrentIcon, BattleTutorialManager.CursorType.IconSlide, BattleTutorialManager.ControlMask.BuddyChange);
		Add(BattleTutorialManager.CheckPoint.ChangeBuddy, HelpMessageType._2_2, BattleTutorialManager.FocusType.Target, BattleTutorialManager.CursorType.ToTarget, BattleTutorialManager.ControlMask.Attack | BattleTutorialManager.ControlMask.FieldTouch);
		// The last step opens when the boss wave ends and allows All, which returns every control
		// except ChakraMax, since All does not include it.
		Add(BattleTutorialManager.CheckPoint.EnemyWaveBossEnd, HelpMessageType._2_3, BattleTutorialManager.FocusType.None, BattleTutorialManager.CursorType.None, BattleTutorialManager.ControlMask.All);
	}

	/// <summary>
	/// Builds a step with the default target count of 1 and appends it; its place in the list is
	/// its only ordering.
	/// </summary>
	private static void Add(BattleTutorialManager.CheckPoint checkPoint, HelpMessageType help, BattleTutorialManager.FocusType focus, BattleTutorialManager.CursorType cursor, BattleTutorialManager.ControlMask mask)
	{
		var ev = new BattleTutorialManager.BattleTutorialEvent();
		ev.checkPoint = checkPoint;
		ev.helpType = help;
		ev.focus = focus;
		ev.cursor = cursor;
		ev.mask = mask;
		events.Add(ev);
	}
}
