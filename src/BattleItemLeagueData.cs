/*
 * Serializable league settings for field items. They hold buff percentages per rarity and a list
 * of Info entries describing which potion spawns, how often and how many times. getItemList turns
 * each Info into an Item, whose GetLeagueItemStatus counts down and hands out LeagueItemStatus
 * records. ItemValue and Buff track active attack and speed modifiers and their remaining turns.
 */
using UnityEngine;
using System;

using GameBattle;
using static GameBattle.GameUtility;
using BattleItem;

[Serializable]
public class BattleItemLeagueData
{
    /// <summary>
    /// owner ties the modifier to the LeagueItemStatus that set it; RemoveStatus and UpdateStatus
    /// called with any other owner do nothing.
    /// </summary>
    public class ItemValue
    {
        BattleItemManager.LeagueItemStatus owner;
        int level;
        float value;
        int turn;
        bool isTime;
        /// <summary>
        /// While this is true, TurnDecrement leaves turn unchanged; CleanUp clears it.
        /// </summary>
        public bool update;

        public ItemValue() { }

        public float getValue { get { return value; } }
        public int getTurn { get { return turn; } }
        public int getLevel { get { return level; } }

        public void SetValue(BattleItemManager.LeagueItemStatus owner, int value, TurnOrTime tot, int level)
        {
            this.owner = owner;
            // Stored as a fraction, so 25 becomes 0.25.
            this.value = value * 0.01f;
            this.level = level;
            // A time-based tot gives int.MaxValue turns, and TurnDecrement skips time-based
            // values, so their remaining turns change only through UpdateStatus or removal.
            this.turn = tot.getTurn;
            this.isTime = tot.isTime;
        }

        public void RemoveStatus(BattleItemManager.LeagueItemStatus owner)
        {
            if (this.owner != owner) return;
            this.owner = null;
            value = 0;
            turn = 0;
        }

        public void UpdateStatus(BattleItemManager.LeagueItemStatus owner, float turnT)
        {
            if (this.owner != owner) return;
            // Rounds up, so 2.3 gives 3.
            turn = Mathf.CeilToInt(turnT);
        }

        public void TurnDecrement()
        {
            if (isTime) return;
            if (!update) turn = Mathf.Max(0, turn - 1);
            // The value is zeroed once turns reach 0, even when the update flag blocked this
            // decrement.
            if (turn == 0) value = 0;
        }

        public bool Reset()
        {
            // True when the modifier still had turns left before being cleared.
            bool r = turn != 0;
            value = 0;
            turn = 0;
            return r;
        }

        public void CleanUp()
        {
            update = false;
        }
    }

    public class Buff
    {
        public ItemValue atkRate = new ItemValue();
        public ItemValue spdRate = new ItemValue();

        public Buff() { }

        public void TurnUpdate()
        {
            atkRate.TurnDecrement();
            spdRate.TurnDecrement();
        }
    }

    [Serializable]
    public class ItemValueStatus
    {
        public int normal;
        public int rare;
        public int sRare;
    }

    [Serializable]
    public class TurnOrTime
    {
        public bool isTime;
        public int value;

        /// <summary>
        /// Time-based entries report int.MaxValue turns; turn-based ones report 0 time. getTime
        /// scales by 0.001, so 1500 gives 1.5.
        /// </summary>
        public int getTurn { get { return isTime ? int.MaxValue : value; } }
        public float getTime { get { return isTime ? value * 0.001f : 0; } }

        public TurnOrTime Clone { get { return MemberwiseClone() as TurnOrTime; } }
    }

    [Serializable]
    public class Info
    {
        public int rank;
        public bool isGrowth;

        public int maxLine = 0;//ポーションの同時最大数
        public BattleItemManager.PotionType potionType = BattleItemManager.PotionType.Heal;
        public TurnOrTime growth = new TurnOrTime();//上位タイプへの成長間隔
        public float speed = 0.1f;//移動速度
        public RandomInt emitInterval = new RandomInt(0);//発生する間隔
        public RandomInt emit = new RandomInt(0);//出現数
        public TurnOrTime time = new TurnOrTime();


