/*
 * Lists the units that can pair with the header's unit, one tab per connect skill, in the shared
 * scroll list. SetHeader stores the unit, hides the tabs whose slot has no skill and always opens
 * tab 0. SelectTab and OnClickTab read that stored unit, so SetHeader must run before them.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 連携スキルの相手になるユニット一覧を、元のキャラの連携スキルごとのタブで切り替える見出し。
/// タブ n を押すと、n 番目の連携スキルで連携できるユニットを下のリストに出す。
/// </summary>
public class UnitDetailTabUnitWindowHeader : UnitDetailUnitWindowHeader
{
	/// <summary>タブのボタン (添字が連携スキルの番号)</summary>
	public CommonButtonSetting[] tabButtons = new CommonButtonSetting[0];

	/// <summary>タブで切り替えるリスト</summary>
	[System.NonSerialized]
	public InfiniteScrollCommonUnitList infiniteScrollCommonUnitList;

	Unit unit;

	public override void SetHeader(uint _unitId)
	{
		base.SetHeader(_unitId);
		unit = ed.GetUnit(_unitId);
		for (int i = 0; i < tabButtons.Length; i++)
		{
			// A tab past the end of connectSkills, or on a slot holding 0, has no skill. For
			// example, connectSkills {12, 0} with three tabs shows only tab 0.
			bool hasSkill = i < unit.connectSkills.Length && unit.connectSkills[i] != 0;
			tabButtons[i].gameObject.SetActive(hasSkill);
		}
		SelectTab(0);
	}

	/// <summary>タブ _index の連携スキルで連携できるユニットをリストに出す</summary>
	public void SelectTab(int _index)
	{
		for (int i = 0; i < tabButtons.Length; i++)
		{
			tabButtons[i].ChangeGrayOutMode(i != _index);
		}
		List<Unit> units = new List<Unit>();
		if (_index < unit.connectSkills.Length && unit.connectSkills[_index] != 0)
		{
			foreach (Unit other in ed.units.Values)
			{
				// Each other unit is tested on its own against the skill, and the header's own
				// unit is skipped. An empty list is still passed on, so the old entries are
				// replaced.
				if (other.id != unit.id && ed.ConnectSkillMatch(unit.connectSkills[_index], new Unit[] { other }).Length > 0)
				{
					units.Add(other);
				}
			}
		}
		infiniteScrollCommonUnitList.Initialize(units);
	}

	/// <summary>タブのボタンから (ボタンの名前がタブの番号)</summary>
	public void OnClickTab(GameObject _button)
	{
		int index;
		// A button whose name is not a number is ignored and plays no sound.
		if (int.TryParse(_button.name, out index))
		{
			SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, ed.getSEVolume);
			SelectTab(index);
		}
	}
}
