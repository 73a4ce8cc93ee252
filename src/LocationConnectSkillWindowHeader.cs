/*
 * Finds the connect skills that work within a team and shows their count. SetHeader checks each
 * unit's skills against the other units and builds one list entry per matching skill. It then sets
 * the title and count labels and hands the entries to the skill list when one is assigned.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 編成の連携スキル一覧の見出し: 編成のユニット (TeamFront なら前の3体だけ) で成り立つ連携スキルを数えて出し、
/// 下のリスト (infiniteScrollCommonTeamConnectSkillList) に1スキル1行で並べる。
/// </summary>
public class LocationConnectSkillWindowHeader : MonoBehaviour
{
	/// <summary>For quick access to EXTERNAL DATA.</summary>
	public ExternalData ed { get { return SingleObject<ExternalData>.instance; } }

	/// <summary>前に並ぶユニットの数</summary>
	const int FrontCount = 3;

	public UILabel titleLabel;
	public UILabel countLabel;

	[System.NonSerialized]
	public InfiniteScrollCommonTeamConnectSkillList infiniteScrollCommonTeamConnectSkillList;

	public void SetHeader(List<Unit> _units, CommonManager.TeamConnectSkillDetailType _type)
	{
		// For example, with five units TeamFront looks at indices 0 to 2 only, and every other
		// type looks at all five.
		int count = _type == CommonManager.TeamConnectSkillDetailType.TeamFront ? Mathf.Min(FrontCount, _units.Count) : _units.Count;

		var itemValues = new List<InfiniteScrollCommonTeamConnectSkillList.ItemValue>();
		for (int i = 0; i < count; i++)
		{
			Unit unit = _units[i];
			if (unit == null)
			{
				continue;
			}
			var others = new List<Unit>();
			// otherIndices runs in step with others, so a matched unit's original slot can be
			// found from its place in others.
			var otherIndices = new List<int>();
			for (int j = 0; j < count; j++)
			{
				if (j != i && _units[j] != null)
				{
					others.Add(_units[j]);
					otherIndices.Add(j);
				}
			}
			for (int s = 0; s < unit.connectSkills.Length; s++)
			{
				if (unit.connectSkills[s] == 0)
				{
					continue;
				}
				Unit[] matched = ed.ConnectSkillMatch(unit.connectSkills[s], others.ToArray());
				if (matched.Length < 1)
				{
					continue;
				}
				var value = new InfiniteScrollCommonTeamConnectSkillList.ItemValue();
				value.connectSkillNo = s;
				value.connectSkillId = unit.connectSkills[s];
				// The owning unit always comes first, followed by each matched unit with its slot
				// in _units.
				value.unitIndices = new List<int> { i };
				value.units = new List<Unit> { unit };
				foreach (Unit m in matched)
				{
					value.unitIndices.Add(otherIndices[others.IndexOf(m)]);
					value.units.Add(m);
				}
				itemValues.Add(value);
			}
		}

		titleLabel.text = ed.GetLanguageData(_type == CommonManager.TeamConnectSkillDetailType.TeamFront ? "common_name_726" : "common_name_725");
		countLabel.text = itemValues.Count.ToString();
		if (infiniteScrollCommonTeamConnectSkillList != null)
		{
			infiniteScrollCommonTeamConnectSkillList.Initialize(itemValues);
		}
	}
}
