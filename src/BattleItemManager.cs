/*
 * Keeps the battle's potion items. It builds each potion from an ItemStatus, updates potions every
 * frame, retires some when a character's turn starts and respawns others a limited number of
 * times. The scene supplies sprites, shadows, particles, effects, positions and result handlers
 * through the Set callbacks, which must be set before any potion is made. Potions stay in itemList
 * while in play and in removeList until SafeDestroy lets them go. statusList holds statuses whose
 * result callback has fired since the last TurnUpdate, and MileStone copies these lists out and
 * rebuilds them for replay.
 */
using GameBattle;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MileStoneItem = BattleItemPotion.MileStone;

#pragma warning disable 1591

public class BattleItemManager : RoutineManagerBase, IEnumerable<BattleItemPotion>
{
    /// <summary>アイテムの種類</summary>
    public enum PotionType
    {
        None,

        /// <summary>HP回復</summary>
        Heal,
        /// <summary>Chakra回復</summary>
        Chakra,
        /// <summary>攻撃UP</summary>
        AtkUp,
        /// <summary>速度UP</summary>
        SpeedUp,
        /// <summary>攻撃DOWN</summary>
        AtkDown,
        /// <summary>速度DOWN</summary>
        SpeedDown,
        /// <summary>もっとChakra回復</summary>
        ExChakra,
        /// <summary>封印回復</summary>
        Bind,
    }

    /// <summary>
    /// アイテム生成データ
    /// </summary>
    [Serializable]
    public class ItemStatus
    {
        public PotionType potionType = PotionType.Heal;
        /// <summary>
        /// Ranges of RandomInt; the conversion from MapItemInfo fills their min and max.
        /// </summary>
        public GameUtility.RandomInt turn = new GameUtility.RandomInt();
        public GameUtility.RandomInt growth = new GameUtility.RandomInt();

        /// <summary>
        /// マップギミック用　生成の一意を表すID
        /// </summary>
        public int uniqueId;
        /// <summary>
        /// マップギミック用　表示位置X
        /// </summary>
        public int x;
        /// <summary>
        /// マップギミック用　表示位置Y
        /// </summary>
        public int y;
        /// <summary>
        /// マップギミック用　アイテムランクのタイプ
        /// </summary>
        public int type;

        /// <summary>
        /// マップギミック用　入場時に移動するか
        /// </summary>
        public bool initPos;
        /// <summary>
        /// マップギミック用　発生位置をランダム化するか
        /// </summary>
        public bool randPos;

        /// <summary>
        /// マップギミック用　発生ウェーブ
        /// </summary>
        public int repeat;
        /// <summary>
        /// マップギミック用　待機中か
        /// lua側からtrueにするケースはありません
        /// </summary>
        private bool _wait;
        public bool wait { get { return _wait; } set { _wait = value; } }

        /// <summary>
        /// Only HealHp and HealChakra map items convert; any other main type yields null, which
        /// AddPotion then rejects. repeat is drawn once per conversion from minRepeat and maxRepeat
        /// + 1 through GameManager's random source, and uniqueId and wait keep their defaults.
        /// </summary>
        public static implicit operator ItemStatus( MapItemInfo val )
        {
            var type = PotionType.Heal;
            switch (val.mainType)
            {
                case MapItem.MainType.HealHp:
                    type = PotionType.Heal;
                    break;
                case MapItem.MainType.HealChakra:
                    type = PotionType.Chakra;
                    break;
                default:
                    return null;
            }
            return new ItemStatus
            {
                x = val.x,
                y = val.y,
                potionType = type,
                type = val.type,
                initPos = val.initPos,
                randPos = val.randPos,
                turn = {
                    min = val.minTurn,
                    max = val.maxTurn,
                },
                repeat = GameManager.instance.RandomRange(val.minRepeat, val.maxRepeat + 1),
                growth = {
                    min = val.minGrowthTurn,
                    max = val.maxGrowthTurn,
                },
            };
        }
    }
    
