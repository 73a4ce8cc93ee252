/*
 * Sets the header of the connect-skill list: the unit's icon and its translated name. The icon
 * object and its texture child are created on the first SetHeader and reused afterwards, so later
 * calls only refresh them for another unit.
 */
using UnityEngine;

/// <summary>
/// キャラ詳細から開く連携スキル一覧の見出し: そのキャラのアイコンと名前。
/// </summary>
public class UnitDetailConnectSkillWindowHeader : MonoBehaviour
{
	/// <summary>For quick access to EXTERNAL DATA.</summary>
	public ExternalData ed { get { return SingleObject<ExternalData>.instance; } }

	public GameObject unitIconBasePrefab;
	public GameObject unitIconTexturePrefab;
	public Transform unitIconAnchor;
	public UILabel nameLabel;

	UnitIconBase unitIconBase;

	public void SetHeader(Unit _unit)
	{
		if (unitIconBase == null)
		{
			unitIconBase = ResourceManager.CreateObject<UnitIconBase>(unitIconBasePrefab, unitIconAnchor);
			unitIconBase.iconTexture = ResourceManager.CreateObject<UITexture>(unitIconTexturePrefab, unitIconBase.transform);
		}
		unitIconBase.EditUnitData(_unit);
		// The name comes from a lookup by langId, not from nameJP.
		nameLabel.text = ed.GetLanguageData(_unit.langId);
	}
}
