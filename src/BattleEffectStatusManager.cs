/*
 * Shows a unit's active buffs and debuffs as a row or column of icons and works out which icon a
 * touch is over. SetAllEffectStatuses clears the shown set, then asks GetEffectStatus for each
 * buff type in a fixed order. Types with a positive turn count get an icon, made once per type and
 * kept in effectStatuses, and are appended to statuses. UpdateIcon centres the icons on this
 * object and sizes popupCollider to cover them. A few types also go into timerEffects, so
 * LeagueUpdate can tick them and drop expired icons. Touch handlers turn the pointer into an index
 * into statuses using the same spacing, then send onPressFunction or onReleaseFunction to
 * eventTarget through SendMessage.
 */
using UnityEngine;
using System.Collections.Generic;

public class BattleEffectStatusManager : MonoBehaviour
{
	/// <summary>
	/// Layout axis, taken from grid.arrangement in Awake; it picks the placement vector in
	/// UpdateIcon and which hit test and popup placement the touch handlers use. None remains when
	/// the arrangement is neither Horizontal nor Vertical.
	/// </summary>
	public enum Direction
	{
		None,
		UpDown,		// 上下
		LeftRight,	// 左右
	}

	/// <summary>
	/// Distance between icon centres and the size of one icon cell, in the same local units used
	/// for icon positions and collider size.
	/// </summary>
	private const float EFFECT_ICON_SIZE = 61.3f;
	/// <summary>
	/// Returned by the collider checks when the touch is outside the icon strip; OnDrag treats it
	/// as a release.
	/// </summary>
	private const int INDEX_OUT_OF_RANGE = -1;

	#region 変数

	[SerializeField]
	private BattleEffectStatus effectPrefab;
	[SerializeField]
	private BoxCollider popupCollider;
	[SerializeField]
	private GameObject eventTarget;
	[SerializeField]
	private VirtualResolution virtualResolution;
	[SerializeField]
	private string onPressFunction;
	[SerializeField]
	private string onReleaseFunction;
	[SerializeField]
	private UIGrid grid;
	
	private Popup popupWindow;
	private Direction direction;
	private CharacterUnit unit;

	/// <summary>
	/// One icon instance per buff type, reused across calls to SetAllEffectStatuses; the shown code
	/// only adds entries and resets them, it never removes one.
	/// </summary>
	private Dictionary<BattleCompute.BuffType, BattleEffectStatus> effectStatuses = new Dictionary<BattleCompute.BuffType, BattleEffectStatus>();
	/// <summary>
	/// Shown icons whose turns LeagueUpdate ticks; SetEffectStatus fills it for five specific types
	/// only.
	/// </summary>
	private List<BattleEffectStatus> timerEffects = new List<BattleEffectStatus>();
	/// <summary>
	/// Icons currently shown, in the order SetAllEffectStatuses adds them; indexes computed from a
	/// touch point into this list.
	/// </summary>
	private BetterList<BattleEffectStatus> statuses = new BetterList<BattleEffectStatus>();

	/// <summary>
	/// Returns null instead of throwing for an index outside statuses, so INDEX_OUT_OF_RANGE (-1)
	/// or a stale selectedIndex yields no icon.
	/// </summary>
	protected BattleEffectStatus this[ int indexer ]
	{
		get 
		{ 
			if ( indexer < 0 ||  statuses.size <= indexer ) {
				return null;
			}
			return statuses[indexer]; 
		}
	}

	/// <summary>
	/// Icon count saved at the last UpdateIcon; the touch maths uses it to find the first icon's
	/// offset, so it goes stale if statuses changes without UpdateIcon.
	/// </summary>
	private int effectStatusCount { get; set; }
	/// <summary>
	/// Index of the icon under the touch, or INDEX_OUT_OF_RANGE once a drag has left the strip.
	/// </summary>
	private int selectedIndex { get; set; }

	#endregion

	#region	Unity標準関数

	/// <summary>
	/// Creates the shared popup as a child at this object's origin with unit scale, and hides it by
	/// zero alpha before any icon is pressed.
	/// </summary>
	private void Awake()
	{
		GameObject prefab = Resources.Load("Prefabs/Common/Popup") as GameObject;
		popupWindow = (Instantiate(prefab) as GameObject).GetComponent<Popup>();
		popupWindow.transform.SetParent(transform);
		popupWindow.transform.localPosition = Vector3.zero;
		popupWindow.transform.localScale = Vector3.one;
		OnReleaseEffectStatus();

		// Maps the grid arrangement to a layout axis; any other arrangement leaves direction at
		// None.
		switch( grid.arrangement ) {
		case UIGrid.Arrangement.Horizontal:
			direction = Direction.LeftRight;
			break;
		case UIGrid.Arrangement.Vertical:
			direction = Direction.UpDown;
			break;
		}
	}
	
