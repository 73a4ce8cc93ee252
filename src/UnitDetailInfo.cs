/*
 * Shows a unit's info panel with an icon, a status block and an optional contents object for the
 * current screen. Initialize builds the icon once, wires its click to OnClickIcon, and refreshes
 * the icon and status on every call. SetIconClickCallBack decides whether the icon reacts and
 * whether it plays a sound. If it is called before the first Initialize, the callback is stored
 * but the collider is left untouched; Initialize passes whether a callback is set as the first
 * argument to EditUnitData.
 */
using UnityEngine;
using Net;

/// <summary>
/// ユニットの情報欄 (合成画面の強化するユニット、リーグのフレンド詳細など): アイコンとステータス、
/// 種類ごとの中身 (合成なら合成の見込み) を出す。アイコンを押した時の処理を差し替えられる
/// </summary>
public class UnitDetailInfo : MonoBehaviour
{
	/// <summary>どの画面の情報欄か</summary>
	public enum UnitDetailType
	{
		Normal,
		Mix,
	}

	/// <summary>レベル最大の文字色</summary>
	public static readonly Color LevelMaxColor = UnitDetailStatus.levelMax_Color;
	/// <summary>限界突破したユニットのレベルの文字色</summary>
	public static readonly Color ExLimitColor = UnitDetailStatus.PlusvalueNotMax_Color;

	public GameObject unitIconPrefab;
	public GameObject unitIconTexturePrefab;
	public Transform unitIconAnchor;
	public UnitDetailStatus status;
	public Transform contentsAnchor;		// 種類ごとの中身を置く所

	[System.NonSerialized]
	public UnitDetailType detailType;

	UnitIconBase unitIcon;
	GameObject contents;
	System.Action iconClickCallBack;
	bool isIconClickSE;

	static ExternalData ed { get { return SingleObject<ExternalData>.instance; } }

	public void Initialize(CharaData _charaData, UnitDetailType _type)
	{
		Initialize(_charaData, null, _type);
	}

	/// <summary>
	/// _contentsPrefab の中身は最初の1回だけ作る
	/// </summary>
	public void Initialize(CharaData _charaData, GameObject _contentsPrefab, UnitDetailType _type)
	{
		detailType = _type;
		if (unitIcon == null)
		{
			unitIcon = ResourceManager.CreateObject<UnitIconBase>(unitIconPrefab, unitIconAnchor);
			unitIcon.iconTexture = ResourceManager.CreateObject<UITexture>(unitIconTexturePrefab, unitIcon.transform);
			UIButton iconButton = unitIcon.GetComponent<UIButton>();
			if (iconButton == null)
			{
				iconButton = unitIcon.gameObject.AddComponent<UIButton>();
			}
			// EventDelegate.Set replaces any onClick handlers the prefab's button already had,
			// leaving OnClickIcon as the only one.
			EventDelegate.Set(iconButton.onClick, OnClickIcon);
		}
		// The contents object is created only once, so a later Initialize with a different prefab
		// keeps the first contents.
		if (contents == null && _contentsPrefab != null)
		{
			contents = NGUITools.AddChild(contentsAnchor.gameObject, _contentsPrefab);
		}
		unitIcon.EditUnitData(iconClickCallBack != null, true, false, _charaData, false, true);
		status.Initialize(_charaData, () => { });
	}

	/// <summary>
	/// アイコンを押した時の処理。_isEnable が false なら押せない。_isPlaySE なら押した時に選択音を鳴らす
	/// </summary>
	public void SetIconClickCallBack(bool _isEnable, System.Action _callBack, bool _isPlaySE)
	{
		// A disabled icon stores null, so OnClickIcon returns early even if a click still arrives.
		iconClickCallBack = _isEnable ? _callBack : null;
		isIconClickSE = _isPlaySE;
		if (unitIcon != null)
		{
			unitIcon.iconCollider.enabled = iconClickCallBack != null;
		}
	}

	/// <summary>アイコンが押された</summary>
	public void OnClickIcon()
	{
		if (iconClickCallBack == null)
		{
			return;
		}
		if (isIconClickSE)
		{
			SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, ed.getSEVolume);
		}
		iconClickCallBack();
	}

	/// <summary>
	/// 限界突破したユニットのレベル表示の色: 突破を使い切ってレベル最大ならレベル最大の色、それ以外は突破の色 (区切りの / は常に突破の色)
	/// </summary>
	public static void ColorChangeCharacStatus_ExLimit(CharaData _charaData, UILabel _label, bool _isSlash)
	{
		Unit unit = ed.GetUnit(_charaData.chara_id, ed.paramMode);
		// Maximum colour requires all three: not the slash, every break used, and a level at or
		// above the cap for that break count. For example, with exLimitMax 4 and a cap of 90,
		// count 4 at level 90 gets LevelMaxColor, while count 3 gets ExLimitColor.
		bool isMax = !_isSlash && _charaData.exlimit_count >= unit.exLimitMax && _charaData.chara_level >= unit.GetMaxLevel(_charaData);
		_label.color = isMax ? LevelMaxColor : ExLimitColor;
	}
}
