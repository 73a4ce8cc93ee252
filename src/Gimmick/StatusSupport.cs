using System;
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
            g_PolygonT = Mathf.Lerp(0.3f, 0.6f, 0.5f + 0.5f * Mathf.Sin(Time.time * Mathf.PI));
        }

        protected abstract Color color { get; }
        protected abstract IGimmick gimmick { get; }
        /// <summary>術の対象にできる罠か</summary>
        protected abstract bool getTrapType { get; }
        protected abstract void InitStatus(Data data);

        private Status _status = new Status();
        private IEnumerable<CharacterUnit> units = new CharacterUnit[0];
        private FlashEffect flash = new FlashEffect();
        private Action<IGimmick> removeCall;

        public Status status { get { return _status; } }

        public bool isMapGimmick { get { return _status.isMapGimmick; } }

        /// <summary>付与時の点滅色</summary>
        public Color flashColor { get { return flash.result; } }

        #region 初期化

        public void MapInit(Status source, IEnumerable<CharacterUnit> units)
        {
            var s = new Status();
            s.data = source.data.Clone;
            s.maps = new MapPoint[source.maps.Length];
            for (int i = 0; i < s.maps.Length; i++) s.maps[i] = source.maps[i].Clone;
            s.collision = source.collision;
            s.range = source.range;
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
            this.units = units ?? new CharacterUnit[0];

            if (isNew)
            {
                var data = s.data;
                s.isInfiniteTurn = !data.turn.minValid;
                s.turn = s.isInfiniteTurn ? 0 : data.turn.Value;
                s.currentTurn = 0;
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
            if (range != null && 0f < range.width)
            {
                return range.Contains(_status.data.mapPosition, range.circleAngle, mapPosition);
            }
            foreach (var c in _status.collision)
            {
                Vector2 up = c.up;
                up = up.sqrMagnitude <= 0f ? Vector2.up : up.normalized;
                Vector2 right = new Vector2(up.y, -up.x);
                Vector2 d = mapPosition - (Vector2)c.point;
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
            flash.Set(color, 30);
            if (_status.isInfiniteLife) return;

            _status.len = Mathf.Max(0, _status.len - 1);
            if (_status.len == 0 && removeCall != null)
            {
                removeCall(gimmick);
            }
        }

        public void Update()
        {
            flash.Update();
        }

        protected string TextToGimmickFormat(string label, params object[] args)
        {
            return string.Format(label, args);
        }
    }
}