    /// <summary>
    /// 回想用データ
    /// </summary>
    [Serializable]
    public class MileStone
    {
        public MileStoneItem[] itemList = new MileStoneItem[ 0 ];
        public ItemStatus[] statusList = new ItemStatus[ 0 ];

        /// <summary>
        /// 回想用データ記録
        /// </summary>
        public void Record( BattleItemManager manager )
        {
            // Arrays are reallocated only when a size differs, so existing MileStoneItem objects
            // are reused and overwritten in place.
            if ( itemList.Length != manager.itemList.size )
            {
                itemList = new MileStoneItem[ manager.itemList.size ];
            }
            if ( statusList.Length != manager.statusList.size )
            {
                statusList = new ItemStatus[ manager.statusList.size ];
            }
            for ( int i = manager.itemList.size - 1 ; 0 <= i ; i-- )
            {
                // An empty slot, for example after a reallocation, gets a new MileStoneItem.
                MileStoneItem val = itemList[ i ] ?? new MileStoneItem();
                val.Record( manager.itemList[ i ] );
                itemList[ i ] = val;
            }
            for ( int i = manager.statusList.size - 1 ; 0 <= i ; i-- )
            {
                // Stores the same ItemStatus references, not copies.
                statusList[ i ] = manager.statusList[ i ];
            }
        }
        /// <summary>
        /// 回想用データ再生
        /// </summary>
        public void Reflect( BattleItemManager manager )
        {
            // The manager works on a copy of this array, but the ItemStatus objects are shared,
            // so changes to repeat made after replay also change the recorded data.
            manager.statusList.buffer = (ItemStatus[])statusList.Clone();
            // The BetterList size is set by hand to match the assigned buffer.
            manager.statusList.size = statusList.Length;
            // Destroy is not called on the potions dropped here; each recorded item is rebuilt
            // through CreatePotion, so the factory callbacks must already be set.
            manager.itemList.Clear();
            foreach ( MileStoneItem val in itemList )
            {
                BattleItemPotion potion = manager.CreatePotion( val.status );
                val.Reflect( potion );
                manager.itemList.Add( potion );
            }
        }
    }

    /// <summary>
    /// リーグ用　アイテム生成データ
    /// </summary>
    public class LeagueItemStatus : ItemStatus
    {
        public BattleItemLeagueData.Item item;
        public float speed;
    }

    /// <summary>
    /// Factories and handlers supplied by the scene through the Set methods; Destroy clears all of
    /// them except prevResultPvP.
    /// </summary>
    Func<UISprite> createImage;
    Func<SpriteEffectController> createShadow;
    Func<BattleParticle> createParticle;
    Func<ItemStatus, Vector2> setPoint;
    Func<PotionType, SpriteEffectController> createEmit;
    Func<PotionType, SpriteEffectController> createLevelUp;
    Action<PotionType, GameUtility.ItemLevelType, Vector2> result;
    Action<LeagueItemStatus> prevResultPvP;

    /// <summary>
    /// Potions in play; Update, ItemRefresh, TurnUpdate, LevelUpItem and the enumerator work on
    /// this list.
    /// </summary>
    BetterList<BattleItemPotion> itemList = new BetterList<BattleItemPotion>();
    /// <summary>
    /// Potions taken out of play; they are still updated every frame until SafeDestroy returns true
    /// in CheckDestroy.
    /// </summary>
    BetterList<BattleItemPotion> removeList = new BetterList<BattleItemPotion>();
    /// <summary>
    /// Statuses queued by the result callback of normal-battle potions, waiting for TurnUpdate to
    /// respawn or drop them.
    /// </summary>
    BetterList<ItemStatus> statusList = new BetterList<ItemStatus>();
    /// <summary>現在配置されているアイテム数</summary>
    public int getItemCount { get { return itemList.size; } }

    public void Initialize()
    {
    }

    #region コールバック関連

