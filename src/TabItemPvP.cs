/*
 * Switches the arena lineup between its parameter and field skill views. Only the matching tab is
 * made active, and every unit slot is told the tab type.
 */
using UnityEngine;

/// <summary>
/// アリーナ編成のタブ (パラメータ・フィールドスキル): 選ばれたタブを明るくし、ユニット枠の表示を切り替える
/// </summary>
public class TabItemPvP : MonoBehaviour
{
	public UnitDetailTab parameterTab;
	public UnitDetailTab fieldSkillTab;
	public ArenaLocationListItemUnit[] itemUnits = new ArenaLocationListItemUnit[3];

	public void SetState(ExternalData.TabItemTypePvPLocation _tabItemType)
	{
		parameterTab.SetActive(_tabItemType == ExternalData.TabItemTypePvPLocation.Parameter);
		fieldSkillTab.SetActive(_tabItemType == ExternalData.TabItemTypePvPLocation.FieldSkill);
		// Every slot in itemUnits must be assigned. The array holds three slots by default.
		foreach (ArenaLocationListItemUnit itemUnit in itemUnits)
		{
			itemUnit.SetTabItem(_tabItemType);
		}
	}
}
