/*
 * Turns battle touch input into a selected unit, a dragged target point and the range, blow, chain
 * and field-skill visuals drawn for it each frame. The owner wires decks, screen and map sizes,
 * the marker and effect factories through the Set methods, calls Initialize, then calls
 * TouchUpdate once per frame. TouchUpdate opens every pooled effect list, runs Update_Control to
 * read the touch, Update_View to draw ranges and blow lines, and SelectUnitFieldArrow to draw
 * field-skill arrows, then closes the pools so anything not requested this frame is hidden. Label
 * text is queued in fieldDatas and placed by SubmitFieldLabel, and state persists between frames
 * until Reset.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>戦闘中、タッチ操作にかかわるデータをまとめたりします</summary>
public class BattleTouchManager : RoutineManagerBase
{
	/// <summary>線描開始地点に垂直方向のオフセットを与える</summary>
	private const float cPolyLineStartOffsetY = 60f;

	/// <summary>フィールドスキル範囲エフェクトの半径変化イージング</summary>
	private const float cBlockTimeInv = 2.5f;

	/// <summary>味方が切り替わった直後の範囲表示イージングを行う</summary>
	private const float cSubBlockTimeInv = 1f / 0.3f;

	/// <summary>マップ上に表示可能なエリア、カメラから</summary>
	private Rect TouchArea;

	/// <summary>InputManagerから辿られるべきポインタとして保持しておく</summary>
	private InputManager input;

	private GameManager gm;
	private MarkerManager.LineMarker marker;
	private BattleTouchManager.CursorList cursorEffects = new BattleTouchManager.CursorList();
	private BattleTouchManager.FieldList supportFields = new BattleTouchManager.FieldList();
	private BattleTouchManager.FieldList noSupportFields = new BattleTouchManager.FieldList();
	private bool fix;
	private bool spector;
	/// <summary>主キャラクタ</summary>
	private CharacterUnit selectUnit;
	/// <summary>
	/// Attack parameters of the selected unit, taken on the Touch frame and used by the search and
	/// range drawing while the touch lasts.
	/// </summary>
	private CharacterUnit.AttackParamInfo paramInfo;
	/// <summary>
	/// Rotation and position (searchPos) returned by GetSearchPointRot; both feed the custom range
	/// search and the range circle.
	/// </summary>
	private float searchRot;
	private Vector2 selectPos = Vector2.zero;
	private Vector2 searchPos = Vector2.zero;
	private Vector2 touchViewPos = Vector2.zero;
	private Vector2 halfScreen = Vector2.zero;
	private Vector2 halfMap = Vector2.zero;
	private float widthScreen;
	/// <summary>
	/// Easing progress of the front buddy's range circle, from 0 to 1; it restarts at 0 whenever
	/// the front buddy's paramInfo changes.
	/// </summary>
	private float blockT = 1f;
	private CharacterUnit.AttackParamInfo selectParam;
	/// <summary>味方が切り替わったとき、ここに保存しておく</summary>
	private GameManager.BuddyUnit currentBuddy;
	private BattleTouchManager.FieldLabelList fieldLabels = new BattleTouchManager.FieldLabelList();
	private BattleTouchManager.FieldLabelData fieldDatas = new BattleTouchManager.FieldLabelData();
	/// <summary>激突のために範囲内に入っているユニットを保存しておくリスト</summary>
	private List<CharacterUnit> searchList;
	private Action<CharacterUnit> selectDeckCallBack;
	private Func<SpriteEffectController> chainLinkCall;
	private BetterList<CharacterUnit> chainList = new BetterList<CharacterUnit>();
	private BetterList<CharacterUnit> fieldSkillList = new BetterList<CharacterUnit>();
	/// <summary>
	/// Easing progress of the range circle for a selected non-front unit; it is held at 0 while
	/// nothing is selected.
	/// </summary>
	private float subBlockT = 1f;
	/// <summary>
	/// Units hit by the current attack, rebuilt each Update_View; MountFieldLabel reads it to
	/// choose between an invalid-blow label and skipping labels at the old position.
	/// </summary>
	private BetterList<CharacterUnit> blowUnits = new BetterList<CharacterUnit>();
	private BetterList<CharacterUnit> followUnits = new BetterList<CharacterUnit>();
	/// <summary>
	/// Units linked to the selected unit by a field skill this frame; fieldSkillList is compared
	/// against it to decide when the on and off SEs play.
	/// </summary>
	private BetterList<CharacterUnit> fieldUnits = new BetterList<CharacterUnit>();
	/// <summary>
	/// Scratch copy of targetDeck; blown units are removed from it, and whatever is left has its
	/// shadow reset at the end of Update_View.
	/// </summary>
	private BetterList<CharacterUnit> targetDeckList = new BetterList<CharacterUnit>();
	private BattleTutorialManager btm;
	/// <summary>全デッキ</summary>
	private IEnumerable<CharacterUnit> allDeck;
	/// <summary>マイデッキ</summary>
	private IEnumerable<CharacterUnit> myDeck;
	/// <summary>的デッキ</summary>
	private IEnumerable<CharacterUnit> targetDeck;
	/// <summary>ギミック集合</summary>
	private IEnumerable<Gimmick.IGimmick> gimmicks;
	private List<Gimmick.IGimmick> searchGimmick = new List<Gimmick.IGimmick>();
	private Color lineColor = Color.white;

	private bool isSelectBuddy
	{ get { return !spector && selectUnit && currentBuddy != null && selectUnit == currentBuddy.front; } }
	public bool isSelectUnit { get { return selectUnit != null; } }
	private Vector2 cachedTouchPos = Vector2.zero;
	private Vector2 getTouchPos
	{
		get
		{
			cachedTouchPos = input.TouchPos;
			// Mirrors x across the screen width in a mirrored world, for example a touch at x 100
			// on a 1280 wide screen becomes 1180.
			if (GameBattle.GameUtility.mirrorWorld) { cachedTouchPos.x = widthScreen - cachedTouchPos.x; }
			return cachedTouchPos;
		}
	}

	public BattleInfoConnecter.ConnectInfo GetSendInfo()
	{
		return new BattleInfoConnecter.ConnectInfo() { px = selectPos.x, py = selectPos.y };
	}

	public bool isFix() { return fix; }

	private bool isCancel()
	{
		// The attack is cancelled when no search has run yet, the touch is outside the map area,
		// or the aim point is under 30 units from the unit (squared distance under 900), so a drag
		// of 20 units cancels.
		return
			searchList == null ||
			!TouchArea.Contains(touchViewPos + halfMap) ||
			((selectUnit.viewPosition - selectPos).sqrMagnitude < 30f * 30f);
	}

	public void Initialize()
	{
		input = InputManager.getInstance;
		gm = GameManager.instance;
		btm = SingleObject<BattleTutorialManager>.instance;
	}

	public void Reset()
	{
		// Only a live selection has a shadow to clear; the selected unit resets with its effect,
		// every other unit silently.
		if (selectUnit)
		{
			foreach (var unit in allDeck)
			{
				if (unit == selectUnit) { unit.ShadowUnitReset(false); }
				else { unit.ShadowUnitReset_NoEffect(); }
			}
		}

		fix = false;
		selectUnit = null;
		currentBuddy = null;

		Disable();

		paramInfo = null;
		searchList = null;
		searchGimmick.Clear();

		chainList.Clear();
		fieldSkillList.Clear();
		marker.blockTexType = BattleRangeBlock.TextureType.Normal;
		marker.color = Color.white;
		marker.ClearPoint();

		marker.polyStartY = BattleTouchManager.cPolyLineStartOffsetY;

		selectParam = null;
		// Both easings restart from 0 so the range circles animate in again after a reset.
		blockT = 0f;
		subBlockT = 0f;
	}

	/// <summary>指示線等をしまっておく</summary>
	public void Disable()
	{
		cursorEffects.DisableObject();
		supportFields.DisableObject();
		noSupportFields.DisableObject();
		fieldLabels.DisableObject();
	}

	public void SetAllDeck(IEnumerable<CharacterUnit> allDeck)
	{
		this.allDeck = allDeck;
	}
	public void SetPlayerDeck(IEnumerable<CharacterUnit> myDeck)
	{
		this.myDeck = myDeck;
	}

	public void SetSpector(bool spector)
	{
		this.spector = spector;
	}

	public void SetHalfScreen(Vector2 halfScreen)
	{
		this.halfScreen = halfScreen;
		widthScreen = halfScreen.x * 2f;
	}

	public void SetHalfMap(Vector2 halfMap)
	{
		this.halfMap = halfMap;
	}

	public void SetTargetDeck(IEnumerable<CharacterUnit> targetDeck)
	{
		this.targetDeck = targetDeck;
	}

	public void SetGimmicks(IEnumerable<Gimmick.IGimmick> gimmicks)
	{
		this.gimmicks = gimmicks;
	}

	public void SetCurrentBuddy(GameManager.BuddyUnit current)
	{
		currentBuddy = current;
	}

	public void SetSelectDeckCallBack(Action<CharacterUnit> callback)
	{
		selectDeckCallBack = callback;
	}

	public void SetArea(Rect TouchArea)
	{
		this.TouchArea = TouchArea;
	}

	public void SetMarker(MarkerManager.LineMarker marker)
	{
		this.marker = marker;
	}

	public void SetFieldSkillLabelCreateCall(UseObjectList<UILabel>.CreateT callback)
	{
		fieldLabels.creator = callback;
	}

	public void SetCursorEffectCall(UseObjectList<SpriteEffectController>.CreateT cursorCall)
	{
		cursorEffects.creator = cursorCall;
	}
	public void SetFieldEffectCall(UseObjectList<SpriteEffectController>.CreateT supportCall)
	{
		supportFields.creator = supportCall;
	}
	public void SetNoFieldEffectCall(UseObjectList<SpriteEffectController>.CreateT supportCall)
	{
		noSupportFields.creator = supportCall;
	}

	public void SetChainLinkEffectCall(Func<SpriteEffectController> callback)
	{
		chainLinkCall = callback;
	}

	private IEnumerable<Gimmick.IGimmick> GetTargetGimmick()
	{
		// Lazy sequence; it is empty without attack parameters and otherwise yields only the
		// gimmicks the attack may target.
		if (paramInfo == null) yield break;
		foreach (var g in gimmicks)
		{
			if (paramInfo.isTargetGimmick(g)) { yield return g; }
		}
		yield break;
	}


	/// <summary>
	/// 1. どの味方が選択されたか
	/// 2. そのキャラクタの設置可能範囲表示
	/// I. 使用スキルによって範囲指定（ターゲット選択）まで行う
	/// II. 表示するしかない
	/// </summary>
	public void TouchUpdate()
	{
		// cursorだけ最後に鳴らす
		// だってあのSEリリース条件無いんだもの

		cursorEffects.Begin();
		// Every pool is opened before the updates request effects and closed afterwards; the
		// cursor pool closes last so its lock-on SE plays once, after all cursors are known.
		supportFields.Begin();
		noSupportFields.Begin();
		fieldLabels.Begin();
		// Drops queued label text from the previous frame while keeping its allocated entries for
		// reuse.
		fieldDatas.Clear();

		Update_Control();
		Update_View();
		SelectUnitFieldArrow();

		fieldLabels.End();
		noSupportFields.End();
		supportFields.End();
		cursorEffects.End();
	}

	private void SelectUnitFieldArrow()
	{
		// With nothing selected, every unit just shows its gimmick and follow labels at its own
		// position.
		if (!isSelectUnit)
		{
			foreach (var unit in allDeck)
			{
				MountFieldLabel(unit, unit.mapPosition);
				SubmitFieldLabel(unit.mapPosition);
			}
			return;
		}

		if (!TouchArea.Contains(touchViewPos + halfMap))
		{
			return;
		}

		fieldUnits.Clear();
		var first = true;
		// Fields from other units that reach the selected unit: blue lines run from each owner to
		// the unit, and only the first line also spawns a circle effect.
		foreach (var f in selectUnit.fieldEnumerator)
		{
			if (!fieldUnits.Contains(f.owner))
			{
				fieldUnits.Add(f.owner);
			}

			var scale = SupportFieldLabel(selectUnit, f);
			AddFieldLine(f.owner.mapPosition, selectUnit.mapPosition, selectUnit, scale, PolyLine.ArrowType.Blue, first);
			first = false;
		}

		first = true;
		// Enemy fields reaching the selected unit are drawn the same way in red.
		foreach (var f in selectUnit.fieldEnumeratorEnemy)
		{
			if (!fieldUnits.Contains(f.owner))
			{
				fieldUnits.Add(f.owner);
			}

			var scale = NoSupportFieldLabel(selectUnit, f);
			AddFieldLine(f.owner.mapPosition, selectUnit.mapPosition, selectUnit, scale, PolyLine.ArrowType.Red, first);
			first = false;
		}

		MountFieldLabel(selectUnit, selectUnit.mapPosition);
		// A shadow unit has its labels drawn at its shadow position so they follow the dragged
		// preview.
		SubmitFieldLabel(selectUnit.isShadowUnit ? selectUnit.shadowPosition : selectUnit.mapPosition);

		var buff = selectUnit.fieldBuff;
		// Units inside the selected unit's own field circle are checked against the buff, and
		// arrows are drawn from the selected unit out to each unit the buff affects.
		var mapList = GameBattle.GameUtility.SearchRange_Simple(selectUnit.fieldBuff.circle, selectUnit.mapPosition, allDeck);
		foreach (var unit in mapList)
		{
			if (unit == selectUnit) continue;
			if (buff.IsMatch(unit))
			{
				var isEnemy = unit.isDefender != selectUnit.isDefender;

				if (buff.friendSupport && !isEnemy)
				{
					if (!fieldUnits.Contains(unit))
					{
						fieldUnits.Add(unit);
					}

					// 自分からSUPPORT
					var lScale = SupportFieldLabel(unit, buff);
					AddFieldLine(selectUnit.mapPosition, unit.mapPosition, unit, lScale, PolyLine.ArrowType.Blue, true);
				}

				if (buff.enemySupport)
				{
					if (isEnemy)
					{
						if (!fieldUnits.Contains(unit))
						{
							fieldUnits.Add(unit);
						}

						// 自分に敵のSUPPORT
						var lScale = NoSupportFieldLabel(unit, buff);
						AddFieldLine(selectUnit.mapPosition, unit.mapPosition, unit, lScale, PolyLine.ArrowType.Red, true);
					}
				}
			}

			MountFieldLabel(unit, unit.mapPosition);
			SubmitFieldLabel(unit.mapPosition);
		}

		var play = false;
		var stop = false;
		// Compares this frame's linked units with fieldSkillList, so the on SE plays only when a
		// unit newly joins and the off SE only when one drops out, at most once each per frame.
		foreach (var unit in allDeck)
		{
			if (unit == selectUnit) continue;
			if (fieldUnits.Contains(unit))
			{
				if (!fieldSkillList.Contains(unit))
				{
					fieldSkillList.Add(unit);
					play = true;
				}
				// Linked units skip the label step here, as they already received labels above.
				continue;
			}
			if (fieldSkillList.Contains(unit))
			{
				fieldSkillList.Remove(unit);
				stop = true;
			}
			MountFieldLabel(unit, unit.mapPosition);
			SubmitFieldLabel(unit.mapPosition);
		}

		if (play)
		{
			SingleObject<AudioManager>.instance.SE_UI_play(
				AudioManager.SE_Type.SE_FIELDSKILL_ON_AUDIO,
				SingleObject<ExternalData>.instance.getSEVolume,
				false
			);
		}
		if (stop)
		{
			SingleObject<AudioManager>.instance.SE_UI_play(
				AudioManager.SE_Type.SE_FIELDSKILL_OFF_AUDIO,
				SingleObject<ExternalData>.instance.getSEVolume,
				false
			);
		}
	}

	private float SupportFieldLabel(CharacterUnit unit, BattleScript.FieldBuff fb)
	{
		// Stays 0 unless the field has levels, in which case GetLevelLabel writes the scale used
		// as line width.
		var scale = 0f;
		if (fb.levelField)
		{
			// The level text is appended directly to the passive name, and the label is queued
			// white for a friendly field.
			fieldDatas.Add(string.Format("{0}{1}", fb.passiveName, fb.GetLevelLabel(unit.mapPosition, ref scale)), Color.white, Color.black);
		}
		else
		{
			fieldDatas.Add(fb.passiveName, Color.white, Color.black);
		}
		return scale;
	}

	private float NoSupportFieldLabel(CharacterUnit unit, BattleScript.FieldBuff fb)
	{
		var scale = 0f;
		if (fb.levelField)
		{
			// Same as SupportFieldLabel, but the text is red to mark a hostile field.
			fieldDatas.Add(string.Format("{0}{1}", fb.passiveName, fb.GetLevelLabel(unit.mapPosition, ref scale)), Color.red, Color.black);
		}
		else
		{
			fieldDatas.Add(fb.passiveName, Color.red, Color.black);
		}
		return scale;
	}

	private void MountFieldLabel(CharacterUnit unit, Vector2 mapPosition)
	{
		var isBlow = blowUnits.Contains(unit);
		// A blown unit that can be blown gets no gimmick labels here, because Update_View already
		// labelled its blow destination; a unit in blowUnits that cannot be blown gets its gimmick
		// labels plus an invalid-blow label.
		if (!isBlow || !unit.ability.blow)
		{
			foreach (var gim in gimmicks)
			{
				var msg = gim.GetDetail(unit, mapPosition);
				if (string.IsNullOrEmpty(msg)) continue;
				fieldDatas.Add(msg, Gimmick.Effect.GetColor(gim.effectType), Color.white);
			}
			if (isBlow) { fieldDatas.Add(GameBattle.GameUtility.BlowInvalidLabel, GameBattle.GameUtility.cInvalidColor, GameBattle.GameUtility.cInvalidOutline); }
		}

		if (followUnits.Contains(unit)) { fieldDatas.Add(GameBattle.GameUtility.FollowLabel, GameBattle.GameUtility.cFollowColor, GameBattle.GameUtility.cFollowOutline, 28); }
	}

	private void SubmitFieldLabel(Vector3 mapPoint)
	{
		// Map y grows downward while the label space grows upward, so y is negated before placing
		// labels.
		mapPoint.y = -mapPoint.y;
		fieldDatas.Begin();
		// Labels are popped last-queued first, and each one is stacked above the previous one by
		// its height, which SetLabel sets to the font size, so a 22 pt label moves the next one up
		// 22.
		while (fieldDatas.isLine)
		{
			var label = fieldLabels.Get();
			fieldDatas.SetLabel(label, mapPoint);
			mapPoint.y += label.height;
		}
		fieldDatas.End();
	}

	private void AddFieldLine(Vector2 fromP, Vector2 toP, CharacterUnit effectUnit, float widthScale, PolyLine.ArrowType type, bool circleField)
	{
		marker.SetLastPoint(fromP);
		// Line width grows with the field level scale: scale 0 gives width 1, scale 0.4 gives 3.
		marker.AddLinePoint(toP, type, (widthScale * 5f) + 1f);

		// Only the first line for a given set of fields spawns a circle effect at its destination.
		if (!circleField) return;

		var effect =
			type == PolyLine.ArrowType.Blue ? supportFields.Get() : noSupportFields.Get();
		effectUnit.ParentLinkController(effect);
		if (GameBattle.GameUtility.mirrorWorld)
		{
			toP.x = -toP.x;
		}
		effect.cachedTransform.localPosition = toP.FlipY();
	}

	private void CursorSet(CharacterUnit unit)
	{
		// Other units are marked at their view position plus the centre offset, while the selected
		// unit is marked at its view centre.
		Vector3 point =
			(unit != selectUnit ?
			(unit.viewPosition + GameBattle.GameUtility.cCenterOffset) :
			unit.viewCenterPosition).FlipY();
		if (unit.isBossParts)
		{
			// Boss parts use a fixed depth; other units take a depth from their map y so lower
			// units sort in front.
			point.z = -50f;
		}
		else
		{
			point.z = (-unit.mapPosition.y - 1f) * gm.invHeight * 100f;
		}
		unit.SetTargetState(true);
		var cursor = cursorEffects.Get();
		unit.ParentLinkController(cursor);

		if (GameBattle.GameUtility.mirrorWorld)
		{
			point.x = -point.x;
		}
		cursor.cachedTransform.localPosition = point;
	}

	private void CursorSet(Gimmick.IGimmick gimmick)
	{
		// The cursor is linked to the gimmick's sprite controller, or to its effect if there is
		// none, only when the gimmick has a sort object.
		var sort = gimmick.mos;
		Vector3 point = (gimmick.getModule.mapPosition + GameBattle.GameUtility.cCenterOffset);
		gimmick.CurrentMark();

		point.y = -point.y;
		point.z = (point.y - 1f) * gm.invHeight * 100f;
		var cursor = cursorEffects.Get();
		if (sort) cursor.parentLink = sort.spriteController ?? sort.effect;

		if (GameBattle.GameUtility.mirrorWorld)
		{
			point.x = -point.x;
		}
		cursor.cachedTransform.localPosition = point;
	}

	/// <summary>指定t、penをunitに表示</summary>
	private void AddCircleMarker(CharacterUnit unit, CharacterUnit.AttackParamInfo pInfo, float t)
	{
		marker.SetColor(Color.white, t);
		// The circle scale shrinks from 3 at t 0 toward 1 at t 1 as the cubic ease-out advances,
		// so the range appears to close in on the unit.
		marker.AddRangeCircle_Simple(unit.viewCenterPosition, pInfo, 3f - (GameBattle.GameUtility.EaseOutCubic(t) * 2f));
	}

	private void Update_Control()
	{
		var touch = input.Action;
		switch (touch)
		{
		case InputManager.TouchAction.Touch:
			{
				var pos = getTouchPos;
				// A touch is ignored unless the tutorial allows field touches and the point lies
				// inside the map area.
				if (!btm.isCtrlMask(BattleTutorialManager.ControlMask.FieldTouch) ||
					!TouchArea.Contains(pos - halfScreen + halfMap))
				{
					break;
				}

				touchViewPos = pos - halfScreen;
				// touchViewPos is measured from the screen centre, then converted into a map point
				// that follows the camera.
				gm.SafeFollowConvertToPoint(ref touchViewPos, true);

				selectUnit = GameBattle.GameUtility.GetTouchTarget(touchViewPos, currentBuddy.front, allDeck);
				chainList.Clear();
				fieldSkillList.Clear();

				if (!selectUnit)
				{
					// Touching empty ground with a front buddy in play selects that front buddy,
					// so the drag still aims its attack.
					if (spector || !currentBuddy.isFront) break;
					// 前じゃないデッキに触れた場合すべて前に行く
					selectUnit = currentBuddy.front;
				}

				if (currentBuddy.front != selectUnit)
				{
					// Any unit other than the front buddy is only inspected, so its aim point
					// stays on its own position and only its range is drawn.
					selectPos = searchPos = selectUnit.viewPosition;
					selectUnit.mapPosition = selectPos;
					selectUnit.attackType = CharacterBase.UseAttackType.Attack;

					SingleObject<AudioManager>.instance.SE_UI_play(
						AudioManager.SE_Type.SE_CHAEA_TAP_AUDIO,
						SingleObject<ExternalData>.instance.getSEVolume,
						false
					);
				}
				else
				{
					selectPos = searchPos = touchViewPos;
					selectUnit.mapPosition = selectPos;
				}
				paramInfo = selectUnit.paramInfo;
				lineColor = GameBattle.GameUtility.GetAtkLineColor(selectUnit.attackType);
				if (selectDeckCallBack != null) selectDeckCallBack(selectUnit);
			}
			// The Touch frame goes straight on to run the drag step at once, so the search and
			// range are ready on the first frame.
			goto case InputManager.TouchAction.Hold;
		case InputManager.TouchAction.Hold:
		case InputManager.TouchAction.Move:
			if (isSelectBuddy)
			{
				touchViewPos = getTouchPos - halfScreen;
				gm.SafeFollowConvertToPoint(ref touchViewPos, true);

				// 移動数値を制限する
				var mapPos = selectUnit.viewPosition;
				// The drag is limited by walls and units, so selectPos is the furthest reachable
				// point toward the touch.
				var moveVec = GetMoveVector(selectUnit, (touchViewPos - mapPos));
				selectPos = mapPos + moveVec;
				selectUnit.mapPosition = selectPos;
				// Item pickup is previewed at selectPos, or cleared by passing null while the aim
				// would be cancelled.
				gm.CheckItemPoint(isCancel() ? default(Vector2?) : selectPos);
				FirstSelectUpdate();
			}
			break;
		case InputManager.TouchAction.End:
			if (isSelectBuddy)
			{
				// On release, a cancelled aim or a tutorial check refusing the targets puts the
				// unit back and clears the selection; otherwise the aim is fixed.
				if (isCancel() || !btm.isAttackCheck(selectUnit, searchList))
				{
					selectUnit.mapPosition = selectUnit.viewPosition;
					selectUnit.ShadowUnitReset(true);
					gm.CheckItemPoint();
					selectUnit = null;
				}
				else
				{
					selectUnit.mapPosition = selectUnit.viewPosition;
					// 味方の場合はFixを有効化
					// 味方以外は従外ロックのみ
					// もう元に戻してあるので関係ないはずだが一応
					fix = !spector;
				}
			}
			else
			{
				// 範囲表示用
				selectUnit = null;
			}
			break;
		}
	}

	/// <summary>
	/// 範囲チェック
	/// 入力開始フレームで行うやつ
	/// </summary>
	private void FirstSelectUpdate()
	{
		// 攻撃範囲内に入ってるキャラを調べるGetSearchPointはターゲットを取る必要があった
		paramInfo.GetSearchPointRot(targetDeck, selectPos, out searchPos, out searchRot);
		// The targets and gimmicks in range are found around the search point with its rotation,
		// not around selectPos itself.
		searchList = GameBattle.GameUtility.SearchRange_Custom(paramInfo.circle, searchPos, searchRot, targetDeck);
		searchGimmick = GameBattle.GameUtility.SearchRange_Custom(paramInfo.circle, searchPos, searchRot, GetTargetGimmick());
		// For a single-target attack, the nearest unit other than the attacker and the nearest
		// gimmick are found, then only whichever is closer to selectPos is kept in its list.
		if (paramInfo.isSingle)
		{
			var modules = GameBattle.GameUtility.GetNearTarget(selectPos, searchList, selectUnit);
			var gimmick = GameBattle.GameUtility.GetNearTarget(selectPos, searchGimmick);
			if (modules == selectUnit) modules = null;
			searchList.Clear();
			searchGimmick.Clear();
			var module = GameBattle.GameUtility.GetNearModule(selectPos, new GameBattle.GameUtility.IModuleAccessor[] { modules, gimmick });
			if (module != null)
			{
				if (module.Equals(modules)) { searchList.Add(modules); }
				if (module.Equals(gimmick)) { searchGimmick.Add(gimmick); }
			}
		}

		// A no-self attack removes the attacker even when it falls inside its own range.
		if (paramInfo.isNoSelf && searchList.Contains(selectUnit))
		{
			// 自分は除く
			searchList.Remove(selectUnit);
		}
	}

	/// <summary>
	/// 範囲表示、を行う
	/// </summary>
	public void Update_View()
	{
		marker.ClearPoint();
		marker.topView = false;
		followUnits.Clear();
		blowUnits.Clear();

		if (currentBuddy != null)
		{
			// Tracks the front buddy's attack parameters; a change restarts the range easing.
			var buddy = currentBuddy.front.paramInfo;
			if (selectParam != buddy)
			{
				blockT = 0f;
			}
			selectParam = buddy;
		}

		// キャラクタ選択中
		var buddySelect = isSelectBuddy;
		// The aim display is drawn only while the front buddy is being dragged, the aim is not
		// cancelled and the tutorial allows attacks.
		if (buddySelect && !isCancel() && btm.isCtrlMask(BattleTutorialManager.ControlMask.Attack))
		{
			marker.SetColor(lineColor, 0.5f);
			marker.AddPoint(selectUnit.viewPosition);
			marker.AddPoint(selectPos);

			marker.color = Color.white;
			// 必殺スキルは違う色
			marker.blockTexType =
				selectParam.isSecretSkill ?
				BattleRangeBlock.TextureType.Enemy :
				BattleRangeBlock.TextureType.Normal;
			marker.AddRangeCircle_Custom(searchPos + GameBattle.GameUtility.cCenterOffset, searchRot, paramInfo, 1f);
			marker.blockTexType = BattleRangeBlock.TextureType.Sub;

			selectUnit.UpdateShadowPosition();
			if (searchList == null) return;

			// When the attack is not a chain base, chain handling in the loop below is skipped for
			// every unit.
			var chainBaseChase = !paramInfo.compute.isChainBase();
			var chainBase = GameBattle.GameUtility.SearchChainUnit(
				myDeck,
				searchList.Where((u) => { return u.isDefender != selectUnit.isDefender; })
			);
			foreach (var u in GameBattle.GameUtility.SearchChainUnit(myDeck, searchGimmick))
			{
				if (chainBase.Contains(u)) continue;
				chainBase.Add(u);
			}

			targetDeckList.Clear();
			foreach (var u in targetDeck) targetDeckList.Add(u);

			var circle = paramInfo.circle;
			foreach (var unit in searchList)
			{
				CursorSet(unit);
				// Each target gets a cursor, but the attacker, boss parts and attacks with no blow
				// chance get no blow preview; units that cannot be blown are recorded for the
				// invalid label.
				if (unit == selectUnit || unit.isBossParts || 0 >= circle.blowProbability) continue;
				if (!unit.ability.blow)
				{
					blowUnits.Add(unit);
					continue;
				}
				unit.SetTranslucentState(false);
				// The blow destination is limited by walls through GetMoveVector and then clamped
				// inside the map area in centred coordinates.
				var blow = unit.viewPosition + GetMoveVector(unit, circle.PointToBlowVector(searchPos, unit.mapPosition));
				blow.x = Mathf.Clamp(blow.x, TouchArea.xMin - halfMap.x, TouchArea.xMax - halfMap.x);
				blow.y = Mathf.Clamp(blow.y, TouchArea.yMin - halfMap.y, TouchArea.yMax - halfMap.y);
				marker.topView = false;
				marker.SetColor(Color.yellow, 0.5f);
				marker.SetLastPoint(unit.viewPosition);
				marker.AddPoint(blow, false);
				unit.UpdateBlowPosition(blow);

				var t = targetDeckList.IndexOf(unit);
				if (0 <= t)
				{
					// A blown target leaves the scratch list so the shadow reset below keeps its
					// blow preview.
					targetDeckList.RemoveAt(t);
				}

				var isNoFollow = false;
				// Allies near the blow point that can pursue become follow units and join the
				// chain; isNoFollow is raised when some ally cannot pursue and the blown unit
				// lacks the follow ability.
				var mapUnits = GameBattle.GameUtility.SearchChainUnit(myDeck, blow);
				foreach (var m in mapUnits)
				{
					if (m == selectUnit) continue;
					if (!m.IsPursuit(unit.CurrentEnumerable()))
					{
						isNoFollow |= !unit.ability.follow; continue;
					}

					followUnits.Add(m);
					if (chainBase.Contains(m)) continue;
					chainBase.Add(m);
				}
				// A chance below 100 percent adds a label, for example a chance of 60 shows the
				// blow label followed by ":60%".
				if (circle.blowProbability < 100)
				{
					fieldDatas.Add(string.Format("{0}:{1}%", GameBattle.GameUtility.BlowProbLabel, circle.blowProbability), Color.white, GameBattle.GameUtility.cDarkCyan);
				}
				if (isNoFollow) { fieldDatas.Add(GameBattle.GameUtility.FollowInvalidLabel, GameBattle.GameUtility.cInvalidColor, GameBattle.GameUtility.cInvalidOutline); }
				// Gimmick labels are taken at the blow point; the unit is added to blowUnits
				// afterwards so the later label pass skips its old position.
				MountFieldLabel(unit, blow);
				blowUnits.Add(unit);
				SubmitFieldLabel(unit.shadowPosition);
			}

			foreach (var unit in allDeck)
			{
				unit.SetTranslucentState(true);
				if (unit == selectUnit) continue;
				if (chainBaseChase) continue;

				if (chainBase.Contains(unit))
				{
					// chainList remembers which units already showed the link effect, so the
					// effect plays once when a unit joins the chain and not every frame.
					if (!chainList.Contains(unit))
					{
						chainList.Add(unit);

						var chain = chainLinkCall();
						Vector3 pos = unit.mapPosition.FlipY();
						// The effect depth comes from the flipped y, matching the depth used for
						// cursors.
						pos.z = pos.y * gm.invHeight * 100f;
						if (GameBattle.GameUtility.mirrorWorld)
						{
							pos.x = -pos.x;
						}
						chain.cachedTransform.localPosition = pos;

						chain.SetPlayEndDestroy(true);
						chain.PlayEffect();
					}
					unit.AnimChainIdle();
					unit.SetTranslucentState(false);
					marker.color = Color.white;
					marker.AddRangeCircle_Simple(unit.viewPosition + GameBattle.GameUtility.cCenterOffset, unit.attackInfo, 1f);
				}
				else
				{
					if (chainList.Contains(unit))
					{
						chainList.Remove(unit);
					}
					unit.AnimIdle();
				}
			}

			// 対象外になったキャラクタを撮る=半透明にしておく
			for (int i = targetDeckList.size - 1; 0 <= i; i--)
			{
				var unit = targetDeckList.buffer[i];
				if (unit == selectUnit) { continue; }
				unit.SetTranslucentState(false);
				unit.ShadowUnitReset_NoEffect();
			}

			for (int i = searchGimmick.Count - 1; 0 <= i; i--)
			{
				var gimmick = searchGimmick[i];
				CursorSet(gimmick);
			}
		}
		else
		{
			// Without an aim, only ranges are shown: the front buddy's range eases in, and a
			// selected other unit gets its own range as well.
			if (currentBuddy == null) return;
			var cBuddy = currentBuddy.front;

			foreach (var unit in allDeck)
			{
				if (unit == cBuddy) continue;
				unit.AnimIdle();
				unit.ShadowUnitReset_NoEffect();
			}

			// 攻撃範囲の表示
			if (selectParam != null)
			{
				// A secret skill or a buddy that the player does not control uses the enemy
				// texture.
				marker.blockTexType = (selectParam.isSecretSkill || !cBuddy.isPlayerControl) ?
					BattleRangeBlock.TextureType.Enemy : BattleRangeBlock.TextureType.Normal;
				// The easing advances by 2.5 per second, so the circle settles in 0.4 seconds.
				AddCircleMarker(cBuddy, selectParam, blockT = Mathf.Min(1f, blockT + Time.deltaTime * BattleTouchManager.cBlockTimeInv));
			}

			// 味方を選択していない場合
			// ターゲットとなる的の攻撃範囲の表示
			if (selectUnit == null)
			{
				subBlockT = 0f;
				// 指示線の始点としてマーク。
				cBuddy.SetTargetState(true);
				return;
			}
			selectUnit.ShadowUnitReset(true);
			selectUnit.SetTargetState(true);
			// While the front buddy is held but the aim is cancelled, its shadow is reset and no
			// second circle is drawn.
			if (buddySelect) return;

			// ターゲットとなる的を蛍光色に
			marker.blockTexType = (selectUnit.isEnemy) ?
				BattleRangeBlock.TextureType.Enemy : BattleRangeBlock.TextureType.Sub;
			// The easing advances by 1 / 0.3 per second, so the circle settles in 0.3 seconds.
			AddCircleMarker(selectUnit, paramInfo, subBlockT = Mathf.Min(1f, subBlockT + Time.deltaTime * BattleTouchManager.cSubBlockTimeInv));
		}
	}

	/// <summary>
	/// 移動先に壁や的デッキがある場合、
	/// このキャラクタが移動できる最大移動量を返す
	/// </summary>
	public Vector2 GetMoveVector(CharacterUnit unit, Vector2 v)
	{
		// The unit's centred position is moved to the map's corner origin plus the grid offset,
		// and the collision radius is one less than the unit radius.
		return gm.container.map.MoveCircle(unit.viewPosition + halfMap + GameBattle.GameUtility.cMapGridOffset, v, unit.radius - 1f);
	}

	/// <summary>シーンで移動する時に絶対呼んでおかないといかんやつ</summary>
	public void Destroy()
	{
		cursorEffects.Destroy();
		supportFields.Destroy();
		noSupportFields.Destroy();
		fieldLabels.Destroy();
		targetDeckList.Release();
		fieldUnits.Release();
		selectUnit = null;
		input = null;
	}

	public abstract class EffectList : UseObjectList<SpriteEffectController>
	{

	}

	public class FieldLabelData
	{
		/// <summary>
		/// Default vertical lift of every label above its anchor point; the Add overloads all pass
		/// this value.
		/// </summary>
		private const float Offset = 160f;
		private const int FontSize = 22;
        /// <summary>
        /// idx counts queued entries, len counts allocated Data objects kept for reuse, and get is
        /// the read cursor used while labels are submitted.
        /// </summary>
        private int idx = 0, get = 0, len = 0;
		private List<Data> list = new List<Data>();

		public void Clear()
		{
			// len is not reset, so existing Data objects are overwritten on later Adds instead of
			// being reallocated.
			idx = 0;
			get = 0;
		}

		public void Add(string text, Color color, Color effectColor)
		{
			Add(text, FieldLabelData.Offset, color, effectColor, FieldLabelData.FontSize);
		}
		public void Add(string text, Color color, Color effectColor, int fontSize)
		{
			Add(text, FieldLabelData.Offset, color, effectColor, fontSize);
		}
		public void Add(string text, float offset, Color color, Color effectColor)
		{
			Add(text, FieldLabelData.Offset, color, effectColor, FieldLabelData.FontSize);
		}
		public void Add(string text, float offset, Color color, Color effectColor, int fontSize)
		{
			Data data = null;
			// Reuses an existing entry when one is free, otherwise allocates a new entry and grows
			// both counts.
			if (idx < len)
			{
				data = list[idx++];
			}
			else
			{
				data = new Data();
				list.Add(data);
				idx++;
				len++;
			}
			data.text = text;
			data.offset = offset;
			data.color = color;
			data.fontSize = fontSize;
			data.effectColor = effectColor;
		}

		public bool isLine { get { return 0 < get; } }
		public void Begin()
		{
			// Reading starts from the newest entry and runs down to the first.
			get = idx;
		}
		public void End()
		{
			Clear();
		}

		public void SetLabel(UILabel label, Vector3 point)
		{
			// Each call uses up one queued entry; isLine turns false once get reaches 0.
			var data = list[--get];

			point.y += data.offset;
			label.text = data.text;
			label.color = data.color;
			label.effectColor = data.effectColor;
			label.fontSize = data.fontSize;
			// The height is set to the font size so SubmitFieldLabel can stack labels by it.
			label.height = data.fontSize;

			if (GameBattle.GameUtility.mirrorWorld)
			{
				point.x = -point.x;
			}

			label.cachedTransform.localPosition = point;
		}

		private class Data
		{
			public string text;
			public float offset;
			public int fontSize = FieldLabelData.FontSize;
			public Color color = Color.white;
			public Color effectColor = Color.black;
		}
	}

	public class CursorList : EffectList
	{
		/// <summary>
		/// Animation names: a start clip that leads into a wait loop, and an end clip that leads
		/// into a fixed pose.
		/// </summary>
		private static readonly string[] cursorPlays = new string[] { "Start_Wait", "End_Wait", "End_Fix" };

		private bool lockSE = false;

		public override void DisableObject()
		{
			// Active looping cursors play their end animation instead of being hidden at once.
			foreach (var cur in this)
			{
				if (cur && cur.isActive && cur.isPlayLoop())
				{
					cur.PlayEffect(cursorPlays[1], cursorPlays[2], false, false);
				}
			}
		}

		public override void Begin()
		{
			lockSE = false;
			base.Begin();
		}

		public override SpriteEffectController Get()
		{
			var get = base.Get();
			// Only a cursor that is inactive or no longer playing restarts its start animation,
			// and that restart flags the lock-on SE for this frame.
			if (!get.isActive || !get.isPlay())
			{
				get.SetActive(true);
				get.PlayEffect(cursorPlays[0], cursorPlays[1], true, false);
				get.SetStopDisable(true);
				lockSE = true;
			}
			return get;
		}

		public override void End()
		{
			// Plays the lock-on SE once per frame, no matter how many cursors started.
			if (lockSE)
			{
				SingleObject<AudioManager>.instance.SELockOn(
					SingleObject<ExternalData>.instance.getSEVolume
				);
			}

			for (int i = 0; i < Count; i++)
			{
				var cur = getList[i];
				// A cursor at or past index that is still looping, or any cursor that has stopped
				// playing, is deactivated; index is then set to Count.
				if ((index <= i && cur.isPlayLoop()) || !cur.isPlay())
				{
					cur.SetActive(false);
				}
			}
			index = Count;

			lockSE = false;
		}
	}

	public class FieldList : EffectList
	{
		public override SpriteEffectController Get()
		{
			var get = base.Get();
			// A field effect restarts only when it is both inactive and stopped, so an effect
			// still playing keeps running.
			if (!get.isActive && !get.isPlay())
			{
				get.SetActive(true);
				get.PlayEffect(true, false);
			}
			return get;
		}
	}

	public class FieldLabelList : UseObjectList<UILabel>
	{
		/// <summary>初期設定を代入するとこ</summary>
		protected override UILabel Create()
		{
			var label = base.Create();
			// Labels size to their text with no line limit and start empty until SetLabel fills
			// them.
			label.overflowMethod = UILabel.Overflow.ResizeFreely;
			label.maxLineCount = 0;
			label.text = string.Empty;
			return label;
		}
	}
}