	#endregion

	#region	関数§

	/// <summary>
	/// 全ての効果状態アイコンをセットする
	/// </summary>
	public void SetAllEffectStatuses( CharacterUnit unit )
	{
		// エフェクト表示リセット
		ResetAllEffectStatuses();

		// Stored before the SetEffectStatus calls below, which read it; the order of those calls
		// fixes each icon's slot and its touch index.
		this.unit = unit;

		// セット
		SetEffectStatus(BattleCompute.BuffType.Protect);				// 守護
		SetEffectStatus(BattleCompute.BuffType.Barrier);				// 結界

		SetEffectStatus(BattleCompute.BuffType.Slip);					// 失血

		SetEffectStatus(BattleCompute.BuffType.HealBind);				// 治封
		SetEffectStatus(BattleCompute.BuffType.AtkDown);				// 力封

		SetEffectStatus(BattleCompute.BuffType.AtkUp);					// 攻強
		
		SetEffectStatus(BattleCompute.BuffType.Bind);					// 通常封印
		SetEffectStatus(BattleCompute.BuffType.ChakraBind);				// チャクラ封印
		SetEffectStatus(BattleCompute.BuffType.SkillBind);				// スキル封印
		SetEffectStatus(BattleCompute.BuffType.ChangeBind);				// チェンジ封印

		SetEffectStatus(BattleCompute.BuffType.ScapeGoat);				// 身代わり

		SetEffectStatus(BattleCompute.BuffType.ResSlip);				// 血清自動回復
		SetEffectStatus(BattleCompute.BuffType.ResHealBind);			// 血清治確率回復

		SetEffectStatus(BattleCompute.BuffType.ResAtkDown);				// 血清力制限回復
		SetEffectStatus(BattleCompute.BuffType.ResBind);				// 血清通常封印回復
		SetEffectStatus(BattleCompute.BuffType.ResChakraBind);			// 血清チャクラ封印回復
		SetEffectStatus(BattleCompute.BuffType.ResSkillBind);			// 血清スキル封印回復
		SetEffectStatus(BattleCompute.BuffType.ResChangeBind);			// 血清チェンジ封印回復
		
		SetEffectStatus(BattleCompute.BuffType.CircleChange);			// 円環チェンジ
		SetEffectStatus(BattleCompute.BuffType.Relief);					// 解除体勢

		SetEffectStatus(BattleCompute.BuffType.SpeedUp);				// 速度絆
		SetEffectStatus(BattleCompute.BuffType.SpeedDown);				// 速度封
		SetEffectStatus(BattleCompute.BuffType.TurnHeal);				// 回復補正
		SetEffectStatus(BattleCompute.BuffType.InvalidateAtk);				// 攻撃無効
		SetEffectStatus(BattleCompute.BuffType.InvalidateSklScrt);		// 技無効
		// Runs once after all types are added, so the layout and collider reflect the final count.
		UpdateIcon();
	}

	/// <summary>
	/// エフェクト状態アイコンの表示位置を、順番にしたがって適正に更新する
	/// </summary>
	private void UpdateIcon()
	{
		// The first icon sits at -(count-1)*61.3/2 and each later one is 61.3 further on, so the
		// strip is centred on this object; with 3 icons the offsets are -61.3, 0 and 61.3.
		effectStatusCount = statuses.size;

		// 配置する位置計算
		float localPositionX = -(effectStatusCount - 1) * EFFECT_ICON_SIZE * 0.5f;

		int i = 0;
		for(i = 0; i < statuses.size; i++) {
			if (statuses[i] == null) {
				continue;
			}
			// ターン0は無視
			if (statuses[i].GetTurn() <= 0) {
				// A skipped icon keeps its old position and does not advance localPositionX, so it
				// takes no slot.
				continue;
			}

			// 場所再配置
			statuses[i].SetPosition((direction == Direction.UpDown ? Vector3.down : Vector3.right) * localPositionX);
			// In UpDown layout the offset is applied along Vector3.down, so the first icon is at
			// the top and later ones go downwards; this is why the vertical touch handlers negate
			// the Y offset.
			localPositionX += EFFECT_ICON_SIZE;
		}

		// The collider is centred on this object in X and Y and is count cells long on the layout
		// axis and one cell across. For example, 4 icons in LeftRight give 245.2 by 61.3, and Z is
		// left as it was.
		if (0 < statuses.size) {
			popupCollider.enabled = true;
			Vector3 center = popupCollider.center;
			center.x = center.y = 0f;
			popupCollider.center = center;

			Vector3 size = popupCollider.size;
			size.x = direction == Direction.UpDown ? EFFECT_ICON_SIZE : (effectStatusCount * EFFECT_ICON_SIZE);
			size.y = direction == Direction.UpDown ? (effectStatusCount * EFFECT_ICON_SIZE) : EFFECT_ICON_SIZE;
			popupCollider.size = size;
		}
		else {
			popupCollider.enabled = false;
		}
	}

