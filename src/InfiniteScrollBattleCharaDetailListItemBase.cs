/*
 * Shows one connect skill's name and effect, resolving their language ids through ExternalData and
 * skipping unassigned labels.
 */
using UnityEngine;

/// <summary>
/// バトル中のキャラ詳細の連携スキル一覧の一行
/// </summary>
public class InfiniteScrollBattleCharaDetailListItemBase : MonoBehaviour
{
	public UILabel nameLabel;
	public UILabel effectLabel;

	public void SetConnectSkill(ConnectSkill skill)
	{
		ExternalData ed = SingleObject<ExternalData>.instance;
		if(nameLabel) { nameLabel.text = ed.GetLanguageData(skill.nameLangId); }
		if(effectLabel) { effectLabel.text = ed.GetLanguageData(skill.effectLangId); }
	}
}
