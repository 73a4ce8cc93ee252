/*
 * One card slot that owns a unit icon and six stat labels. CreateUnitIcon builds the icon and its
 * texture under unitIconAnchor the first time. ResetState blanks the labels and hides the icon's
 * connect skill notice, so the slot can be reused.
 */
using UnityEngine;

/// <summary>
/// 編成カードの1枠: ユニットアイコン (unitIconAnchor の下に作る) と、そのユニットの値 (HP・攻撃・リーチ・コスト・運・素早さ) のラベル。
/// </summary>
public class ListItemUnitBase : MonoBehaviour
{
	/// <summary>For quick access to EXTERNAL DATA.</summary>
	public ExternalData ed { get { return SingleObject<ExternalData>.instance; } }

	public GameObject unitIconBasePrefab;
	public GameObject unitIconTexturePrefab;

	/// <summary>アイコンを置く場所</summary>
	public GameObject unitIconAnchor;
	/// <summary>値のラベルの親</summary>
	public GameObject ParamterParent;
	/// <summary>値以外 (フィールドスキルなど) の親</summary>
	public GameObject OtherParent;

	public UILabel HpValue;
	public UILabel AttackValue;
	public UILabel ReachValue;
	public UILabel CostValue;
	public UILabel LuckValue;
	public UILabel speedValue;

	/// <summary>この枠のユニットアイコン (CreateUnitIcon で作る)</summary>
	[System.NonSerialized]
	public UnitIconBase unitIconBase;

	/// <summary>コネクトスキルのお知らせを出すアイコンのオブジェクト</summary>
	[System.NonSerialized]
	public GameObject connectSkillNoticeObj;

	/// <summary>
	/// まだ無ければユニットアイコンを作る。アイコンは枠の番号を名乗る。
	/// </summary>
	public void CreateUnitIcon(int _index)
	{
		// Later calls keep the existing icon and only rename it, so calling again on each refresh
		// makes no duplicates.
		if (unitIconBase == null)
		{
			unitIconBase = ResourceManager.CreateObject<UnitIconBase>(unitIconBasePrefab, unitIconAnchor.transform);
			unitIconBase.iconTexture = ResourceManager.CreateObject<UITexture>(unitIconTexturePrefab, unitIconBase.transform);
			// The notice object is the icon's own GameObject.
			connectSkillNoticeObj = unitIconBase.gameObject;
		}
		unitIconBase.name = _index.ToString();
	}

	/// <summary>
	/// 値のラベルを空にし、コネクトスキルのお知らせを消す
	/// </summary>
	public virtual void ResetState()
	{
		HpValue.text = string.Empty;
		AttackValue.text = string.Empty;
		ReachValue.text = string.Empty;
		CostValue.text = string.Empty;
		LuckValue.text = string.Empty;
		speedValue.text = string.Empty;
		// Skipped while no icon exists yet, so ResetState may run before CreateUnitIcon.
		if (unitIconBase != null)
		{
			unitIconBase.SetConnectSkillNoticeObj(false);
		}
	}
}