	/// <summary>
	/// Ticks every timed icon and removes the expired ones, walking backwards so RemoveAt does not
	/// skip the next entry.
	/// </summary>
	public void LeagueUpdate()
	{
		for (int i = timerEffects.Count - 1; 0 <= i; --i) {
			if (UpdateEffect(timerEffects[i])) {
				timerEffects.RemoveAt(i);
			}
		}
	}

	/// <summary>
	/// Returns true only when the icon's UpdateEffectStatus reports it has run out; the icon is
	/// then reset, taken out of statuses and the layout is redone. A null entry returns false, so
	/// it stays in timerEffects.
	/// </summary>
	private bool UpdateEffect(BattleEffectStatus effect)
	{
		if (effect == null) {
			return false;
		}

		// 残りターンチェック
		if (!effect.UpdateEffectStatus()) {
			return false;
		}

		// ターン満了したものは削除
		effect.ResetEffectStatus();
		statuses.Remove(effect);
		UpdateIcon();
		return true;
	}

	/// <summary>
	/// 表示している効果状態を全て非表示にする
	/// </summary>
	private void ResetAllEffectStatuses()
	{
		// Resets every pooled icon, not only the shown ones, so icons for types the new unit lacks
		// are reset too; the pool itself is kept.
		statuses.Clear();
		foreach(BattleEffectStatus status in effectStatuses.Values) {
			status.ResetEffectStatus();
		}
		timerEffects.Clear();
	}


	/// <summary>
	/// 状態変化の効果アイコンを表示状態にして、非表示のアイコンを前に詰める
	/// </summary>
	/// <param name="buffType">セットする効果アイコンの効果状態</param>
	private void SetEffectStatus(BattleCompute.BuffType buffType)
	{
		// A null result means the unit has no turns of this type, and nothing is added.
		BattleEffectStatus status = GetEffectStatus(buffType, unit);
		if (status != null) {
			statuses.Add(status);
			// Only these five types join timerEffects, in any battle mode; their timer flag is
			// true only when the battle mode is League.
			switch( buffType ) {
			case BattleCompute.BuffType.SpeedUp:
			case BattleCompute.BuffType.SpeedDown:
			case BattleCompute.BuffType.Relief:
			case BattleCompute.BuffType.Bind:
			case BattleCompute.BuffType.SkillBind:
				timerEffects.Add( status );
				status.timer = SingleObject<ExternalData>.instance.battleMode == GameConfig.BattleMode.League;
				break;  
			default:
				status.timer = false;
				break;
			}
		}
	}

	/// <summary>
	/// 指定した効果状態を持っているか取得する
	/// </summary>
	/// <param name="buffType">取得したい効果アイコンの効果状態</param>
	/// <returns>指定した効果状態を持っていたらtrue</returns>
	private BattleEffectStatus GetEffectStatus(BattleCompute.BuffType buffType, CharacterUnit unit)
	{
		// Fills a fresh Status for this type and unit; a turn count of zero or less means the
		// effect is absent, and no icon is made or changed.
		BattleEffectStatus.Status status = new BattleEffectStatus.Status();
		BattleEffectStatus.GetEffectStatus(buffType, unit, status); 
		if (status.turn <= 0) {
			return null;
		}
		
		BattleEffectStatus effectStatus = null;
		// On first use of a type, the icon is instantiated as a child at this object's origin with
		// unit scale; later calls reuse it.
		if(!effectStatuses.ContainsKey(buffType)) {
			effectStatus = Instantiate(effectPrefab);
			SetChildTransform(transform, effectStatus.transform);
			effectStatuses.Add(buffType, effectStatus);
		} else {
			effectStatus = effectStatuses[buffType];
		}

		effectStatus.SetEffectStatus(status, unit);
		return effectStatus;
	}
	
