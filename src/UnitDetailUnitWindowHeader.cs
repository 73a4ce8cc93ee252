/*
 * Fills a header with a unit's icon and its localized name, both looked up through the shared
 * ExternalData instance.
 */
using UnityEngine;

/// <summary>
/// 連携スキルの相手になるユニット一覧の見出し: 元のキャラのアイコンと名前。
/// </summary>
public class UnitDetailUnitWindowHeader : MonoBehaviour
{
	/// <summary>For quick access to EXTERNAL DATA.</summary>
	public ExternalData ed { get { return SingleObject<ExternalData>.instance; } }

	public GameObject unitIconBasePrefab;
	public GameObject unitIconTexturePrefab;
	public Transform unitIconAnchor;
	public UILabel nameLabel;

	UnitIconBase unitIconBase;

	/// <summary>ユニットID _unitId のキャラを出す</summary>
	public virtual void SetHeader(uint _unitId)
	{
		Unit unit = ed.GetUnit(_unitId);
		// The icon and its texture are made from the prefabs on the first call only. Later
		// SetHeader calls redraw the same icon.
		if (unitIconBase == null)
		{
			unitIconBase = ResourceManager.CreateObject<UnitIconBase>(unitIconBasePrefab, unitIconAnchor);
			unitIconBase.iconTexture = ResourceManager.CreateObject<UITexture>(unitIconTexturePrefab, unitIconBase.transform);
		}
		unitIconBase.EditUnitData(unit);
		nameLabel.text = ed.GetLanguageData(unit.langId);
	}
}
