/*
 * Draws one unit icon from character data, or clears it to an empty slot, and handles dragging
 * slots to swap them on the league team screen. All EditUnitData overloads end in the full
 * overload. It hides every optional part through ResetParts, turns on only the parts asked for,
 * then loads the face texture and raises its depth in OnIconLoaded. The fields id, charaNo and
 * charaData mirror what is shown, and SetEject zeroes them. During a drag, OnTriggerEnter and
 * OnTriggerExit track the slot under the icon, and OnPress swaps the two through ExternalData on
 * release.
 */
using UnityEngine;

/// <summary>
/// ユニットアイコン: キャラの顔画像 (iconTexture) をレア度の背景・枠、並び替えの種類に応じた値 (レベル・属性)、
/// 個数、リーダー印・フレンド印と共に出す。空き枠 (SetEject / EjectIcon)、追加枠 (AddMultiIcon)、
/// 使えない色 (SetDisableColor) も出す。名前は並びの番号 (ExternalData がドラッグ中の判定に使う)。
/// </summary>
public class UnitIconBase : InfiniteScrollItemBase
{
	/// <summary>顔画像を読み込む</summary>
	public UnitIconLoader iconLoader;
	/// <summary>レア度の背景 (空き枠では隠す)</summary>
	public UISprite iconBgSprite;
	/// <summary>レア度の枠</summary>
	public UISprite frameSprite;
	/// <summary>属性アイコン</summary>
	public UISprite attrSprite;
	/// <summary>並び替えの種類に応じた値 (レベル)</summary>
	public UILabel sortValueLabel;
	/// <summary>個数</summary>
	public UILabel numLabel;
	/// <summary>リーダー印</summary>
	public GameObject leaderIcon;
	/// <summary>フレンド印</summary>
	public GameObject friendIcon;
	/// <summary>空き枠 (外した枠) の印</summary>
	public GameObject ejectObj;
	/// <summary>追加できる枠の印</summary>
	public GameObject addMultiObj;
	/// <summary>コネクトスキル成立のお知らせ</summary>
	public GameObject connectSkillNoticeObj;
	/// <summary>タップを受けるコライダー</summary>
	public BoxCollider iconCollider;

	/// <summary>表示中のユニットID (空き枠は 0)</summary>
	[System.NonSerialized]
	public uint id;
	/// <summary>表示中のキャラNo (所持キャラでない・空き枠は 0)</summary>
	[System.NonSerialized]
	public ulong charaNo;
	/// <summary>表示中のキャラデータ (空き枠は null)</summary>
	[System.NonSerialized]
	public Net.CharaUnitData charaData;

	/// <summary>リーグの並び替え中、ドラッグ中のアイコンが重なっている枠のアイコン</summary>
	UnitIconBase swapIconBase;

	/// <summary>
	/// Multiplied into the texture, background and frame colours: 40% brightness with full alpha.
	/// </summary>
	static readonly Color DisableColor = new Color(0.4f, 0.4f, 0.4f, 1f);

	/// <summary>顔画像を出すテクスチャ (生成側が作って渡す)</summary>
	public UITexture iconTexture
	{
		get
		{
			// Null when no loader is attached, and then the setter does nothing.
			if (iconLoader) return iconLoader.texture;
			else return null;
		}
		set { if (iconLoader) iconLoader.texture = value; }
	}

	public override void Awake()
	{
		base.Awake();
		// A loader is added at run time when none was assigned, so later code can use iconLoader.
		if (iconLoader == null) iconLoader = gameObject.AddComponent<UnitIconLoader>();
	}

	/// <summary>ユニットマスターから出す (個数・並び替え表示なし)</summary>
	public Unit EditUnitData(Unit _unit)
	{
		// A master-data Unit is wrapped as CharaData so that every overload shares one drawing
		// path.
		return EditUnitData(new Net.CharaData(_unit));
	}

	/// <summary>報酬のユニットを出す</summary>
	public Unit EditUnitData(RewardCommon.Unit _unit)
	{
		return EditUnitData(new Net.CharaData(_unit));
	}

	/// <summary>キャラデータを表示だけする</summary>
	public Unit EditUnitData(Net.CharaUnitData _charaData)
	{
		// Tappable, with no leader mark and every optional part off.
		return EditUnitData(true, true, false, _charaData);
	}

