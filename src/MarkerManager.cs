/*
 * Collects drawing requests each frame in a LineMarker: strokes of points, band lines and range
 * circles. Update turns them into pooled arrow sprites, PolyLines and BattleRangeBlocks, which it
 * makes through creation callbacks that must be set first, and it deactivates unused pooled
 * objects instead of destroying them. For multiplayer it also keeps one PointMarker per deck
 * player, moving that player's marker toward a point or target and hiding their stamp after a
 * fixed time. Destroy and Initialize release every pooled object.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 指示線・攻撃範囲・通信マーカーの表示管理クラス
/// LineMarker に毎フレーム点や範囲を積み、Update でまとめて表示する
/// </summary>
public class MarkerManager
{
	/// <summary>マーカーを付けられるもの</summary>
	public interface IMarkerPoint
	{
		Vector2 getMarkerTransPosition { get; }
	}

	/// <summary>指示線と範囲を積むマーカー</summary>
	public class LineMarker
	{
		public class Point
		{
			public Vector2 position;
			public bool arrow;
			public Color color;
		}

		public class Line
		{
			public Vector2 from;
			public Vector2 to;
			public PolyLine.ArrowType type;
			public float width;
		}

		public class Range
		{
			public Vector2 center;
			public float rot;
			public CircleData circle;
			public float scale;
			public Color color;
			public BattleRangeBlock.TextureType type;
		}

		/// <summary>表示するか</summary>
		public bool enable = true;
		/// <summary>線を手前（ユニットより前）に出すか</summary>
		public bool topView;
		public Color color = Color.white;
		public BattleRangeBlock.TextureType blockTexType = BattleRangeBlock.TextureType.Normal;
		/// <summary>線の始点をずらす量</summary>
		public float polyStartY;

		private Color lineColor = Color.white;
		/// <summary>
		/// Each inner list is one stroke. Update joins consecutive points, so a stroke of three
		/// points gives two segments.
		/// </summary>
		public List<List<Point>> strokes = new List<List<Point>>();
		public List<Line> lines = new List<Line>();
		public List<Range> ranges = new List<Range>();
		/// <summary>
		/// Start of the next segment or line. ClearPoint resets it, so the next AddPoint opens a
		/// new stroke.
		/// </summary>
		private Vector2? lastPoint;

		public void ClearPoint()
		{
			strokes.Clear();
			lines.Clear();
			ranges.Clear();
			lastPoint = null;
		}

		public void SetColor(Color c, float alpha)
		{
			c.a = alpha;
			// The alpha always replaces c.a. Only points added afterwards take the new color,
			// while ranges use the public color field instead.
			lineColor = c;
		}

		/// <summary>次に足す点・線の始点を決める（新しい線になる）</summary>
		public void SetLastPoint(Vector2 point)
		{
			lastPoint = point;
			strokes.Add(new List<Point> { new Point { position = point, arrow = false, color = lineColor } });
		}

		public void AddPoint(Vector2 point, bool arrow = true)
		{
			// With no open stroke the point opens one rather than being dropped. SetLastPoint(A),
			// AddPoint(B), AddPoint(C) gives one stroke A, B, C, drawn as A to B and B to C.
			if(strokes.Count == 0 || lastPoint == null) { SetLastPoint(point); return; }
			strokes[strokes.Count - 1].Add(new Point { position = point, arrow = arrow, color = lineColor });
			lastPoint = point;
		}

		/// <summary>最後の点から帯状の線を引く</summary>
		public void AddLinePoint(Vector2 point, PolyLine.ArrowType type, float width)
		{
			// The line starts at the last point from any of the add methods. With no last point,
			// from equals to and the line has no length.
			lines.Add(new Line { from = lastPoint ?? point, to = point, type = type, width = width });
			lastPoint = point;
		}

		public void AddRangeCircle_Simple(Vector2 center, CharacterUnit.AttackParamInfo info, float scale)
		{
			// The rotation comes from the circle's own angle.
			AddRangeCircle_Custom(center, info.circle.circleAngle, info, scale);
		}

		public void AddRangeCircle_Custom(Vector2 center, float rot, CharacterUnit.AttackParamInfo info, float scale)
		{
			if(info == null || info.circle == null) { return; }
			ranges.Add(new Range { center = center, rot = rot, circle = info.circle, scale = scale, color = color, type = blockTexType });
		}
	}

	/// <summary>通信（マルチ）で他のプレイヤーが付けたマーカー</summary>
	private class PointMarker
	{
		public SpriteEffectController marker;
		public IMarkerPoint target;
		public Vector2 point;
		public Vector2 current;
		public float velocity;
		public UITexture stamp;
		public float stampTime;
	}

	/// <summary>スタンプを出しておく時間（秒）</summary>
	private const float cStampTime = 3.0f;
	private static readonly Vector3 cStampOffset = new Vector3(0.0f, 120.0f, 0.0f);

	private LineMarker marker = new LineMarker();

	private Func<UISprite> createBackUIArrow;
	private Func<UISprite> createFrontUIArrow;
	private Func<UISprite> createBackUISArrow;
	private Func<BattleRangeBlock> createFrontBlock;
	private Func<BattleRangeBlock> createBackBlock;
	private Func<PolyLine> createPolyLine;

	private List<UISprite> frontArrows = new List<UISprite>();
	private List<UISprite> backArrows = new List<UISprite>();
	private List<UISprite> arrowHeads = new List<UISprite>();
	private List<BattleRangeBlock> frontBlocks = new List<BattleRangeBlock>();
	private List<BattleRangeBlock> backBlocks = new List<BattleRangeBlock>();
	private List<PolyLine> polyLines = new List<PolyLine>();

	private Func<SpriteEffectController> createPointMarker;
	private Func<SpriteEffectController> createPointWave;
	private Func<UITexture> createStampFrame;
	private GameManager.BuddyUnit[] deck;
	private PointMarker[] points = new PointMarker[0];

	public void Initialize()
	{
		// Pooled objects and communication markers go first, then a fresh marker replaces the old
		// one, so topView, colors and other settings return to defaults.
		Destroy();
		marker = new LineMarker();
	}

	public void SetCreateBackUIArrowCall(Func<UISprite> callback) { createBackUIArrow = callback; }
	public void SetCreateFrontUIArrowCall(Func<UISprite> callback) { createFrontUIArrow = callback; }
	public void SetCreateBackUISArrowCall(Func<UISprite> callback) { createBackUISArrow = callback; }
	public void SetCreateFrontBlockCall(Func<BattleRangeBlock> callback) { createFrontBlock = callback; }
	public void SetCreateBackBlockCall(Func<BattleRangeBlock> callback) { createBackBlock = callback; }
	public void SetCreatePolyLineCall(Func<PolyLine> callback) { createPolyLine = callback; }

	public LineMarker GetMarker() { return marker; }

	/// <summary>積んだ点と範囲を消す</summary>
	public void Clear()
	{
		marker.ClearPoint();
		marker.enable = true;
	}

	/// <summary>積んだ点と範囲を表示する（暗転中は出さない）</summary>
	public void Update(bool blind)
	{
		// When blind or disabled every count stays zero, so the hide steps deactivate every pooled
		// object.
		bool view = marker.enable && !blind;

		int arrow = 0, head = 0;
		if(view) {
			foreach(var stroke in marker.strokes) {
				for(int i = 1; i < stroke.Count; ++i) {
					Vector2 from = stroke[i - 1].position.FlipY();
					Vector2 to = stroke[i].position.FlipY();
					// Each segment owns the front and back sprites at the same index. The sprite
					// for the current layer is drawn and its twin hidden, so switching topView
					// never leaves both showing.
					var front = Get(frontArrows, arrow, createFrontUIArrow);
					var back = Get(backArrows, arrow, createBackUIArrow);
					++arrow;
					SetArrow(marker.topView ? front : back, from, to, stroke[i].color);
					(marker.topView ? back : front).cachedGameObject.SetActive(false);
					if(stroke[i].arrow) {
						var h = Get(arrowHeads, head++, createBackUISArrow);
						// The head runs one unit from the segment end along its direction, so its
						// width falls back to the sprite's minimum.
						SetArrow(h, to, to + (to - from).normalized, stroke[i].color);
					}
				}
			}
		}
		Hide(frontArrows, arrow);
		Hide(backArrows, arrow);
		Hide(arrowHeads, head);

		int line = 0;
		if(view) {
			foreach(var l in marker.lines) {
				var p = Get(polyLines, line++, createPolyLine);
				p.gameObject.SetActive(true);
				p.SetArrow(l.type, l.from.FlipY(), l.to.FlipY(), l.width, marker.polyStartY);
			}
		}
		for(int i = line; i < polyLines.Count; ++i) { polyLines[i].gameObject.SetActive(false); }

		int block = 0;
		if(view) {
			foreach(var r in marker.ranges) {
				// Ranges use only the pool of the current layer, and the other pool is hidden from
				// index 0. With topView and 3 ranges, front blocks 0 to 2 show and every back
				// block hides.
				var b = Get(marker.topView ? frontBlocks : backBlocks, block, marker.topView ? createFrontBlock : createBackBlock);
				b.SetBlock(r.type, r.center.FlipY(), r.rot, r.circle, r.scale, r.color);
				++block;
			}
		}
		HideBlocks(frontBlocks, marker.topView ? block : 0);
		HideBlocks(backBlocks, marker.topView ? 0 : block);

		UpdatePointMarkers(blind);
	}

	private static T Get<T>(List<T> list, int index, Func<T> create) where T : Component
	{
		// Pools grow lazily through the creation callback, so that callback must be set before the
		// first draw that needs it.
		while(list.Count <= index) { list.Add(create()); }
		return list[index];
	}

	private static void Hide(List<UISprite> list, int from)
	{
		for(int i = from; i < list.Count; ++i) { if(list[i]) { list[i].cachedGameObject.SetActive(false); } }
	}

	private static void HideBlocks(List<BattleRangeBlock> list, int from)
	{
		for(int i = from; i < list.Count; ++i) { if(list[i]) { list[i].cachedGameObject.SetActive(false); } }
	}

	private static void SetArrow(UISprite sprite, Vector2 from, Vector2 to, Color color)
	{
		Vector2 d = to - from;
		sprite.cachedGameObject.SetActive(true);
		sprite.cachedTransform.localPosition = from;
		// The sprite is anchored at from, turned toward to and stretched to the distance, never
		// below its minimum width. From (0,0) to (30,40) this gives about 53.13 degrees and width
		// 50.
		sprite.cachedTransform.localRotation = Quaternion.Euler(0.0f, 0.0f, Mathf.Atan2(d.y, d.x) * Mathf.Rad2Deg);
		sprite.width = Mathf.Max(sprite.minWidth, Mathf.RoundToInt(d.magnitude));
		sprite.color = color;
	}

	//---------------------------------------//
	//          通信マーカー・スタンプ          //
	//---------------------------------------//
	public void SetCommunication(Func<SpriteEffectController> markerCall, Func<SpriteEffectController> waveCall, Func<UITexture> stampCall, GameManager.BuddyUnit[] deck)
	{
		createPointMarker = markerCall;
		createPointWave = waveCall;
		createStampFrame = stampCall;
		this.deck = deck;
		// Old markers and stamps are destroyed before the array is replaced, and each deck entry
		// gets its own PointMarker, so indexes match the deck.
		ResetCommunication();
		points = new PointMarker[deck.Length];
		for(int i = 0; i < points.Length; ++i) { points[i] = new PointMarker(); }
	}

	public void ResetCommunication()
	{
		for(int i = 0; i < points.Length; ++i) {
			ResetPointMarker(i);
			if(points[i].stamp) { UnityEngine.Object.Destroy(points[i].stamp.cachedGameObject); }
			points[i].stamp = null;
		}
	}

	public void ResetPointMarker(int index)
	{
		if(index < 0 || points.Length <= index) { return; }
		PointMarker p = points[index];
		if(p.marker) { UnityEngine.Object.Destroy(p.marker.cachedGameObject); }
		p.marker = null;
		p.target = null;
	}

	/// <summary>プレイヤー index のマーカーを point（相手がいれば相手）へ動かす</summary>
	public void ViewPointMarker(int index, float velocity, IMarkerPoint target, Vector2 point, bool isSend, bool inArea)
	{
		if(index < 0 || points.Length <= index) { return; }
		PointMarker p = points[index];
		// Out of area, the marker is removed instead of moved.
		if(!inArea) { ResetPointMarker(index); return; }

		if(!p.marker) {
			p.marker = createPointMarker();
			p.marker.PlayEffect(true, false);
			// A new marker starts at the point instead of sliding in. An existing one keeps its
			// current position and moves toward the new goal.
			p.current = point;
		}
		p.target = target;
		p.point = point;
		p.velocity = velocity;

		// A sent marker ripples where it lands.
		if(isSend && createPointWave != null) {
			var wave = createPointWave();
			wave.cachedTransform.localPosition = point;
			wave.SetPlayEndDestroy(true);
			wave.PlayEffect();
		}
	}

	/// <summary>プレイヤー index のプレートの上にスタンプを出す</summary>
	public void ViewStamp(int index, uint stampId)
	{
		if(index < 0 || points.Length <= index || createStampFrame == null) { return; }
		PointMarker p = points[index];
		if(!p.stamp) { p.stamp = createStampFrame(); }

		ExternalData ed = SingleObject<ExternalData>.instance;
		MultiStampData data = ed.GetMultiStampDataList(int.MaxValue).Find(d => d.id == (int)stampId);
		if(data == null) { return; }

		// The stamp is cut out of the combined stamp atlas, as the stamp menu does.
		var combiner = ed.rm.multiStampTextureCombiner;
		p.stamp.material = combiner.GetMaterial((uint)data.imageId);
		Vector2 uv = combiner.GetUV((uint)data.imageId);
		// The UV width and height are the contents size as a fraction of the atlas dimensions.
		p.stamp.uvRect = new Rect(uv.x, uv.y, combiner.contentsWidth * combiner.atlasInvWidth, combiner.contentsWidth * combiner.atlasInvHeight);
		p.stamp.cachedGameObject.SetActive(true);
		// Each new stamp restarts the full display time.
		p.stampTime = cStampTime;

		GameManager.BuddyUnit buddy = deck != null && index < deck.Length ? deck[index] : null;
		if(buddy != null && buddy.front) {
			// The stamp moves to the buddy's front world position and is then raised by the fixed
			// local offset. Without a front object it keeps its previous position.
			p.stamp.cachedTransform.position = buddy.front.cacheTrans.position;
			p.stamp.cachedTransform.localPosition += cStampOffset;
		}
	}

	private void UpdatePointMarkers(bool blind)
	{
		foreach(PointMarker p in points) {
			if(p.marker) {
				Vector2 goal = p.target != null ? p.target.getMarkerTransPosition : p.point;
				// The goal is read again every frame, so a marker with a target follows it. The
				// speed is velocity times ten per second, so velocity 50 covers 500 units in a
				// second.
				p.current = Vector2.MoveTowards(p.current, goal, p.velocity * Time.deltaTime * 10.0f);
				p.marker.cachedTransform.localPosition = p.current;
				// While blind the marker keeps moving but is hidden.
				p.marker.SetActive(!blind);
			}
			if(p.stamp && 0.0f < p.stampTime) {
				p.stampTime -= Time.deltaTime;
				// After the time runs out the stamp hides and is not counted down again until
				// ViewStamp resets the time.
				if(p.stampTime <= 0.0f) { p.stamp.cachedGameObject.SetActive(false); }
			}
		}
	}

	public void Destroy()
	{
		ResetCommunication();
		foreach(var s in frontArrows) { if(s) { UnityEngine.Object.Destroy(s.cachedGameObject); } }
		foreach(var s in backArrows) { if(s) { UnityEngine.Object.Destroy(s.cachedGameObject); } }
		foreach(var s in arrowHeads) { if(s) { UnityEngine.Object.Destroy(s.cachedGameObject); } }
		// Blocks and poly lines are handed back through Release, while sprites are destroyed. All
		// pools are then emptied, so later draws create new objects.
		foreach(var b in frontBlocks) { if(b) { b.Release(); } }
		foreach(var b in backBlocks) { if(b) { b.Release(); } }
		foreach(var p in polyLines) { if(p) { p.Release(); } }
		frontArrows.Clear();
		backArrows.Clear();
		arrowHeads.Clear();
		frontBlocks.Clear();
		backBlocks.Clear();
		polyLines.Clear();
	}
}
