/*
 * Keeps the state shared by every gimmick type in a Status. MapInit, TrapInit and Reflect all go
 * through Setup, which sets turns and uses for a new gimmick and then lets the subclass read its
 * data in InitStatus. Each turn, TurnDecrement counts down and TurnRefresh reports when turns or
 * uses are gone, while Grant spends a use and calls the removal callback at zero. For display,
 * GetPolygonCount and SetPolygon fill a shared mesh, Update keeps the bar and label current, and
 * LostUpdate fades the floor before Trash destroys it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Gimmick
{
    /// <summary>
    /// ギミック共通の処理：状態の作成、範囲判定、ターンと回数の管理、付与時の点滅。
    /// 種類ごとのクラスは InitStatus で値を読み、TurnUpdate / PassiveSet で効果を積む。
    /// </summary>
    public abstract class StatusSupport
    {
        /// <summary>範囲表示の透明度（毎フレーム GlobalUpdate で脈打つ）</summary>
        public static float g_PolygonT = 0.5f;

        public static void GlobalUpdate()
        {
            // 0.5 + 0.5·sin swings between 0 and 1 over a two-second period, so the value runs
            // from 0.3 to 0.6: 0.45 at time 0, 0.6 at 0.5 s and 0.3 at 1.5 s. The field is static,
            // so every gimmick pulses together.
            g_PolygonT = Mathf.Lerp(0.3f, 0.6f, 0.5f + 0.5f * Mathf.Sin(Time.time * Mathf.PI));
        }

        protected abstract Color color { get; }
        /// <summary>
        /// The IGimmick that wraps this instance. The removal callback receives it, map objects
        /// link to it, and getModule returns it.
        /// </summary>
        protected abstract IGimmick gimmick { get; }
        /// <summary>術の対象にできる罠か</summary>
        protected abstract bool getTrapType { get; }
        /// <summary>
        /// Called last in Setup, after turns and uses are in place, for both new and restored
        /// state.
        /// </summary>
        protected abstract void InitStatus(Data data);

        /// <summary>
        /// Starts as an empty Status with an empty unit list, so members can be read before any
        /// setup.
        /// </summary>
        private Status _status = new Status();
        private IEnumerable<CharacterUnit> units = new CharacterUnit[0];
        private FlashEffect flash = new FlashEffect();
        /// <summary>
        /// Stays null until SetRemoveGimmick is called, and Grant checks it before calling.
        /// </summary>
        private Action<IGimmick> removeCall;

        public Status status { get { return _status; } }

        public bool isMapGimmick { get { return _status.isMapGimmick; } }

        /// <summary>付与時の点滅色</summary>
        public Color flashColor { get { return flash.result; } }

        #region 初期化

        public void MapInit(Info source, IEnumerable<CharacterUnit> units)
        {
            var s = new Status();
            s.data = source.data.Clone;
            // The copy has as many map points as the source, each taken through Clone.
            s.maps = new MapPoint[source.maps.Count];
            for (int i = 0; i < s.maps.Length; i++) s.maps[i] = source.maps[i].Clone;
            // 当たりの形は床の演出を作るときに決まる（SetFloorEffect）
            s.range = null;
            s.isMapGimmick = true;
            Setup(s, units, true);
        }

        public void Reflect(Status status, IEnumerable<CharacterUnit> units)
        {
            Setup(status, units, false);
        }

        public void TrapInit(Data data, CircleData circle, CharacterUnit owner, Vector2 position, IEnumerable<CharacterUnit> myUnits, IEnumerable<CharacterUnit> emUnits)
        {
            var s = new Status();
            s.data = data;
            s.data.mapPosition = position;
            s.range = circle;
            s.isMapGimmick = false;

            // Target decides which sides are kept: Attacker keeps only emUnits, Defender keeps
            // only myUnits, and any other value keeps both.
            var list = new List<CharacterUnit>();
            if (data.target != Target.Attacker) list.AddRange(myUnits);
            if (data.target != Target.Defender) list.AddRange(emUnits);
            Setup(s, list, true);
        }

        /// <summary>
        /// isNew のときはデータからターン・回数を引く。中断から戻すときは状態のまま。
        /// </summary>
        private void Setup(Status s, IEnumerable<CharacterUnit> units, bool isNew)
        {
            _status = s;
            // A null unit list becomes empty, so GetHitUnits then finds nothing instead of
            // failing.
            this.units = units ?? new CharacterUnit[0];

            if (isNew)
            {
                var data = s.data;
                // A turn value whose minValid is false means no turn limit: turn is left at 0 and
                // never counted down.
                s.isInfiniteTurn = !data.turn.minValid;
                s.turn = s.isInfiniteTurn ? 0 : data.turn.Value;
                s.currentTurn = 0;
                // A negative life means unlimited uses, with maxLife and len at 0, and TurnRefresh
                // then ignores len. Life 3 gives maxLife 3 and len 3.
                s.isInfiniteLife = data.life < 0;
                s.maxLife = s.isInfiniteLife ? 0 : data.life;
                s.len = s.maxLife;
                s.repeat = data.repeat.Value;
            }

            InitStatus(s.data);
        }

        public void SetRemoveGimmick(Action<IGimmick> callback)
        {
            removeCall = callback;
        }

        #endregion

        #region ターン

        public void TurnDecrement()
        {
            // currentTurn counts up even without a turn limit, while turn stops at 0. With turn 1,
            // one call leaves 0 and TurnRefresh then returns true.
            ++_status.currentTurn;
            if (!_status.isInfiniteTurn)
            {
                _status.turn = Mathf.Max(0, _status.turn - 1);
            }
        }

        /// <summary>ターンか回数が尽きたら true</summary>
        public bool TurnRefresh()
        {
            if (!_status.isInfiniteTurn && _status.turn <= 0) return true;
            if (!_status.isInfiniteLife && _status.len <= 0) return true;
            return false;
        }

        public bool CurrentTarget()
        {
            // All three must hold: the subclass allows targeting, the data marks a trap, and the
            // gimmick still has turns and uses left.
            return getTrapType && _status.data.isTrap && !TurnRefresh();
        }

        #endregion

        #region 範囲

        /// <summary>
        /// 位置が範囲に入るか。範囲（CircleData）があれば設置位置を中心に、
        /// 無ければマップの当たり（中心 point、大きさ scale、上向き up の四角）で判定する。
        /// </summary>
        protected bool isHit(CharacterUnit unit, Vector2 mapPosition)
        {
            var range = _status.range;
            // A range wider than 0 takes priority. A zero-width range falls through to the map
            // collision boxes.
            if (range != null && 0f < range.width)
            {
                return range.Contains(_status.data.mapPosition, range.circleAngle, mapPosition);
            }
            foreach (var c in _status.collision)
            {
                Vector2 up = c.up;
                // A zero up vector counts as straight up, and right is up turned a quarter turn
                // clockwise.
                up = up.sqrMagnitude <= 0f ? Vector2.up : up.normalized;
                Vector2 right = new Vector2(up.y, -up.x);
                Vector2 d = mapPosition - (Vector2)c.point;
                // Tests the box in its own axes. With point (10,10), scale (4,2), up (0,1) and a
                // position of (11.5,10.8), the offsets are 1.5 and 0.8, which fit inside
                // half-sizes 2 and 1, so it is a hit.
                if (Mathf.Abs(Vector2.Dot(d, right)) <= c.scale.x * 0.5f
                    && Mathf.Abs(Vector2.Dot(d, up)) <= c.scale.y * 0.5f)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>範囲内の生きている対象ユニット</summary>
        protected IEnumerable<CharacterUnit> GetHitUnits()
        {
            // The iterator is lazy: the unit list is walked again, with positions as they are at
            // that moment, each time the result is enumerated.
            foreach (var unit in units)
            {
                if (unit == null || !unit.isAlive) continue;
                if (isHit(unit, unit.mapPosition)) yield return unit;
            }
        }

        #endregion

        /// <summary>効果が付与された：回数を減らし、点滅させる。回数が尽きたら取り除く。</summary>
        protected void Grant()
        {
            // The flash runs on every grant, even with unlimited uses, which spend nothing.
            flash.Set(color, 30);
            if (_status.isInfiniteLife) return;

            _status.len = Mathf.Max(0, _status.len - 1);
            // len is clamped at 0, and the removal callback is called whenever a grant leaves it
            // at 0.
            if (_status.len == 0 && removeCall != null)
            {
                removeCall(gimmick);
            }
        }

        public void Update()
        {
            flash.Update();
            // Asks for a redraw while the flash runs, and once more when the colour no longer
            // matches the one SetPolygon last wrote, which covers the end of the flash.
            if (flash.isTime || lastColor != polygonColor) isUpdateDraw = true;
            UpdateImage();
        }

        #region 表示

        /// <summary>範囲の円を描く分割数</summary>
        private const int cCircleDivide = 24;

        private MapObjSort _mos;
        private SpriteEffectController[] floorEffects = new SpriteEffectController[0];
        private HpBar lifeBar;
        private UILabel turnLabel;
        private bool isBlind;
        private bool isMark;
        /// <summary>
        /// Seconds left in the fade after removal; LostUpdate uses this value as the floor's alpha.
        /// </summary>
        private float lostTime = 1f;
        /// <summary>
        /// The colour last written into the mesh, compared in Update to spot a change.
        /// </summary>
        private Color lastColor;

        private Action<BattleLabelManager.DamageParams, GameBattle.GameUtility.IModuleAccessor> damageEmit;
        private Action<GameBattle.GameUtility.IModuleAccessor, GameBattle.GameUtility.IModuleAccessor> hitEmit;
        private Action<int, int, GameBattle.GameUtility.IModuleAccessor> slipEmit;
        private Action<int, CharacterUnit> healEmit;
        private Action<Vector2> missEmit;
        private Func<SpriteUserSettingManager.HitType, Transform, SpriteEffectController> hitTypeCall;

        public MapObjSort mos { get { return _mos; } }
        public GameBattle.GameUtility.IModuleAccessor getModule { get { return gimmick; } }
        public bool isUpdateDraw { get; set; }

        public void SetDamageEmitCall(Action<BattleLabelManager.DamageParams, GameBattle.GameUtility.IModuleAccessor> callback) { damageEmit = callback; }
        public void SetHitEmitCall(Action<GameBattle.GameUtility.IModuleAccessor, GameBattle.GameUtility.IModuleAccessor> callback) { hitEmit = callback; }
        public void SetSlipEmitCall(Action<int, int, GameBattle.GameUtility.IModuleAccessor> callback) { slipEmit = callback; }
        public void SetHealEmitCall(Action<int, CharacterUnit> callback) { healEmit = callback; }
        public void SetMissEmitCall(Action<Vector2> callback) { missEmit = callback; }
        public void SetHitTypeCall(Func<SpriteUserSettingManager.HitType, Transform, SpriteEffectController> callback) { hitTypeCall = callback; }

        // IModuleAccessor：範囲の中心（範囲が無ければ最初の当たり）にある物として扱う
        public int uniqueId { get { return -1 - _status.data.mapGimmickId; } }
        public Vector2 mapPosition
        {
            get
            {
                // Same rule as isHit: the range centre when the range is wider than 0, else the
                // first collision point, else the data position.
                bool useRange = _status.range != null && 0f < _status.range.width;
                if (!useRange && 0 < _status.collision.Length) return _status.collision[0].point;
                return _status.data.mapPosition;
            }
        }
        public Vector2 viewPosition { get { return mapPosition; } }
        public Vector2 WaistTopPosition { get { return mapPosition; } }
        public Vector2 platePosition { get { return mapPosition; } }
        public bool isFieldMount { get { return !TurnRefresh(); } }
        public bool isDefender { get { return _status.data.target == Target.Defender; } }
        public bool isPlayer { get { return false; } }
        /// <summary>
        /// Unity's object truth test treats a destroyed map object or effect as absent, so null is
        /// returned in that case.
        /// </summary>
        public SpriteUserSettingManager.ICallObject callObject { get { return _mos && _mos.effect ? _mos.effect : null; } }

        public void AddLoadList()
        {
            var esc = SingleObject<EffectSpriteCreate>.instance;
            foreach (var map in _status.maps) esc.AddLoadGimmick(map);
        }

        public void LoadEndAttachObject(List<MapObjSort> mapObjSorts, Func<int, Vector2, MapObjSort> createEffect)
        {
            int id = _status.data.mapGimmickId;
            if (mapObjSorts != null) _mos = mapObjSorts.Find(m => m.mapGimmickId == id);
            // Floor gimmicks get no map object here, because SetFloorEffect draws them instead.
            // Any object found or made is linked back to this gimmick.
            if (!_mos && !_status.data.floor && createEffect != null) _mos = createEffect(id, _status.data.mapPosition);
            if (_mos) _mos.gimmickLink = gimmick;
        }

        public IEnumerator SetFloorEffect(Func<Status, Action<SpriteEffectController[]>, IEnumerator> createFloor)
        {
            if (!_status.data.floor || createFloor == null) yield break;
            // The floor coroutine runs inside this one and passes on each yield. Its callback
            // stores the effects, and a null result is stored as an empty array.
            var rout = createFloor(_status, effects => floorEffects = effects ?? new SpriteEffectController[0]);
            while (rout.MoveNext()) yield return rout.Current;
            // Asks for a redraw once the floor is built, since the hit shape is settled there.
            isUpdateDraw = true;
        }

        public void SetUseImageData(Func<HpBar> hpBarCreate, Func<UILabel> labelCreate)
        {
            // Only limited uses get a bar and only limited turns get a label; unlimited ones get
            // neither.
            if (!_status.isInfiniteLife && hpBarCreate != null) lifeBar = hpBarCreate();
            if (!_status.isInfiniteTurn && labelCreate != null) turnLabel = labelCreate();
            UpdateImage();
        }

        /// <summary>残り回数のバーと残りターンのラベルを状態に合わせる</summary>
        private void UpdateImage()
        {
            Vector3 p = ((Vector2)mapPosition).FlipY();
            if (GameBattle.GameUtility.mirrorWorld) p.x = -p.x;
            if (lifeBar)
            {
                lifeBar.cachedGameObject.SetActive(!isBlind);
                lifeBar.cachedTransform.localPosition = p;
                lifeBar.SetMaxHp(_status.maxLife);
                lifeBar.SetHp(_status.len);
                // len 2 of maxLife 4 gives 0.5, and maxLife 0 gives 0 instead of dividing by zero.
                lifeBar.SetProgress(0 < _status.maxLife ? (float)_status.len / _status.maxLife : 0f);
            }
            if (turnLabel)
            {
                turnLabel.cachedGameObject.SetActive(!isBlind);
                turnLabel.cachedTransform.localPosition = p;
                turnLabel.text = _status.turn.ToString();
            }
        }

        public void BlindBegin() { SetShow(false); }
        public void BlindEnd() { SetShow(true); }

        private void SetShow(bool show)
        {
            // isBlind is kept so that UpdateImage, which runs every frame, keeps the bar and label
            // hidden until BlindEnd.
            isBlind = !show;
            foreach (var ef in floorEffects) if (ef) ef.show = show;
            if (_mos) _mos.show = show;
            UpdateImage();
        }

        public void Record()
        {
            // Stores the derived position so a restored status keeps it; a collision-based gimmick
            // saves its first collision point.
            _status.data.mapPosition = mapPosition;
        }

        public void CurrentMark()
        {
            isMark = true;
            isUpdateDraw = true;
        }

        // ILostData：取り除かれた後、床と表示を1秒で消す
        public void UpdateReset()
        {
            // A mark lasts one frame: clearing it asks for one more redraw so the highlight
            // disappears.
            if (isMark) isUpdateDraw = true;
            isMark = false;
        }

        public bool LostUpdate()
        {
            // Returns true only on a call after the fade has reached 0. Until then the alpha
            // equals the seconds left, falling from 1, and the bar and label stay hidden.
            if (lostTime <= 0f) return true;
            lostTime = Mathf.Max(0f, lostTime - Time.deltaTime);
            var c = new Color(1f, 1f, 1f, lostTime);
            foreach (var ef in floorEffects) if (ef) ef.mulColor = c;
            if (lifeBar) lifeBar.cachedGameObject.SetActive(false);
            if (turnLabel) turnLabel.cachedGameObject.SetActive(false);
            return false;
        }

        public void Trash()
        {
            // References are cleared after the objects are destroyed, so later calls skip them.
            foreach (var ef in floorEffects) if (ef) UnityEngine.Object.Destroy(ef.cachedGameObject);
            floorEffects = new SpriteEffectController[0];
            if (lifeBar) UnityEngine.Object.Destroy(lifeBar.cachedGameObject);
            if (turnLabel) UnityEngine.Object.Destroy(turnLabel.cachedGameObject);
            lifeBar = null;
            turnLabel = null;
        }

        /// <summary>範囲の色：付与の点滅中はその色、選ばれていれば明るく</summary>
        private Color polygonColor
        {
            get
            {
                Color c = flash.isTime ? flashColor : Effect.GetColor(gimmick.effectType);
                // A marked gimmick is drawn halfway to white, on top of either the flash colour or
                // the type colour.
                return isMark ? Color.Lerp(c, Color.white, 0.5f) : c;
            }
        }

        /// <summary>
        /// Same condition as isHit and mapPosition, so drawing and hit testing use the same shape.
        /// </summary>
        private bool isRangeDraw { get { return _status.range != null && 0f < _status.range.width; } }

        public void GetPolygonCount(ref int vertexCount, ref int indexCount)
        {
            if (isRangeDraw)
            {
                // Adds to the counts rather than setting them. A fan takes the centre plus 25 rim
                // points, which is 26 vertices, and 24 triangles, which is 72 indices.
                vertexCount += cCircleDivide + 2;
                indexCount += cCircleDivide * 3;
                return;
            }
            vertexCount += _status.collision.Length * 4;
            indexCount += _status.collision.Length * 6;
        }

        public void SetPolygon(ref int vertexCount, ref int indexCount, Vector3[] vtxs, Vector3[] nols, int[] tris, Color[] cols)
        {
            // Writes from the running counts and advances them, so the arrays must already be
            // sized with GetPolygonCount.
            int v0 = vertexCount;
            if (isRangeDraw)
            {
                var range = _status.range;
                Vector2 center = _status.data.mapPosition;
                // The spread is capped at 360 degrees. With param 90 and circleAngle 0, the fan
                // sweeps from -45 to 45 in 24 steps of 3.75, at a radius of width / 2.
                float half = Mathf.Min(range.param, 360) * 0.5f;
                vtxs[vertexCount++] = ToView(center);
                for (int i = 0; i <= cCircleDivide; ++i)
                {
                    float a = range.circleAngle - half + 2f * half * i / cCircleDivide;
                    vtxs[vertexCount++] = ToView(center + GameBattle.GameUtility.VectorRotate(new Vector2(0f, range.width * 0.5f), a));
                }
                for (int i = 0; i < cCircleDivide; ++i)
                {
                    tris[indexCount++] = v0;
                    tris[indexCount++] = v0 + 1 + i;
                    tris[indexCount++] = v0 + 2 + i;
                }
            }
            else
            {
                foreach (var c in _status.collision)
                {
                    Vector2 up = c.up;
                    up = up.sqrMagnitude <= 0f ? Vector2.up : up.normalized;
                    Vector2 right = new Vector2(up.y, -up.x) * (c.scale.x * 0.5f);
                    up *= c.scale.y * 0.5f;
                    Vector2 p = c.point;
                    int b = vertexCount;
                    // Corners go round the box in order: -right-up, +right-up, +right+up,
                    // -right+up. The two triangles share the first and third corners.
                    vtxs[vertexCount++] = ToView(p - right - up);
                    vtxs[vertexCount++] = ToView(p + right - up);
                    vtxs[vertexCount++] = ToView(p + right + up);
                    vtxs[vertexCount++] = ToView(p - right + up);
                    tris[indexCount++] = b; tris[indexCount++] = b + 1; tris[indexCount++] = b + 2;
                    tris[indexCount++] = b; tris[indexCount++] = b + 2; tris[indexCount++] = b + 3;
                }
            }
            // Every vertex this gimmick wrote gets one colour and a normal facing back. Storing
            // the colour lets Update notice the next change.
            Color col = polygonColor;
            lastColor = col;
            for (int i = v0; i < vertexCount; ++i)
            {
                nols[i] = Vector3.back;
                cols[i] = col;
            }
            isUpdateDraw = false;
        }

        /// <summary>マップ座標（y下向き）から表示座標へ</summary>
        private static Vector3 ToView(Vector2 p)
        {
            // Map y points down, so it is flipped, and x is mirrored when the world is mirrored.
            Vector3 v = p.FlipY();
            if (GameBattle.GameUtility.mirrorWorld) v.x = -v.x;
            return v;
        }

        #endregion

        protected string TextToGimmickFormat(string label, params object[] args)
        {
            // string.Format throws a FormatException when the label refers to more arguments than
            // it is given.
            return string.Format(label, args);
        }
    }
}