	/// <summary>
	/// キャラデータを出す。ユニットが読み込まれていなければ空き枠にして null を返す。
	/// </summary>
	/// <param name="isActive">タップを受けるか</param>
	/// <param name="isSetOnly">表示するだけか</param>
	/// <param name="isDisplayLeaderIcon">リーダー印を出すか</param>
	/// <param name="unitData">キャラデータ</param>
	/// <param name="is_display_num">個数を出すか (2 個以上なら常に出す)</param>
	/// <param name="is_display_face_feature">属性を出すか</param>
	/// <param name="sortType">並び替えの種類 (レベル順ならレベル、属性順なら属性を出す)</param>
	/// <param name="friendData">フレンドのキャラならそのフレンド</param>
	/// <param name="frontUnit">前に並ぶユニット (コネクトスキルのお知らせは呼び出し側が出す)</param>
	/// <param name="num">個数</param>
	public Unit EditUnitData(bool isActive, bool isSetOnly, bool isDisplayLeaderIcon, Net.CharaUnitData unitData,
		bool is_display_num = false, bool is_display_face_feature = false, SortType sortType = SortType.None,
		Net.FriendData friendData = null, Unit frontUnit = null, uint num = 1)
	{
		// An id below 1, a missing unit table, or an id absent from that table clears the icon to
		// an empty slot without the eject mark. It then returns null, so callers must check the
		// result.
		if (unitData == null || unitData.chara_id < 1 || ed.units == null || !ed.units.ContainsKey(unitData.chara_id))
		{
			SetEject(false);
			return null;
		}

		Unit unit = ed.GetUnit(unitData.chara_id);
		// Only CharaData carries chara_no; any other CharaUnitData leaves charaNo at 0.
		Net.CharaData chara = unitData as Net.CharaData;

		id = unitData.chara_id;
		charaNo = chara != null ? chara.chara_no : 0;
		charaData = unitData;

		// Everything is hidden first, so no part from the previously drawn unit survives a redraw.
		ResetParts();
		iconBgSprite.enabled = true;
		// For example, rare 3 gives icon_bg_rare_3 and icon_frame_rare_3.
		iconBgSprite.spriteName = string.Format("icon_bg_rare_{0}", unit.rare);
		frameSprite.gameObject.SetActive(true);
		frameSprite.spriteName = string.Format("icon_frame_rare_{0}", unit.rare);
		iconCollider.enabled = isActive;

		leaderIcon.SetActive(isDisplayLeaderIcon);
		friendIcon.SetActive(friendData != null);

		if (sortType == SortType.Level)
		{
			sortValueLabel.gameObject.SetActive(true);
			sortValueLabel.text = string.Format("Lv{0}", unitData.chara_level);
		}
		// The attribute shows either under attribute sort or when asked for directly. unit.attr
		// indexes the icon name list, so it must lie within that list.
		if (sortType == SortType.Attribute || is_display_face_feature)
		{
			attrSprite.gameObject.SetActive(true);
			attrSprite.spriteName = GameConfig.mainAttrIconLargeNameList[unit.attr];
		}
		// A count above 1 always shows, even when is_display_num is false. The text is the
		// localized prefix followed by the number, so num 3 ends in 3.
		if (is_display_num || num > 1)
		{
			numLabel.gameObject.SetActive(true);
			numLabel.text = string.Format("{0}{1}", ed.GetLanguageData("common_name_463"), num);
		}

		// OnIconLoaded runs when this load finishes and puts the face one depth above the
		// background.
		iconLoader.LoadIconTexture(unit.iconImageId, OnIconLoaded);
		return unit;
	}

	/// <summary>顔画像を背景の上に重ねる</summary>
	void OnIconLoaded()
	{
		iconTexture.depth = iconBgSprite.depth + 1;
	}

	/// <summary>
	/// 空き枠にする: 表示中のキャラを外して見た目を空にする。_index が 0 以上ならその番号を名乗る。
	/// </summary>
	/// <param name="value">空き枠の印を出すか</param>
	public void SetEject(bool value, int _index = -1)
	{
		id = 0;
		charaNo = 0;
		charaData = null;
		// OnPress reads this name back with int.Parse as the slot index.
		if (_index >= 0)
		{
			name = _index.ToString();
		}
		EjectIcon(value);
	}

	/// <summary>
	/// 見た目を空にする (顔画像・背景・枠・表示を隠す)。value なら空き枠の印を出す。
	/// </summary>
	public void EjectIcon(bool value)
	{
		ResetParts();
		// The face is cleared through the loader with image id 0, and only when a texture is
		// attached.
		if (iconTexture != null)
		{
			iconLoader.LoadIconTexture(0, OnIconLoaded);
		}
		iconBgSprite.enabled = false;
		frameSprite.gameObject.SetActive(false);
		// The collider goes off so an empty slot takes no taps; AddMultiIcon turns it back on
		// afterwards.
		iconCollider.enabled = false;
		ejectObj.SetActive(value);
	}

