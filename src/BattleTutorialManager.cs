/*
 * Drives the battle tutorial as a single-object manager. Each time the battle reports a
 * checkpoint, the next step in BattleTutorialContents.events opens if its checkpoint matches, and
 * that step's mask limits which controls isCtrlMask allows. Steps with mask None pause the battle
 * until a tap in Update closes them; other steps stay open until the next matching checkpoint
 * closes them. Focus highlights and cursors are built as child objects tracked in views, and
 * ViewClose destroys them all and clears the cursor target. Meanwhile isAttackCheck lets an attack
 * through only if it involves what the cursor pointed at.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// バトルチュートリアルの管理クラス
/// チェックポイントを通過する度に次の手順を開き、操作を制限して案内を表示する
/// </summary>
public class BattleTutorialManager : SingleObject<BattleTutorialManager>
{
	/// <summary>バトル進行上のチェックポイント</summary>
	public enum CheckPoint
	{
		TurnChangeStart,
		TurnChangeEnd,
		ActionEnd,
		EnemyActionEnd,
		EnemyWaveEnd,
		EnemyWaveBossEnd,
		NextFloorStart,
		ChangeBuddy,
		ChangeSkill,
	}

	/// <summary>許可する操作</summary>
	[Flags]
	public enum ControlMask
	{
		/// <summary>
		/// Each control is one bit, so a step can allow several at once with |; isCtrlMask allows a
		/// control when any of the asked bits is in the current mask.
		/// </summary>
		None		= 0,
		Attack		= 1 << 0,
		BuddyChange	= 1 << 1,
		SkillChange	= 1 << 2,
		CharaView	= 1 << 3,
		FieldTouch	= 1 << 4,
		ChakraMax	= 1 << 5,
		/// <summary>
		/// All does not contain ChakraMax, so a step with All still blocks it.
		/// </summary>
		All			= Attack | BuddyChange | SkillChange | CharaView | FieldTouch,
	}

	public enum FocusType { None, Target, HpBar, CurrentIcon, IconAttribute, Attribute }
	public enum CursorType { None, ToTarget, ToFriend, ToSkill, IconSlide, IconTouch }

	/// <summary>チュートリアルの手順一つ分</summary>
	public class BattleTutorialEvent
	{
		public CheckPoint checkPoint;
		public BattleTutorialContents.HelpMessageType helpType;
		public FocusType focus;
		public CursorType cursor;
		/// <summary>スキルカーソルで狙う敵の数</summary>
		public int target = 1;
		/// <summary>手順中に許す操作（None ならタップで閉じるまでバトルを止める）</summary>
		public ControlMask mask = ControlMask.All;
	}

	/// <summary>
	/// These offsets and sizes are in this object's local space, where the focus and cursor views
	/// are placed.
	/// </summary>
	private static readonly Vector2 cHpBarOffset = new Vector2(0.0f, 90.0f);
	private static readonly Vector2 cFocusSize = new Vector2(120.0f, 120.0f);
	private static readonly Vector2 cHpBarSize = new Vector2(120.0f, 30.0f);
	private static readonly Vector2 cSlideDistance = new Vector2(0.0f, 150.0f);
	private const float cFocusOffset = 8.0f;

	/// <summary>
	/// Index of the next step to open; the shown code only increments it, so each step opens at
	/// most once.
	/// </summary>
	private int eventIndex;
	private BattleTutorialEvent current;
	/// <summary>
	/// Starts as All, so nothing is blocked before the first step opens.
	/// </summary>
	private ControlMask ctrlMask = ControlMask.All;
	private CharacterUnit cursorTarget;
	private List<GameObject> views = new List<GameObject>();

	private Transform _cachedTransform;
	public Transform cachedTransform { get { if(_cachedTransform == null) { _cachedTransform = transform; } return _cachedTransform; } }

	/// <summary>チュートリアルのバトル中か</summary>
	public bool isTutorial { get { return SingleObject<ExternalData>.instance.isTutorialOpen; } }

	/// <summary>タップ待ちの手順を表示していて、バトルを止めるか</summary>
	public bool isTutorialUpdate() { return current != null && current.mask == ControlMask.None; }

	/// <summary>
	/// Outside the tutorial every control is allowed; inside it, a mask of Attack | FieldTouch
	/// allows Attack but not BuddyChange.
	/// </summary>
	public bool isCtrlMask(ControlMask mask) { return !isTutorial || (ctrlMask & mask) != 0; }

	/// <summary>カーソルで示した敵を攻撃範囲に入れているか（示した味方なら、狙った敵にその味方の攻撃も届き一緒に攻撃するか。示す味方がいなければ問わない）</summary>
	public bool isAttackCheck(CharacterUnit selectUnit, List<CharacterUnit> searchList)
	{
		// With no step open there is nothing to check against, so the attack is allowed.
		if(!isTutorial || current == null) { return true; }
		switch(current.cursor) {
			// ToTarget passes only when the attack's search list contains the enemy the cursor
			// pointed at.
			case CursorType.ToTarget: return searchList != null && cursorTarget != null && searchList.Contains(cursorTarget);
			// ToFriend runs SearchChainUnit from the pointed unit over the search list and passes
			// on a non-empty result; with no cursor target set it always passes.
			case CursorType.ToFriend: return cursorTarget == null || (searchList != null && GameBattle.GameUtility.SearchChainUnit(new[] { cursorTarget }, searchList).Count != 0);
			// ToSkill only needs the attack to reach at least one unit.
			case CursorType.ToSkill: return searchList != null && searchList.Count != 0;
		}
		return true;
	}

	public void CheckPointPass(CheckPoint point)
	{
		// While a wait-for-tap step is up, checkpoints are dropped rather than queued, so the next
		// step opens only if its checkpoint is passed again after the tap.
		if(!isTutorial || isTutorialUpdate()) { return; }
		var events = BattleTutorialContents.events;
		// Only the next step's checkpoint counts; e.g. right after _1_0 opens, passing
		// TurnChangeEnd does nothing, and only ActionEnd opens _1_1.
		if(events.Count <= eventIndex || events[eventIndex].checkPoint != point) { return; }

		// 操作を案内していた手順は、次の手順のチェックポイントで閉じる
		ViewClose();
		// The index moves on before TutorialOpen runs, so a checkpoint passed from inside that
		// call is matched against the following step.
		current = events[eventIndex++];
		ctrlMask = current.mask;
		GameManager.instance.TutorialOpen(current);
	}

	public void ViewClose()
	{
		// Views that were already destroyed fail the Unity null check and are skipped.
		foreach(GameObject go in views) { if(go) { Destroy(go); } }
		views.Clear();
		cursorTarget = null;
		// A closed wait-for-tap step gives every control back until the next step opens.
		if(current != null && current.mask == ControlMask.None) { ctrlMask = ControlMask.All; }
		current = null;
	}

	void Update()
	{
		// Any press of the primary mouse button or a touch closes a wait-for-tap step.
		if(isTutorialUpdate() && Input.GetMouseButtonDown(0)) { ViewClose(); }
	}

	//---------------------------------------//
	//               フォーカス               //
	//---------------------------------------//
	public void AddCharaFocus(CharacterUnit unit) { AddFocus(UnitPoint(unit), cFocusSize); }
	public void AddHPBarFocus(CharacterUnit unit) { AddFocus(UnitPoint(unit) + cHpBarOffset, cHpBarSize); }
	public void AddIconFocus(GameManager.BuddyUnit buddy) { AddWidgetFocus(buddy.front.getIcon); }
	public void AddIconAttributeFocus(GameManager.BuddyUnit buddy) { AddWidgetFocus(buddy.front.getIcon); }
	public void AddAttributeFocus(GameObject target)
	{
		if(!target) { return; }
		AddFocus(LocalPoint(target.transform.position), cFocusSize);
	}

	private void AddWidgetFocus(UIWidget widget)
	{
		if(!widget) { return; }
		AddFocus(LocalPoint(widget.cachedTransform.position), new Vector2(widget.width, widget.height));
	}

	private void AddFocus(Vector2 point, Vector2 size)
	{
		var focus = CreateView<TutorialFocus>("focus", point);
		// The rect is centered on point; e.g. a 120x120 focus at (0, 90) spans (-60, 30) to (60,
		// 150).
		focus.SetFocus(new Rect(point - size * 0.5f, size), Atlas(), cFocusOffset);
		focus.SetFocusAlpha(0.5f);
	}

	//---------------------------------------//
	//                カーソル                //
	//---------------------------------------//
	public void SetCursorTarget(CharacterUnit from, CharacterUnit to)
	{
		// Remembered for isAttackCheck; the Vector2 overload below leaves the previous target
		// unchanged.
		cursorTarget = to;
		AddCursor(UnitPoint(from), UnitPoint(to));
	}

	public void SetCursorTarget(CharacterUnit from, Vector2 point)
	{
		AddCursor(UnitPoint(from), point);
	}

	public void SetCursorIconSlide(GameManager.BuddyUnit buddy)
	{
		UIWidget icon = buddy.front.getIcon;
		if(!icon) { return; }
		Vector2 p = LocalPoint(icon.cachedTransform.position);
		// The slide cursor runs from the icon 150 units along local y.
		AddCursor(p, p + cSlideDistance);
	}

	public void SetCursorIconTouch(GameManager.BuddyUnit buddy)
	{
		UIWidget icon = buddy.front.getIcon;
		if(!icon) { return; }
		Vector2 p = LocalPoint(icon.cachedTransform.position);
		// Start and end are the same point, so the cursor shows no movement.
		AddCursor(p, p);
	}

	private void AddCursor(Vector2 from, Vector2 to)
	{
		CreateView<TutorialCursor>("cursor", from).SetCursor(from, to, Atlas());
	}

	private T CreateView<T>(string name, Vector2 point) where T : Component
	{
		var go = new GameObject(name, typeof(T));
		go.transform.parent = cachedTransform;
		go.transform.localScale = Vector3.one;
		// Set after parenting, so the view sits at point in this object's local space.
		go.transform.localPosition = point;
		views.Add(go);
		return go.GetComponent<T>();
	}

	private UIAtlas Atlas() { return GameManager.instance.container.commonAtlasPrefab; }
	private static Vector2 UnitPoint(CharacterUnit unit) { return unit.viewCenterPosition.FlipY(); }
	private Vector2 LocalPoint(Vector3 world) { return cachedTransform.InverseTransformPoint(world); }
}
