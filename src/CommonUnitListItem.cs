/*
 * Fills one recycled row of the unit list. The icon and its texture are created under the anchor
 * on the first SetItemData and reused after that, and both name labels come from the unit's two
 * language ids.
 */
using UnityEngine;

/// <summary>
/// ユニット一覧の1行の中身: ユニットのアイコンと名前 (2 行)。
/// 行 (InfiniteScrollCommonUnitListItem) から SetItemData で行データを受け取る。
/// </summary>
public class CommonUnitListItem : MonoBehaviour
{
	/// <summary>For quick access to EXTERNAL DATA.</summary>
	public ExternalData ed { get { return SingleObject<ExternalData>.instance; } }

	public GameObject unitIconBasePrefab;
	public GameObject unitIconTexturePrefab;
	public Transform unitIconAnchor;

	public UILabel nameLabel;
	public UILabel name2Label;

	/// <summary>
	/// Created lazily on the first SetItemData and kept for the life of this object.
	/// </summary>
	UnitIconBase unitIconBase;

	/// <summary>行データのユニットを出す</summary>
	public void SetItemData(InfiniteScrollCommonUnitListItem.CommonUnitListItemData _data)
	{
		if (unitIconBase == null)
		{
			unitIconBase = ResourceManager.CreateObject<UnitIconBase>(unitIconBasePrefab, unitIconAnchor);
			unitIconBase.iconTexture = ResourceManager.CreateObject<UITexture>(unitIconTexturePrefab, unitIconBase.transform);
		}
		unitIconBase.EditUnitData(_data.unit);
		// _data.unit must be non-null; it is dereferenced for the icon and both names.
		nameLabel.text = ed.GetLanguageData(_data.unit.langId);
		name2Label.text = ed.GetLanguageData(_data.unit.langId2);
	}
}
