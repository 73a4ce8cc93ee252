/*
 * Holds one serializable connect-skill record. It stores display names, text and language ids,
 * plus a condition type with its parameter list and an operator with its own list. Defaults come
 * from the CommonSkillConfig enums and placeholder strings.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class ConnectSkill
{
	public int id;

	public string nameJP = "_";
	public string nameLangId = "_";

	public int stateType = (int)CommonSkillConfig.StateType.Range;
	public List<int> stateParam = new List<int>();
	public string stateParamId = "_";

	public int limited = (int)CommonSkillConfig.LimitedType.And;
	public List<int> limitedParam = new List<int>();

	public string script = "_";
	public string secondScript = "_";
	public string explanationJP = "_";
	public string effectLangId = "_";
	public string stateExplanation = "_";
	public string stateExplantionLangId = "_";
	public string battleEffectJP = "_";
	public string battleEffectLangId = "_";

	public bool IsConnectTypeAtTurn()
	{
		// Reports false for every skill.
		return false;
	}

	public ConnectSkill Clone()
	{
		// MemberwiseClone would share both lists, so each is replaced and refilled with the same
		// values; edits to the copy's parameters leave this skill unchanged.
		var ret = (ConnectSkill)this.MemberwiseClone();
		ret.stateParam = new List<int>();
		ret.limitedParam = new List<int>();
		foreach( var t in stateParam )
		{
			ret.stateParam.Add( t );
		}
		foreach( var t in limitedParam )
		{
			ret.limitedParam.Add( t );
		}
		return ret;
	}
}
