/*
 * Fills one recycled row of the connect-skill list. SetItemData looks up the skill by id, writing
 * its name and its effect with script parameters filled in, or blanking both when the id is
 * unknown. It then shows one unit icon per unit, creating icons only when the row has fewer than
 * needed and hiding surplus ones, renames each icon to the unit's team index and repositions the
 * grid.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 連携スキル一覧の1行の中身: 連携スキルの名前と効果、連携するユニットのアイコン。
/// 行 (InfiniteScrollCommonTeamConnectSkillListItem) から SetItemData で行データを受け取る。
/// </summary>
public class CommonTeamConnectSkillListItem : MonoBehaviour
{
	/// <summary>For quick access to EXTERNAL DATA.</summary>
	public ExternalData ed { get { return SingleObject<ExternalData>.instance; } }

	public UILabel nameLabel;
	public UILabel effectLabel;

	public GameObject unitIconBasePrefab;
	public GameObject unitIconTexturePrefab;
	/// <summary>ユニットアイコンを並べるグリッド</summary>
	public UIGrid unitGrid;

	/// <summary>作ったアイコン (行が使い回されるので次の行データでも使う)</summary>
	List<UnitIconBase> unitIcons = new List<UnitIconBase>();

	/// <summary>
	/// 行データを出す。アイコンはチームの並びの番号を名乗る。
	/// </summary>
	public void SetItemData(InfiniteScrollCommonTeamConnectSkillListItem.CommonTeamConnectSkillListItemData _data)
	{
		// Icons in unitIcons are only ever added, never destroyed, so a row keeps as many as its
		// largest unit set needed.
		ConnectSkill connectSkill = ed.GetConnectSkillData(_data.connectSkillId);
		if (connectSkill != null)
		{
			nameLabel.text = ed.GetLanguageData(connectSkill.nameLangId);
			// The effect language string is treated as a format pattern whose placeholders take
			// the parameters from secondScript.
			effectLabel.text = string.Format(ed.GetLanguageData(connectSkill.effectLangId), ed.GetScriptParams(connectSkill.secondScript));
		}
		else
		{
			nameLabel.text = string.Empty;
			effectLabel.text = string.Empty;
		}

		for (int i = 0; i < _data.units.Count; i++)
		{
			// Worked example: with 3 icons and a row of 2 units, icons 0 and 1 are reused and icon
			// 2 is hidden; a later row of 4 units reuses all three and creates one.
			if (unitIcons.Count <= i)
			{
				UnitIconBase icon = ResourceManager.CreateObject<UnitIconBase>(unitIconBasePrefab, unitGrid.transform);
				icon.iconTexture = ResourceManager.CreateObject<UITexture>(unitIconTexturePrefab, icon.transform);
				unitIcons.Add(icon);
			}
			unitIcons[i].gameObject.SetActive(true);
			unitIcons[i].EditUnitData(_data.units[i]);
			// unitIndices must have at least as many entries as units, since it is indexed with
			// the same i.
			unitIcons[i].name = _data.unitIndices[i].ToString();
		}
		for (int i = _data.units.Count; i < unitIcons.Count; i++)
		{
			unitIcons[i].gameObject.SetActive(false);
		}
		// Runs after every icon is updated so the layout matches this row.
		unitGrid.Reposition();
	}
}
