/*
 * Creates battle sprite effect controllers by cloning loaded templates and by reusing spent
 * instances. SystemLoad fills two template sets once: per-language system effects, filtered by the
 * battle mode chosen in Awake, and all common system sprites. GetController looks in the reuse
 * pool first, then clones a template whose name matches without regard to case. PoolCache returns
 * spent instances to that pool, and Refresh destroys them. Gimmick and unit effects come from the
 * shared sprite resource manager instead, with gimmick IDs formatted as seven-digit names.
 * SystemLoad must finish before name-based creation can find any template.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using SpriteStudioForUnity;

public class EffectSpriteCreate : SingleObject<EffectSpriteCreate>
{
    #region [cache]

    const string cSystemPath = "Sprite/System/";    // システムのパス
    
    const string cUXSystemPath = "UXSprite/System";

    const string cSystemFolder = "System";
    const string cGimmickFolder = "Gimmick";

    #endregion

    #region [field]

    SpriteResourceManager _srm;

    Transform _cachedTransform = null;

    /// <summary>
    /// Names of the per-language system effects. An entry's index is also its index in
    /// cLanguageEffectLoadTypes and assetEffects, so the three must keep the same order and length.
    /// </summary>
    static readonly string[] cLanguageEffects = new string[] 
    {
        "sys_0091_rengeki_chou",            // 0 連撃超
        "sys_0100_kaishi",                  // 1 戦闘開始
        "sys_0101_tassei",                  // 2 達成
        "sys_0102_sippai",                  // 3 失敗
        "sys_0103_win",                     // 4 勝利
        "sys_0104_lose",                    // 5 敗北
        "sys_0103_win_ninkai",              // 6 勝利認界
        "sys_0104_lose_ninkai",             // 7 敗北認界
        "sys_0105_boss_toujyou",            // 8 ボス登場
        "sys_0106_sinobi_lastboss",         // 9 しのびラストボス
        "sys_0107_boostget",                // 10 ブーストハック獲得
        "sys_0108_raremap_chance",          // 11 激レアマップチャンス
        "sys_0109_sinobi_start",            // 12 しのび開始
        "sys_0110_tuigeki",                 // 13 追撃
        "sys_0111_draw",                    // 14 引き分け
        "sys_0111_draw_remain",             // 15 引き分け(残りあり)
        "sys_0112_sentou_kaishi",           // 16 戦闘開始
        "sys_0113_kyoumei_moji",            // 17 共鳴文字
        "sys_0114_jiantanshuku",            // 18 記憶(短縮)
        "sys_0115_count_ninkai"             // 19 カウント認証
    };

    
    
    /// <summary>
    /// Battle modes that need the effect at the same index in cLanguageEffects. An entry loads when
    /// it shares any bit with loadType, so ~LoadType.PvP loads in every mode except PvP.
    /// </summary>
    static readonly LoadType[] cLanguageEffectLoadTypes = new LoadType[] 
    {
        LoadType.Full,  // sys_0091_rengeki_chou
        ~LoadType.Tower,    // sys_0100_kaishi
        ~LoadType.PvP,      // sys_0101_tassei
        ~LoadType.PvP,      // sys_0102_sippai
        LoadType.PvP | LoadType.League,     // sys_0103_win
        LoadType.PvP | LoadType.Tower | LoadType.League,    // sys_0104_lose
        LoadType.PvP | LoadType.League,     // sys_0103_win_ninkai
        LoadType.PvP | LoadType.League,     // sys_0104_lose_ninkai
        LoadType.Full,  // sys_0105_boss_toujyou
        LoadType.Tower, // sys_0106_sinobi_lastboss
        LoadType.Tower, // sys_0107_boostget
        LoadType.Full,  // sys_0108_raremap_chance
        LoadType.Tower, // sys_0109_sinobi_start
        LoadType.Full,  // sys_0110_tuigeki
        LoadType.League, // sys_0111_draw
        (LoadType.League | LoadType.Unity),    // sys_0111_draw_remain
        LoadType.League, // sys_0112_sentou_kaishi
        LoadType.Full,   // sys_0113_kyoumei_moji
        (LoadType.League | LoadType.Unity),    // sys_0114_jiantanshuku
        (LoadType.League | LoadType.Unity)     // sys_0115_count_ninkai
    };

    /// <summary>
    /// 言語ベースのエフェクトは言語間同じ順番・同じ数でなければいけない
    /// </summary>
    SpriteStudioForUnity.SSController[] assetEffects;
    /// <summary>
    /// Common system effect templates, filled by SystemLoad and searched after assetEffects.
    /// </summary>
    List<SpriteStudioForUnity.SSController> resourceEffectList = new List<SpriteStudioForUnity.SSController>();

    /// <summary>
    /// 破棄用のエフェクト
    /// エフェクトは使いまわすので生成は最低限度にします
    /// </summary>

    BetterList<SSController> effectPool = new BetterList<SSController>();

    /// <summary>
    /// 必要な演出だけロードする処理セット
    /// どのシーンから遷移しても最初のPlayerScene->BattleSceneを通る
    /// ロード順序はPlayerScene(currentScene->nextScene)->BattleScene
    /// </summary>
    LoadType loadType = LoadType.Full;
    /// <summary>
    /// Bit flags, so one table entry can name several modes; Awake never sets the Unity bit, so
    /// entries carrying it load through their League bit.
    /// </summary>
    [Flags]
    enum LoadType
    {
        Normal  = 1 << 0,
        PvP     = 1 << 1,
        Multi   = 1 << 2,
        Tower   = 1 << 3,
        League  = 1 << 4,
        Unity   = 1 << 12,
        /// <summary>
        /// Full leaves out Unity. It stays the mode when the battle mode matches no case in Awake,
        /// and then every table entry loads because each has at least one of these bits.
        /// </summary>
        Full    = Normal | PvP | Multi | Tower | League,
    }

    #endregion

    #region [property]

    /// <summary>
    /// Seven-digit, zero-padded format that turns a gimmick effect ID into its sprite name, so 123
    /// becomes "0000123".
    /// </summary>
    public static string GimmickFormat { get { return "D7"; } }

    /// <summary>
    /// Fetches the manager lazily, and fetches it again whenever the cached reference tests false,
    /// as a destroyed Unity object does.
    /// </summary>
    SpriteResourceManager srm{ get{ if( ! _srm) _srm = SpriteResourceManager.instance; return _srm; } }
    
    #endregion

    #region [public]

    void Awake()
    {
        if ( GameManager.instance ) transform.parent = GameManager.instance.transform;
        
        if ( instance ) { }
        
        // Chooses which language effects SystemLoad loads; any other mode leaves loadType at Full.
        switch( ExternalData.instance.battleMode )
        {
        case GameConfig.BattleMode.Normal   : loadType = LoadType.Normal; break;
        case GameConfig.BattleMode.PvP      : loadType = LoadType.PvP; break;
        case GameConfig.BattleMode.Multi    : loadType = LoadType.Multi; break;
        case GameConfig.BattleMode.Tower    : loadType = LoadType.Tower; break;
        case GameConfig.BattleMode.League   : loadType = LoadType.League; break;
        }

        // Cached so PoolCache can reparent returned effects under this object.
        _cachedTransform = transform;
    }

    void Start()
    {
        // レスポンス改善参考  ロード時間をended->battleScene遷移に合わせれば良い
        GetGameObject().SetActive(false);
    }

    public SpriteEffectController CreateEffect(string effectName)
    {
        bool isPool;
        // The pool flag is not used here, and a null result from GetController is passed on as it
        // is.
        var effect = GetController(effectName, out isPool);
        return SpriteResourceManager.CreateControllerObject<SpriteEffectController>(effect);
    
    }

    /// <summary>
    /// ギミック演出IDからファイル名取得
    /// ギミック演出を事前読み込み（マップから）
    /// </summary>
    public void AddLoadGimmick(Gimmick.MapPoint map)
    {
        this.AddLoadGimmick(GameBattle.GameUtility.GetGimmickEffectId(map.folderId, map.effectId));
    }

    public void AddLoadGimmick(int effectId)
    {
        // Uses the same seven-digit name that CreateGimmickEffect later looks up.
        srm.Add_Gimmick(effectId.ToString(GimmickFormat));
    }

    /// <summary>
    /// ギミック演出IDの演出を生成（マップから）
    /// </summary>
    /// <param name="map"></param>
    public SpriteEffectController CreateGimmickEffect(Gimmick.MapPoint map)
    {
        return CreateGimmickEffect(GameBattle.GameUtility.GetGimmickEffectId(map.folderId, map.effectId));
    }

    public SpriteEffectController CreateGimmickEffect(int effectId)
    {
        var spriteName = effectId.ToString(GimmickFormat);

        // Returns null when the resource manager has no gimmick under this name.
        if ( ! srm.IsGimmick(spriteName))
            return null;

        return SpriteResourceManager.CreateControllerObject<SpriteEffectController>(CloneEffect(srm.GetGimmick(spriteName)));
    }


    /// <summary>
    /// ユニットが汎用生成してインスタンスにキャッシュしておくエフェクト
    /// </summary>
    public SpriteEffectController CreateUnitEffect( string efName, string efNameLR )
    {
        // efName is tried first; efNameLR is used only when efName is empty or unknown to the
        // resource manager, and null comes back when neither resolves.
        if ( ! string.IsNullOrEmpty( efName ) )
        {
            if ( srm.IsEffect( efName ) )
            {
                SpriteEffectController obj =
                    SpriteResourceManager.CreateControllerObject<SpriteEffectController>(CloneEffect(srm.GetEffect( efName )));
                obj.SetNoCache();
                return obj;
            }
        }

        if ( ! string.IsNullOrEmpty( efNameLR ) )
        {
            if ( srm.IsEffect( efNameLR ) )
            {
                SpriteEffectController obj =
                    SpriteResourceManager.CreateControllerObject<SpriteEffectController>(CloneEffect(srm.GetEffect( efNameLR )));
                obj.SetNoCache();
                return obj;
            }
        }
        return null;
    }

    #endregion
    #region [private]

    SpriteStudioForUnity.SSController GetPoolEffect(string spriteName)
    {
        // Searches from the end so RemoveAt never shifts entries not yet visited. The first match
        // leaves the pool and is reactivated, re-enabled and reset, undoing what PoolCache
        // switched off.
        for( var i = effectPool.size - 1; i >= 0; i-- )
        {
            if( string.Compare( effectPool[i].name, spriteName, true ) == 0 )
            {
                var result = effectPool[i];
                effectPool.RemoveAt( i );
                if( ! result.cachedGameObject.activeSelf ) result.cachedGameObject.SetActive( true );
                result.enabled = true;
                result.RecycleInitialize();
                result.show = true;
                return result;
            }
        }
        return null;
    }

    /// <summary>
    /// Lookup order is a pooled instance, then a clone of a per-language template, then a clone of
    /// a common template. The result is null if no name matches, and isPool tells whether the
    /// result came from the pool.
    /// </summary>
    SpriteStudioForUnity.SSController GetController(string spriteName, out bool isPool)
    {
        {
            var port = GetPoolEffect( spriteName );
            if( port != null )
            {
                isPool = true;
                return port;
            }
        }
        isPool = false;
        if ( assetEffects != null )
        {
            foreach( var eff in assetEffects )
            {
                // Skipped slots hold null, so they are tested before their names are read.
                if ( eff && string.Compare( eff.name, spriteName, true ) == 0 )
                    return CloneEffect(eff);
            }
        }

        foreach ( var eff in resourceEffectList )
        {
            if ( string.Compare( eff.name, spriteName, true ) == 0 )
                return CloneEffect(eff);
        }
        return null;
    }

    SpriteStudioForUnity.SSController CloneEffect(SpriteStudioForUnity.SSController sample)
    {
        if ( ! sample )
            return null;
        
        var effect = UnityEngine.Object.Instantiate(sample) as SpriteStudioForUnity.SSController;
        // Instantiate appends "(Clone)" to the name; restoring the template name lets the pool,
        // which matches by name, find this copy once it is returned.
        effect.name = sample.name;
        return effect;
    }

    #endregion

    #region [public]

    /// <summary>
    /// エフェクトが存在するか判定する
    /// </summary>
    public bool IsEffect(string EffectName)
    {
        // Checks templates only, not the pool; null or empty names are never found.
        if ( string.IsNullOrEmpty( EffectName ) )
            return false;

        if ( assetEffects != null )
        {
            foreach( var eff in assetEffects )
            {
                if ( ! eff || string.Compare( eff.name, EffectName, true ) != 0 ) continue;
                return true;
            }
        }

        foreach ( var eff in resourceEffectList )
        {
            if ( string.Compare( eff.name, EffectName, true ) != 0 ) continue;
            return true;
        }
        return false;
    }

    public void LoadLocalEffects()
    {

    }

    /// <summary>
    /// 破棄に回っていたエフェクトをプールに戻す
    /// </summary>
    public void PoolCache(SSController effect)
    {
        // Unity's overloaded comparison makes this true both for null and for destroyed
        // controllers.
        if( effect == false ) return;

        // Resets the tint to white with zero addition and rewinds playback, so GetPoolEffect later
        // hands out the effect in its initial state.
        effect.SetColorAndAddition(new Vector4(Color.white.r, Color.white.g,Color.white.b,Color.white.a), Vector4.zero);
        effect.cachedSSTRPlayer.SetPlayType( SSTRPlayer.PlayType.Normal );
        effect.cachedSSTRPlayer.SetSyncParent( null );
        effect.cachedSSTRPlayer.Stop();
        effect.cachedSSTRPlayer.SeekHead();
        // Stays disabled while pooled; GetPoolEffect enables it again.
        effect.enabled = false;
        effectPool.Add( effect );
        effect.cachedTransform.parent = _cachedTransform;
    }

    /// <summary>
    /// プール中のエフェクトを破棄する
    /// </summary>
    public void Refresh()
    {
        if( effectPool == null || effectPool.buffer == null ) return;

        // Destroys only the pooled instances; the templates in assetEffects and resourceEffectList
        // are left alone.
        for( var i = effectPool.size - 1; i >= 0; i-- )
        {
            if( effectPool[i] != null )
                Destroy( effectPool[i].cachedGameObject );
        }
        effectPool.Release();
    }

    public IEnumerator SystemLoad()
    {
        // Loads only once: a second call returns at once because the array already exists, even
        // while the first call is still running.
        if ( assetEffects != null )
            yield break;
        { 
            var langLen = cLanguageEffects.Length;
            assetEffects = new SSController[langLen];

            for( int i = 0; i < langLen; i++ )
            {
                bool wait = true;
                // Copy of i for the callback, because the for variable is shared by the closures
                // of all iterations.
                int id = i;

                // In PvP, loadType is 2; sys_0101_tassei carries ~PvP, and 2 & ~2 is 0, so its
                // slot stays null and it is not loaded.
                var type = cLanguageEffectLoadTypes[i];
                {
                    // 出力している結果がTrue以外の場合はスキップする
                    if ( ( type & loadType ) == 0 )
                    {
                        assetEffects[id] = null;
                        continue;
                    }
                }

                var rout = AssetBundleResource.ABRManager.instance.LoadLanguageUXSpriteCoroutine(cLanguageEffects[i], cSystemFolder, ctrl =>
                {
                    assetEffects[id] = ctrl;
                    wait = false;
                });
                // Runs the loader's enumerator inside this coroutine, then waits on the flag in
                // case the callback fires later.
                while ( rout.MoveNext() )
                    yield return rout.Current;
                while ( wait )
                    yield return null;

                // Names the template after its table entry so GetController and IsEffect can match
                // it.
                assetEffects[id].name = cLanguageEffects[i];
            }
        }

        {
            // Cleared first so the common templates are not added twice.
            resourceEffectList.Clear();

            bool wait = true;
            var rout = AssetBundleResource.ABRManager.instance.LoadAllCommonUXSpriteCoroutine(cSystemFolder, assets =>
            {
                resourceEffectList.AddRange(assets);
                wait = false;
            });
            while ( rout.MoveNext() )
                yield return rout.Current;
            while ( wait )
                yield return null;
        }
        // Drops the bundle memory caches for both paths once the templates are held here.
        AssetBundleResource.ABRManager.DeleteMemoryCache(ResourceManager.instance.GetLanguageUXSpriteAssetPath( cSystemFolder ));
        AssetBundleResource.ABRManager.DeleteMemoryCache(ResourceManager.instance.GetCommonUXSpriteAssetPath( cSystemFolder ));
        yield break;
    }

    #endregion
    #region [callback]

    /// <summary>
    /// Calls Free on each live template and clears both lists; the pooled instances are not touched
    /// here.
    /// </summary>
    void OnDestroy()
    {
        if( assetEffects != null)
        {
            for (var i = assetEffects.Length - 1; i >= 0; --i)
            {
                if (assetEffects[i])
                    assetEffects[i].Free();
                assetEffects[i] = null;
            }
        }
        assetEffects = null;
        
        if( resourceEffectList != null)
        {
            for (var i = resourceEffectList.Count - 1; i >= 0; --i)
            {
                if (resourceEffectList[i])
                    resourceEffectList[i].Free();
                resourceEffectList[i] = null;
            }            
        }
        resourceEffectList = null;
        _srm = null;
    }

    #endregion
}