	#endregion

	#region	イベント関数§

	/// <summary>
	/// オブジェクトが押された時に呼ばれる関数
	/// </summary>
	/// <param name="isPressed">押している時ON、離した時OFF</param>
	private void OnPress(bool isPressed)
	{
		// Without an event target, presses and releases are ignored.
		if(eventTarget == null) { return; }
		if(isPressed) { OnGrab(); }
		else { OnDrop(); }
	}

	/// <summary>
	/// 掴んだ時の処理
	/// </summary>
	private void OnGrab()
	{
        // Picks selectedIndex from the touch position, then reports the icon at that index; with
        // direction None the previous selectedIndex is reported.
        switch ( direction ) {
        case Direction.LeftRight:
            OnGrabLR();
            break;
        case Direction.UpDown:
            OnGrabUD();
            break;
        }

		OnChangeSelectItem(this[selectedIndex]);
	}

	/// <summary>
	/// 離した時の処理
	/// </summary>
	private void OnDrop()
	{
		// The release message carries no argument.
		eventTarget.SendMessage(onReleaseFunction);
	}

	/// <summary>
	/// 掴んだ時の処理（左右向き配置用）
	/// </summary>
	private void OnGrabLR()
	{
		// Moves the centre to the first icon, then rounds the touch offset to the nearest cell.
		// For example, a touch 70 units right of the first icon with cellWidth 61.3 gives
		// round(1.14) = 1. The clamp keeps presses past either end on the first or last icon.
		Vector3 centerPosition = virtualResolution.TransformToVirtual(transform.position);
		centerPosition.x += -(effectStatusCount - 1) * EFFECT_ICON_SIZE * 0.5f;
		Vector3 touchPosition = virtualResolution.GetMousePosition(Input.mousePosition);

		float offsetX = touchPosition.x - centerPosition.x;
		selectedIndex = Mathf.Clamp(Mathf.RoundToInt(offsetX / grid.cellWidth), 0, effectStatusCount - 1);
	}

	/// <summary>
	/// 掴んだ時の処理（上下向き配置用）
	/// </summary>
	private void OnGrabUD()
	{
		// Moves the centre up to the top icon, since UpdateIcon places icons downwards, and
		// negates the Y offset so the index grows downwards; the result is clamped as in OnGrabLR.
		Vector3 centerPosition = virtualResolution.TransformToVirtual(transform.position);
		centerPosition.y += (effectStatusCount - 1) * EFFECT_ICON_SIZE * 0.5f;
		Vector3 touchPosition = virtualResolution.GetMousePosition(Input.mousePosition);

		float offsetY = ( touchPosition.y - centerPosition.y ) * -1f;
		selectedIndex = Mathf.Clamp(Mathf.RoundToInt(offsetY / grid.cellHeight), 0, effectStatusCount - 1);
	}

	/// <summary>
	/// 選択中のアイテムが変わった際の処理
	/// </summary>
	private void OnChangeSelectItem(BattleEffectStatus icon)
	{
		// Plays the select sound and sends onPressFunction with the icon at selectedIndex, which
		// is null when that index is out of range.
		SingleObject<AudioManager>.instance.SEPlay("SE_1_menu_slct", 1f, false);
		eventTarget.SendMessage(onPressFunction, this[selectedIndex]);
	}

	/// <summary>
	/// 効果状態を押した時の処理
	/// </summary>
	/// <param name="icon">押した効果状態</param>
	private void OnPressEffectStatus(BattleEffectStatus icon)
	{
		// Shows the popup beside the given icon, placed by layout direction; nothing happens when
		// direction is None.
		switch( direction ) {
		case Direction.UpDown:
			ShowWindowUD(icon);
			break;
		case Direction.LeftRight:
			ShowWindowLR(icon);
			break;
		}
	}

	private void ShowWindowLR( BattleEffectStatus icon )
	{
		// Puts the popup 40 units above the icon at full alpha.
		Vector3 pos = icon.transform.localPosition;
		pos.y += 40.0f;
		popupWindow.panel.alpha = 1.0f;
		popupWindow.Initialize(icon.GetEffectStatusTitle(), icon.GetEffectStatusText(), pos, 0f, 0f);
		pos.x += 30.65f + popupWindow.Bg.width * 0.5f;
	}

