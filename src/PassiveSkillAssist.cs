/*
 * Builds the Japanese explanation of one passive skill effect. It joins a battle-mode prefix from
 * limited, a target condition from state with attribute and type names taken from PlayerParamInfo,
 * and then the effect text from the DetailScript.
 */
using System.Collections.Generic;
using BattleScript;

/// <summary>
/// パッシブスキルのスクリプト1効果分から、既定の説明文を作る。
/// 説明は「条件（state）」「限定（limited）」「効果（スクリプトの DumpFormat に値を入れたもの）」をつなげる。
/// </summary>
public class PassiveSkillAssist
{
	/// <summary>
	/// 効果を受けるユニットの条件。param1 が属性、param2 がタイプ（0なら条件なし）。
	/// </summary>
	public enum State
	{
		None = 0,
		Attribute,			//!< 属性が一致
		Type,				//!< タイプが一致
		AttributeAndType,	//!< 属性とタイプが一致
	}

	/// <summary>
	/// 効果が働くバトルの限定
	/// </summary>
	public enum Limited
	{
		None = 0,
		Solo,	//!< ソロバトルのみ
		PvP,	//!< 対戦のみ
	}

	DetailScript script;
	State state;
	int param1;
	int param2;
	Limited limited;

	public PassiveSkillAssist(DetailScript script, State state, int param1, int param2, Limited limited)
	{
		this.script = script;
		this.state = state;
		this.param1 = param1;
		this.param2 = param2;
		this.limited = limited;
	}

	/// <summary>
	/// スクリプトの効果ごとに1つ作る
	/// </summary>
	public static List<PassiveSkillAssist> CreateAssists(string script, State state, int param1, int param2, Limited limited)
	{
		var list = new List<PassiveSkillAssist>();
		// Each DetailScript the Param enumeration yields gets its own assist with the same
		// condition; an empty script gives an empty list.
		foreach (DetailScript ds in new Param(script))
		{
			list.Add(new PassiveSkillAssist(ds, state, param1, param2, limited));
		}
		return list;
	}

	public string GetPassiveSkillExplanationJP(PlayerParamInfo playerParamInfo, Dictionary<uint, Unit> units)
	{
		var sb = new System.Text.StringBuilder();

		switch (limited)
		{
			case Limited.Solo: sb.Append("ソロバトル時、"); break;
			case Limited.PvP: sb.Append("対戦時、"); break;
		}

		// A name is looked up only for a positive param and a non-null playerParamInfo; otherwise
		// it stays null and the matching phrase is dropped. Example: limited PvP, state
		// AttributeAndType and names A and T give 対戦時、A属性かつTの味方の followed by the dump text.
		string attr = (0 < param1 && playerParamInfo != null) ? playerParamInfo.GetAttrNameJP(param1) : null;
		string type = (0 < param2 && playerParamInfo != null) ? playerParamInfo.GetTypeNameJP(param2) : null;
		switch (state)
		{
			case State.Attribute:
				if (attr != null) sb.AppendFormat("{0}属性の味方の", attr);
				break;
			case State.Type:
				if (type != null) sb.AppendFormat("{0}の味方の", type);
				break;
			case State.AttributeAndType:
				if (attr != null && type != null) sb.AppendFormat("{0}属性かつ{1}の味方の", attr, type);
				break;
		}

		sb.Append(script.GetDumpText());
		return sb.ToString();
	}
}