    public void SetCreateImage( Func<UISprite> callback )
    {
        createImage = callback;
    }
    public void SetCreateShadow( Func<SpriteEffectController> callback )
    {
        createShadow = callback;
    }
    public void SetCreateParticle( Func<BattleParticle> callback )
    {
        createParticle = callback;
    }
    public void SetPointCallback( Func<ItemStatus, Vector2> callback )
    {
        setPoint = callback;
    }
    public void SetCreateEmit( Func<PotionType, SpriteEffectController> callback )
    {
        createEmit = callback;
    }
    public void SetCreateLevelUp( Func<PotionType, SpriteEffectController> callback )
    {
        createLevelUp = callback;
    }
    public void SetPrevResultPvP( Action<LeagueItemStatus> callback )
    {
        prevResultPvP = callback;
    }
    public void SetResult( Action<PotionType, GameUtility.ItemLevelType, Vector2> callback )
    {
        result = callback;
    }

    #endregion

    #region アイテム追加

    /// <summary>
    /// バトル用　アイテム追加
    /// </summary>
    public BattleItemPotion AddPotion( ItemStatus status )
    {
        // A null status, such as a failed MapItemInfo conversion, or an unknown potion type
        // returns null and adds nothing.
        if ( status == null )
        {
            return null;
        }
        BattleItemPotion potion = CreatePotion( status );
        if ( potion == null )
        {
            return null;
        }
        potion.SetStatus( status, setPoint( status ) );
        itemList.Add( potion );
        return potion;
    }
    /// <summary>
    /// リーグ用　アイテム追加
    /// </summary>
    public BattleItemPotion AddLeaguePotion( LeagueItemStatus status )
    {
        if ( status == null )
        {
            return null;
        }
        BattleItemPotion potion = CreateLeaguePotion( status );
        if ( potion == null )
        {
            return null;
        }
        potion.SetStatus( status, setPoint( status ) );
        itemList.Add( potion );
        return potion;
    }

    /// <summary>
    /// バトル用　アイテム作成
    /// </summary>
    private BattleItemPotion CreatePotion( ItemStatus status )
    {
        BattleItemPotion result = GetPotionClass( status.potionType );
        if ( result == null )
        {
            return null;
        }
        // The result callback reports the type, level and position to the scene, then queues the
        // status so TurnUpdate can respawn it.
        result.SetCallback( createEmit, createLevelUp, ( s, l, p ) =>
        {
            this.result( s.potionType, l, p );
            statusList.Add( s );
        } );
        result.Initialize();
        result.SetStatus( status, setPoint( status ) );
        return result;
    }

    /// <summary>
    /// リーグ用　アイテム作成
    /// </summary>
    private BattleItemPotion CreateLeaguePotion( LeagueItemStatus status )
    {
        BattleItemPotion result = GetPotionClass( status.potionType );
        if ( result == null )
        {
            return null;
        }
        // League potions notify prevResultPvP with their league status first and are never queued
        // in statusList, so TurnUpdate never respawns them.
        result.SetCallback( createEmit, createLevelUp, ( s, l, p ) =>
        {
            prevResultPvP( status );
            this.result( s.potionType, l, p );
        } );
        result.Initialize();
        result.SetStatus( status, setPoint( status ) );
        return result;
    }

    /// <summary>
    /// アイテム生成
    /// </summary>
    private BattleItemPotion GetPotionClass( PotionType potionType )
    {
        // Maps each type to its potion class; None and any unlisted value return null before any
        // sprite is made.
        BattleItemPotion result;
        switch ( potionType )
        {
        case PotionType.Heal:
            result = new BattleItem.Heal();
            break;
        case PotionType.Chakra:
            result = new BattleItem.HealChakra();
            break;
        case PotionType.Bind:
            result = new BattleItem.Bind();
            break;
        case PotionType.AtkUp:
            result = new BattleItem.AtkUp();
            break;
        case PotionType.SpeedUp:
            result = new BattleItem.SpeedUp();
            break;
        case PotionType.AtkDown:
            result = new BattleItem.AtkDown();
            break;
        case PotionType.SpeedDown:
            result = new BattleItem.SpeedDown();
            break;
        case PotionType.ExChakra:
            result = new BattleItem.ExtraChakra();
            break;
        default:
            return null;
        }
        // Each potion gets a new sprite and shadow from the factories, and its panel is found from
        // the sprite's transform; the particle factory is passed on, not called.
        UISprite sprite = createImage();
        result.SetResource( sprite, UIPanel.Find( sprite.cachedTransform ), createShadow(), createParticle );
        return result;
    }