        public Info Clone
        {
            get
            {
                // MemberwiseClone shares reference fields. growth and time are therefore replaced
                // with fresh memberwise copies, and the RandomInt fields with their own Clone
                // results.
                Info i = MemberwiseClone() as Info;
                i.growth = growth.Clone;
                i.emitInterval = emitInterval.Clone;
                i.emit = emit.Clone;
                i.time = time.Clone;
                return i;
            }
        }

        public Item Convert()
        {
            Item i = new Item();
            i.info = Clone;
            // emitCount and the first countdown are read once here; later intervals are read again
            // on each spawn.
            i.emitCount = emit.Value;
            i.next = emitInterval.Value;//発生までの時間
            return i;
        }
    }

    public class Item
    {
        public Info info;

        public int emitCount;//残り発生回数
        public int next;

        public BattleItemManager.LeagueItemStatus GetLeagueItemStatus()
        {
            if (emitCount <= 0) return null;
            // Pre-decrement: with next at 3, the first two calls return null and the third spawns.
            // A next of 0 or less spawns on the first call.
            if (0 < --next) return null;

            --emitCount;
            next = info.emitInterval.Value;
            BattleItemManager.LeagueItemStatus li = new BattleItemManager.LeagueItemStatus();
            li.item = this;
            li.speed = info.speed;
            // initPos makes BattleItemPotion.SetStatus set the potion to appear on its first
            // TurnUpdate, then clears the flag.
            li.initPos = true;
            li.randPos = true;
            li.potionType = info.potionType;
            switch (info.rank)
            {
                //通常のものはそのまま
                case 0:
                case 1:
                case 2:
                    // BattleItemPotion.SetStatus maps type 1 to Rare, 2 to SRare and anything else
                    // to Normal.
                    li.type = info.rank;
                    break;

                //レアとスーパーレアは少しランダム性を加える
                case 3:
                    li.type = GameManager.instance.RandomBool ? 0 : 1;
                    break;
                case 4:
                    li.type = GameManager.instance.RandomBool ? 1 : 2;
                    break;
                //強化アイテムはレアを除外
                case 5:
                    li.type = GameManager.instance.RandomBool ? 2 : 0;
                    break;
                //強化アイテムでランダム抽選を行いたいとき
                case 6:
                    li.type = GameManager.instance.RandomRange(0, 3);
                    break;
            }
            li.repeat = 0;
            // Without growth, the potion's level-up countdown starts at int.MaxValue.
            li.growth = info.isGrowth ? new GameUtility.RandomInt(info.growth.value) : null;
            // While wait is true, BattleItemPotion.Wait returns true, so TurnUpdate neither shows
            // nor levels the potion.
            li.wait = true;
            return li;
        }

    }

    public ItemValueStatus healRate = new ItemValueStatus();
    public ItemValueStatus atkUp = new ItemValueStatus();
    public ItemValueStatus speedUp = new ItemValueStatus();
    public ItemValueStatus atkDown = new ItemValueStatus();
    public ItemValueStatus speedDown = new ItemValueStatus();

    public Info[] list = new Info[0];

    public BattleItemLeagueData Clone
    {
        get
        {
            // The five ItemValueStatus fields stay shared with the source; only the list entries
            // are cloned.
            BattleItemLeagueData clone = MemberwiseClone() as BattleItemLeagueData;
            clone.list = new Info[list.Length];
            for (int i = list.Length - 1; 0 <= i; --i) clone.list[i] = list[i].Clone;
            return clone;
        }
    }

    public BetterList<Item> getItemList
    {
        get
        {
            BetterList<Item> l = new BetterList<Item>();
            // Writes BetterList's buffer and size directly, one Item per Info; an empty list gives
            // size 0.
            l.buffer = new Item[list.Length];
            l.size = list.Length;
            for (int i = l.size - 1; 0 <= i; --i) l[i] = list[i].Convert();
            return l;
        }
    }
}