	/// <summary>空き枠に「追加」の印を出す</summary>
	public void AddMultiIcon()
	{
		// SetEject must run first, because it would otherwise hide addMultiObj and disable the
		// collider again.
		SetEject(false);
		addMultiObj.SetActive(true);
		iconCollider.enabled = true;
	}

	/// <summary>アイコンを片付ける (同じ場所に作り直す前に呼ぶ)</summary>
	public void DisableIcon()
	{
		// Deactivating first hides the icon at once, since Destroy takes effect only at the end of
		// the frame.
		gameObject.SetActive(false);
		Destroy(gameObject);
	}

	/// <summary>使えないキャラの色 (暗く) にするか戻す</summary>
	public void SetDisableColor(bool value)
	{
		// Only the texture, background and frame are dimmed; labels and marks keep their colours.
		Color color = value ? DisableColor : Color.white;
		if (iconTexture != null)
		{
			iconTexture.color = color;
		}
		iconBgSprite.color = color;
		frameSprite.color = color;
	}

	/// <summary>コネクトスキル成立のお知らせを出すか</summary>
	public void SetConnectSkillNoticeObj(bool value)
	{
		connectSkillNoticeObj.SetActive(value);
	}

	/// <summary>
	/// リーグの並び替え中: 押すとドラッグ中のアイコンにし (動かすのはリーグ画面)、離すと重なった枠と入れ替えて表示し直す
	/// </summary>
	void OnPress(bool isDown)
	{
		LeagueBrigadeListItem listItem = GetComponentInParent<LeagueBrigadeListItem>();
		// Dragging works only inside a league team item whose team is in change-position mode.
		// Anywhere else the press is ignored.
		if (listItem == null || !listItem.mpb.leaguePageManager.brigadeTeams[listItem.teamIndex].isChangePosition) return;
		if (isDown)
		{
			// On press the icon is registered with ExternalData as the dragged icon; moving it is
			// left to the league screen.
			ed.AddSelectUnitIconBases(this);
			return;
		}
		// With a slot under the icon at release, both units are queued as selections, using their
		// slot names plus one as positions. ChangeLeagueTeamLocation then swaps them; for example,
		// names 0 and 2 give positions 1 and 3. The selections are cleared before and after, so no
		// stale selection takes part and none is left behind.
		if (swapIconBase != null)
		{
			ed.ClearAllSelectCharaData();
			ed.AddSelectCharaData(id, 0, charaNo, int.Parse(name) + 1);
			ed.AddSelectCharaData(swapIconBase.id, 0, swapIconBase.charaNo, int.Parse(swapIconBase.name) + 1);
			ed.ChangeLeagueTeamLocation();
			ed.ClearAllSelectCharaData();
			ed.isMemberChangeConnectSkillAnimFlag = ed.isMemberChange = true;
			swapIconBase = null;
		}
		ed.RemoveSelectUnitIconBases(this);
		// The Rigidbody is removed and the icon returns to its slot's origin before every item is
		// redrawn from the new order.
		Destroy(GetComponent<Rigidbody>());
		transform.localPosition = Vector3.zero;
		listItem.mpb.leaguePageManager.ResetAllItems();
	}

	/// <summary>ドラッグ中に他の枠のアイコンに重なった</summary>
	void OnTriggerEnter(Collider other)
	{
		// Only the dragged icon records what it overlaps. The parent lookup lets a child collider
		// stand for its icon.
		if (ed.IsDragPosition(this)) swapIconBase = other.GetComponentInParent<UnitIconBase>();
	}

	/// <summary>重なっていた枠のアイコンから離れた</summary>
	void OnTriggerExit(Collider other)
	{
		// Leaving any other icon keeps the current target; only leaving the recorded one clears
		// it.
		if (swapIconBase == other.GetComponentInParent<UnitIconBase>()) swapIconBase = null;
	}

	/// <summary>キャラごとの表示を全て隠す</summary>
	void ResetParts()
	{
		sortValueLabel.gameObject.SetActive(false);
		attrSprite.gameObject.SetActive(false);
		numLabel.gameObject.SetActive(false);
		leaderIcon.SetActive(false);
		friendIcon.SetActive(false);
		ejectObj.SetActive(false);
		addMultiObj.SetActive(false);
		connectSkillNoticeObj.SetActive(false);
	}
}