	private void ShowWindowUD( BattleEffectStatus icon )
	{
		// Puts the popup 40 units left of the icon and one cell below it, but never above y = -60.
		// For example, an icon at y = -61.3 gives min(-122.6, -60) = -122.6, while one at y = 0
		// gives -60.
		Vector3 pos = icon.transform.localPosition;
		pos.x -= 40f;
		pos.y = Mathf.Min(pos.y - EFFECT_ICON_SIZE, -60f);
		popupWindow.panel.alpha = 1.0f;
		popupWindow.Initialize(icon.GetEffectStatusTitle(), icon.GetEffectStatusText(), pos, 0, 0);
	}

	private void OnDrag( Vector2 delta )
	{
		// Redoes the hit test on every drag, but acts only when the index changes: leaving the
		// strip sends a release, and moving to another icon plays the sound and reports that icon.
		int checkIndex = CheckInCollider();
		if(checkIndex == selectedIndex) { return; }
		selectedIndex = checkIndex;
		
		if(selectedIndex == INDEX_OUT_OF_RANGE) {
			OnDrop();
		}
		else {
			OnChangeSelectItem(this[selectedIndex]);
		}
	}

	private int CheckInCollider()
	{
		// Returns 0 when direction is None.
		Vector3 centerPosition = virtualResolution.TransformToVirtual(transform.position);
		Vector3 touchPosition = virtualResolution.GetMousePosition(Input.mousePosition);
		switch( direction ) {
		case Direction.LeftRight:
			return CheckInColliderLR(centerPosition, touchPosition);
		case Direction.UpDown:
			return CheckInColliderUD(centerPosition, touchPosition);
		}
		return 0;
	}

	private int CheckInColliderLR(Vector3 rootPosition, Vector3 touchPosition)
	{
		// A touch more than half a cell above or below the row rounds to a nonzero row and counts
		// as outside; otherwise the X offset from the first icon is rounded to a cell index.
		// Unlike OnGrabLR, an index past either end returns INDEX_OUT_OF_RANGE instead of being
		// clamped.
		rootPosition.x += -(effectStatusCount - 1) * EFFECT_ICON_SIZE * 0.5f;

		float offsetY = touchPosition.y - rootPosition.y;
		int checkOutRange = Mathf.Abs(Mathf.RoundToInt(offsetY / EFFECT_ICON_SIZE));
		if(checkOutRange != 0) {
			return INDEX_OUT_OF_RANGE;
		}

		float offsetX = touchPosition.x - rootPosition.x;
		int tableIndex = Mathf.RoundToInt(offsetX / grid.cellWidth);
		if(tableIndex < 0 || tableIndex > effectStatusCount - 1) {
			return INDEX_OUT_OF_RANGE;
		}

		return tableIndex;
	}

	private int CheckInColliderUD(Vector3 rootPosition, Vector3 touchPosition)
	{ 
		// The same test turned for a column: the X offset must round to zero, and the negated Y
		// offset from the top icon gives the index.
		rootPosition.y += (effectStatusCount - 1) * EFFECT_ICON_SIZE * 0.5f;

		float offsetX = touchPosition.x - rootPosition.x;
		int checkOutRange = Mathf.RoundToInt(offsetX / EFFECT_ICON_SIZE);
		if(checkOutRange != 0) {
			return INDEX_OUT_OF_RANGE;
		}
		
		float offsetY = (touchPosition.y - rootPosition.y) * -1f;		// UIGridの面倒くさい設定に合わせる補正
		int tableIndex = Mathf.RoundToInt(offsetY / grid.cellWidth);
		if(tableIndex < 0 || tableIndex > effectStatusCount - 1) {
			return INDEX_OUT_OF_RANGE;
		}

		return tableIndex;
	}

	/// <summary>
	/// 親子関係をセットし、行列とposition,rotationをゼロリセットする
	/// </summary>
	private static void SetChildTransform(Transform parent, Transform child)
	{
		child.parent = parent;
		child.localScale = Vector3.one;
		child.localRotation = Quaternion.identity;
		child.localPosition = Vector3.zero;
	}

	/// <summary>
	/// 効果状態を押した状態を解除した場合の処理
	/// </summary>
	private void OnReleaseEffectStatus()
	{
		// Hides the popup by alpha only; its object stays active.
		popupWindow.panel.alpha = 0.0f;
	}

	#endregion

}
