/*
 * Fills a unit detail block with the unit's icon and the chakra costs of its skill and secret,
 * using the unit's master data in ed.paramMode, not the battle mode used by the battle plate. The
 * icon loads through a coroutine owned by this component, so the load stops if the component is
 * destroyed or its GameObject is deactivated.
 */
using UnityEngine;
using AssetBundleResource;

/// <summary>
/// ユニット詳細で出すアイコンとチャクラ（スキル・奥義に要る量）の表示
/// </summary>
public class UnitChakuraGauge : MonoBehaviour
{
	public UITexture icon;
	public UILabel skillChakra;
	public UILabel secretChakra;

	public void Initialize(Net.CharaData data)
	{
		ExternalData ed = SingleObject<ExternalData>.instance;
		Unit unit = ed.GetUnit(data.chara_id, ed.paramMode);
		// A secret costs twice the chakra of a skill.
		if(skillChakra) { skillChakra.text = unit.chakuraMax.ToString(); }
		if(secretChakra) { secretChakra.text = (unit.chakuraMax * 2).ToString(); }
		if(icon) {
			StartCoroutine(ABRManager.instance.LoadUnitIconTextureCoroutine(unit.iconImageId, true, tex => {
				if(icon) { icon.mainTexture = tex; }
			}));
		}
	}
}
