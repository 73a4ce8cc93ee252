/*
 * Declares the serializable data for gimmicks: the kind enum, map points and 2D vectors for
 * placement, collision boxes, the configured Data and Info records, and the runtime Status. The
 * Clone properties deep copy by taking a MemberwiseClone and then replacing each nested reference
 * field with its own clone, so an edited copy does not change its source. Status has no Clone.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace Gimmick
{
    /// <summary>
    /// ギミックの種類。Create.Get が種類ごとの処理クラスを作る。
    /// </summary>
    public enum Type
    {
        Poison = 0,     //!< 毒
        ChakraDmg,      //!< チャクラ減少
        ChangeBind,     //!< 交代不能
        Bind,           //!< 行動不能
        Damage,         //!< ダメージ
        Heal,           //!< 回復
        AttrBoost,      //!< 属性強化
        Invalid,        //!< ギミック無効
        Barrier,        //!< バリア
        ScapeGoat,      //!< 確率回避
        ChakraHeal,     //!< チャクラ回復
    }

    [Serializable]
    public class MapPoint
    {
        public int effectId;
        public int folderId;
        public int offset;
        public OffsetType offsetType = OffsetType.Center;
        public GVector2 position = new GVector2();

        public MapPoint Clone
        {
            get
            {
                // MemberwiseClone alone would share position with the source, so position is
                // replaced by its own copy.
                var m = base.MemberwiseClone() as MapPoint;
                m.position = position.Clone;
                return m;
            }
        }
    }

    [Serializable]
    public class GVector2
    {
        public float x;
        public float y;

        public GVector2() { }
        public GVector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public GVector2 Clone
        {
            // Holds only floats, so the memberwise copy is already complete.
            get { return base.MemberwiseClone() as GVector2; }
        }

        /// <summary>
        /// Returns a new vector with y negated and leaves this one unchanged; for example, (3, 4)
        /// becomes (3, -4).
        /// </summary>
        public GVector2 FlipY()
        {
            return new GVector2(x, -y);
        }

        public static implicit operator Vector2(GVector2 val)
        {
            return new Vector2(val.x, val.y);
        }

        public static implicit operator Vector3(GVector2 val)
        {
            // The two-argument Vector3 constructor sets z to 0.
            return new Vector3(val.x, val.y);
        }

        public static implicit operator GVector2(Vector2 val)
        {
            return new GVector2(val.x, val.y);
        }

        /// <summary>
        /// Drops z, so converting back and forth loses depth.
        /// </summary>
        public static implicit operator GVector2(Vector3 val)
        {
            return new GVector2(val.x, val.y);
        }
    }

    [Serializable]
    public class GCollision
    {
        public GVector2 point = new GVector2();
        public GVector2 scale = new GVector2();
        public GVector2 up = new GVector2();
    }

    [Serializable]
    public class Data
    {
        public int mapGimmickId;    // 使用しているマップギミックのID

        public Type type;

        public bool floor;
        public bool isTrap;

        /// <summary>
        /// Defaults to -1, which isMapPoint treats as no life.
        /// </summary>
        public int life = -1;
        public GameBattle.GameUtility.RandomInt turn = new GameBattle.GameUtility.RandomInt();
        public GameBattle.GameUtility.RandomInt wait = new GameBattle.GameUtility.RandomInt();
        public GameBattle.GameUtility.RandomInt next = new GameBattle.GameUtility.RandomInt();
        public GameBattle.GameUtility.RandomInt repeat = new GameBattle.GameUtility.RandomInt();
        public GVector2 mapPosition = new GVector2();

        /// <summary>
        /// Read by each handler's InitStatus. Every handler shown uses only param1, as either an
        /// amount or a percent.
        /// </summary>
        public int param1, param2, param3, param4;

        public Target target = Target.All;

        /// <summary>
        /// True when turn's minValid is set or life is positive, so with the default life of -1 the
        /// result depends on turn alone.
        /// </summary>
        public bool isMapPoint { get { return turn.minValid || 0 < life; } }

        public Data Clone
        {
            get
            {
                // The RandomInt fields and mapPosition are references, so each is replaced by a
                // clone after the shallow copy.
                var d = base.MemberwiseClone() as Data;
                d.turn = turn.Clone;
                d.wait = wait.Clone;
                d.next = next.Clone;
                d.repeat = repeat.Clone;
                d.mapPosition = mapPosition.Clone;
                return d;
            }
        }
    }

    [Serializable]
    public class Info
    {
        public Data data = new Data();
        public List<MapPoint> maps = new List<MapPoint>();

        public Info Clone
        {
            get
            {
                var i = base.MemberwiseClone() as Info;
                i.data = data.Clone;

                // Builds a fresh list of cloned points, since the memberwise copy would share both
                // the list and its entries.
                i.maps = new List<MapPoint>();
                foreach (var m in maps)
                {
                    i.maps.Add(m.Clone);
                }

                return i;
            }
        }
    }

    [Serializable]
    public class Status
    {
        public bool isInfiniteTurn;
        public bool isInfiniteLife;
        public int maxLife;
        public int currentTurn;
        public int turn;
        public int repeat;
        public int len;
        /// <summary>
        /// The damage and poison handlers flag trap damage only when this is false.
        /// </summary>
        public bool isMapGimmick;

        public Data data = new Data();
        /// <summary>
        /// Both arrays default to empty, so they are not null on a new instance.
        /// </summary>
        public MapPoint[] maps = new MapPoint[0];
        public GCollision[] collision = new GCollision[0];

        public CircleData range = new CircleData();
    }
}