    #endregion
    #region 動作管理

    /// <summary>バトル中の動作</summary>
    public void Update()
    {
        // Retired potions in removeList keep getting updated alongside the ones in play.
        for ( int i = itemList.size - 1; 0 <= i; i-- )
        {
            itemList[i].Update();
        }
        for ( int i = removeList.size - 1; 0 <= i; i-- )
        {
            removeList[i].Update();
        }
    }

    /// <summary>バトル中の動作（UI系）</summary>
    public void CheckDestroy()
    {
        // A retired potion leaves the list only once SafeDestroy returns true; the others are
        // tried again on the next call.
        for ( int i = removeList.size - 1; 0 <= i; i-- )
        {
            if ( removeList[i].SafeDestroy() )
            {
                removeList.RemoveAt( i );
            }
        }
    }

    /// <summary>キャラクターのターン開始</summary>
    public void ItemRefresh()
    {
        // Potions whose isUseItem() is true stay in play; every other one moves to removeList for
        // CheckDestroy.
        for ( int i = itemList.size - 1; 0 <= i; i-- )
        {
            if ( itemList[i].isUseItem() )
            {
                continue;
            }
            removeList.Add( itemList[i] );
            itemList.RemoveAt( i );
        }
    }

    /// <summary>バトル終了直後</summary>
    public void TurnUpdate()
    {
        for ( int i = statusList.size - 1; 0 <= i; i-- )
        {
            ItemStatus status = statusList[ i ];
            // Decrements before testing, so a status with repeat 2 respawns on two TurnUpdates and
            // is dropped when it reaches -1. The entry always leaves statusList here and comes
            // back only when the new potion's result callback queues it again. The decrement
            // changes the shared ItemStatus object.
            if ( 0 <= --status.repeat )
            {
                BattleItemPotion potion = CreatePotion( status );
                potion.SetStatus( status, setPoint( status ) );
                itemList.Add( potion );
            }
            statusList.RemoveAt( i );
        }
        for ( int i = itemList.size - 1; 0 <= i; i-- )
        {
            // Every potion in play then gets its turn update, including the ones just respawned.
            itemList[i].TurnUpdate();
        }
    }

    /// <summary>
    /// アイテムを持ち歩き扱いにする
    /// </summary>
    public bool LevelUpItem( BattleItemPotion item )
    {
        // Only potions still in itemList can be levelled; retired or unknown ones return false.
        if ( !itemList.Contains( item ) )
        {
            return false;
        }
        return item.ForceLevelUp();
    }

    #endregion
    #region 終了系

    /// <summary>
    /// シーン移動する際の処理
    /// </summary>
    public void Reset()
    {
        {
            // Destroys every potion in both lists, then empties all three lists; callbacks are
            // kept, so the manager can be used again after the scene move.
            int itemCount = itemList.size;
            for ( int i = itemCount - 1; 0 <= i; --i )
            {
                itemList[ i ].Destroy();
            }
        }
        {
            int itemCount = removeList.size;
            for ( int i = itemCount - 1; 0 <= i; --i )
            {
                removeList[ i ].Destroy();
            }
        }
        itemList.Clear();
        removeList.Clear();
        statusList.Clear();
    }

    /// <summary>
    /// シーン破棄関係の処理
    /// </summary>
    public void Destroy()
    {
        // The callbacks are cleared first; Reset calls none of them, so it still runs afterwards.
        createImage = null;
        createShadow = null;
        createParticle = null;
        setPoint = null;
        createEmit = null;
        createLevelUp = null;
        result = null;

        Reset();
        itemList.Release();
        removeList.Release();
        statusList.Release();
    }

    #endregion

    /// <summary>
    /// Enumerates only potions in play, not retired ones.
    /// </summary>
    public IEnumerator<BattleItemPotion> GetEnumerator()
    {
        return itemList.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }
}
