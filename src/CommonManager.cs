/*
 * Keeps the UI layers that every scene shares: a singleton component that owns the background
 * widget, the three UI cameras, the transition wipe and the common page manager, and gives the
 * rest of the game one place to open dialogs and windows. A scene change flows from
 * SetEnableBackground into SetBackgroundTexture, which picks a texture for the scene and transit
 * mode, sometimes loads it asynchronously, crops it with TrimmingUniversal and toggles the tower
 * and league decorations. Each frame, Update disables the cameras while page tweens or the system
 * fade run, and refreshes the footer request badge. The dialog helpers map an enum value to
 * language-data keys and forward to a page on pageManager. Start must run before the wipe helpers
 * have a wipe object to drive.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using System.Text;
using AssetBundleResource;
using Net;

public partial class CommonManager : SingleObject<CommonManager>
{
	/// <summary>
	/// Built in Awake, not by the serializer; NonSerialized stops Unity from saving or restoring
	/// it, so it is null until Awake has run.
	/// </summary>
	[System.NonSerialized]
	public CampaignUIManager campaignUIManager;

	/// <summary>
	/// Resolution root whose virtual height, virtual width and world scale
	/// ConnectSkillNoticeAnimation uses to place the connect-skill notice prefab. It must be
	/// assigned in any scene where that animation can play.
	/// </summary>
	public UniversalResolution LastLayer_UniversalResolution;

	/// <summary>
	/// Textures assigned in the inspector for SetBackgroundTexture. A slot left null makes the
	/// matching scenes load a texture through ABRManager.LoadCommonTextureCoroutine instead.
	/// backgroundWhite is the exception: the gacha and boot branches use it with no null check and
	/// no load fallback.
	/// </summary>
	[System.Serializable]
	public class BackgroundTextures
	{
		/// <summary>
		/// Used directly for the title scene when set. When it is null, the first entry of
		/// ExternalData's home backgrounds is used, and if that collection is empty, texture 2000
		/// is loaded asynchronously.
		/// </summary>
		public Texture2D backgroundTitle;
		/// <summary>
		/// Shared by the downloader, home, mission, shop, Nekobaa and story-player scenes, by unit
		/// scenes in ordinary modes and by the default case. Each of them loads texture 101 when
		/// this slot is null.
		/// </summary>
		public Texture2D backgroundCommon;
		/// <summary>
		/// Read by both the unit-detail and the gacha-result branches. When it is null, those two
		/// scenes load different texture IDs.
		/// </summary>
		public Texture2D backgroundUnitDetail;
		/// <summary>
		/// Used by the arena scene and by unit scenes opened in any of the three PvP transit modes;
		/// texture 1000 is loaded when it is null.
		/// </summary>
		public Texture2D backgroundArena;
		/// <summary>
		/// One slot serves both the battle-result and league-result scenes, with texture 1002 as
		/// the load fallback.
		/// </summary>
		public Texture2D backgroundBattleResult;
		/// <summary>
		/// Used by the tower scene and by unit scenes in the two tower transit modes; texture 1003
		/// is loaded when it is null.
		/// </summary>
		public Texture2D backgroundTower;
		/// <summary>
		/// Used by the league scene and by unit scenes in the two league transit modes; texture
		/// 1004 is loaded when it is null.
		/// </summary>
		public Texture2D backgroundLeague;
		/// <summary>
		/// Drawn tinted black and enlarged by 500 units each way for the two gacha scenes, and set
		/// as the texture of the boot scene.
		/// </summary>
		public Texture2D backgroundWhite;
	}
	public BackgroundTextures backgroundTextures;

	/// <summary>
	/// Prefabs that SetNestedWindow instantiates under the content Transform returned by the
	/// nested-window pages. Which prefab goes with which window type is fixed in SetNestedWindow's
	/// switch.
	/// </summary>
	[System.Serializable]
	public class CommonNestedWindowData
	{
		public GameObject unitDetailConnectSkillWindowHeaderPrefab;
		public GameObject infiniteScrollCommonConnectSkillListPrefab;
		public GameObject unitDetailUnitWindowHeaderPrefab;
		public GameObject unitDetailTabUnitWindowHeaderPrefab;
		public GameObject locationConnectSkillWindowHeaderPrefab;
		public GameObject infiniteScrollCommonTeamConnectSkillListPrefab;
		public GameObject infiniteScrollCommonUnitListPrefab;
		public GameObject infiniteScrollCommonUnitListTabPrefab;
		public GameObject unitDetailMissionStatusPrefab;
		public GameObject unitDetailLeagueStatusPrefab;
	}
	public CommonNestedWindowData commonNestedWindowData;

	/// <summary>
	/// Blur effect on lastCamera. Start adds one when none is assigned and lastCamera exists, and
	/// SetBackgroundBlur switches it on and off. Code that uses it must allow for it to be missing
	/// when lastCamera is null.
	/// </summary>
	public Blur backgroundBlur;

	/// <summary>
	/// Widget that SetBackgroundTexture repaints on every scene change. Its texture, material, size
	/// and tint are rewritten there, and its uvRect is rewritten in TrimmingUniversal.
	/// </summary>
	public UITexture background;

	/// <summary>
	/// Target size for the background widget. SetBackgroundTexture overwrites both values from
	/// universal's virtual size at the start of every call. The asynchronous load callbacks read
	/// these fields when the load finishes, not when it starts.
	/// </summary>
	int baseScreenWidth = 1000;
	int baseScreenHeight = 1700;

	/// <summary>
	/// Controls the extra background decoration objects. SetBackgroundTexture either disables them
	/// or passes a set of four flags that depends on the scene.
	/// </summary>
	public CommonBgObject commonBgObject;

	/// <summary>
	/// Owner of every common page. Almost every dialog and window helper below forwards to it and
	/// uses it without a null check, so it must be assigned before those helpers are called.
	/// </summary>
	public CommonPageManager pageManager;
	public UIManager uiManager;

	public StoryManager     storyPlayer;    ///< ストーリー再生用インスタンス
	public Transform        storyPlayerEvent;

	/// <summary>
	/// Camera of the last layer. MaskEvent switches this camera and the two below on and off, and
	/// Start attaches the background blur to it.
	/// </summary>
	public UICamera lastCamera;
	public UICamera commonCamera;
	public UICamera systemCamera;

	/// <summary>
	/// Used by SceneFadeIn and SceneFadeOut when no wipe is requested. While InOperation reports
	/// true, IsTransitMaskNeeded keeps the cameras masked.
	/// </summary>
	public SystemFade systemFade;
	public SystemDialog systemDialog;
	public VirtualResolution resolution;
	/// <summary>
	/// Gives the virtual width and height that SetBackgroundTexture sizes the background widget to.
	/// </summary>
	public UniversalResolution universal;

	public GameObject LastLayer;
	public GameObject CommonLayer;
	public GameObject StoryLayer;
	public GameObject SystemLayer;
	/// <summary>
	/// TransitionInit takes the wipe's VirtualResolution from this object, and copies its layer to
	/// the wipe when it has a parent.
	/// </summary>
	public GameObject wipeLayer;
	/// <summary>
	/// Parent Transform of the wipe object that TransitionInit creates.
	/// </summary>
	public Transform wipeLayerEvent;
	public Transform commonLayerContens;
	public GameObject sceneLabelContentsPrefab;
	public Transform systemDialogRoot;
	/// <summary>
	/// Footer badge. FooterIconRequestCount shows it whenever there are pending accept requests or
	/// new mail.
	/// </summary>
	public GameObject RequestCountBatch;
	public UILabel RequestNewCount;
	public GameObject PagePaymentItemDialog;

	/// <summary>  ショップバナーのお知らせ更新マーク（オレンジや白）の親  </summary>
	public GameObject shopCampaignBatch;

	//! トランジション
	public BattleWipe TransitionWipe;
    public BattleMultiStamp battleMultiStamp;

	//! トランジション
	public bool IsWipeEnable = false;

	//! 画面上部通知のスライドイン、スライドアウトのROOT
	public CommonTips commonTips;

	/// <summary>
	/// Countdown in seconds that keeps the cameras masked after the transit condition ends.
	/// UpdateTransitMask sets it to 0.1 while masking is needed and lets it run down afterwards.
	/// </summary>
	float transitMaskTime;


	// マルチスタンプ
	public System.Action<uint> multiStampCallback;
    /// <summary>
    /// SetTowerUx activates this root only for the tower scene and the tower unit modes, and
    /// deactivates it for every other scene.
    /// </summary>
    public GameObject towerUxRoot;
    /// <summary>
    /// SetLeagueUx activates this root only for the league scene and the league unit modes, and
    /// deactivates it for every other scene.
    /// </summary>
    public GameObject leagueUxRoot;

	public GameObject checkLangIdPrefab;
	public Transform checkLangIdAnchor;
	/// <summary>
	/// Prefab instantiated by ConnectSkillNoticeAnimation. Its root must carry a
	/// ConnectSkillProducer component, because the result of GetComponent is used without a null
	/// check.
	/// </summary>
	public GameObject connectSkillProducer;
	public UISprite systemFadeSprite;

	/// <summary>
	/// Parent for the footer instance that Start creates from bgObjectFooterPrefab.
	/// </summary>
	public Transform bgObjectFooterRoot;
	public GameObject bgObjectFooterPrefab;

	/// <summary>
	/// Producer of the last connect-skill notice. The next ConnectSkillNoticeAnimation call
	/// destroys it through ObjDestroy before doing anything else, so notices created by this
	/// manager never pile up.
	/// </summary>
	private ConnectSkillProducer Parentobject;

	/// <summary>
	/// SceneFadeOut sets this back to true at the end of every call, whichever path it takes.
	/// </summary>
	public bool isFadeEffect = true;

	public TransitParam helpTransitParam = new TransitParam();

	public void SetCommonTips()
	{
		// Sends the current transit destination to the tips strip. ExternalData stores the
		// destination as an int, so it is cast to TransitMode here; the int must hold a valid
		// TransitMode value.
		commonTips.SetTipsValue((TransitMode)ed.transitParam.to, true);
	}

	/// <summary>
	/// Fetches the ExternalData singleton on every access instead of caching it, so code here
	/// always reads the current instance.
	/// </summary>
	public ExternalData ed{
		get{
			return SingleObject<ExternalData>.instance;
		}
	}

    protected void Awake()
    {
		// Runs before Start. It creates the campaign manager and marks on SceneManager that the
		// common page exists.
		campaignUIManager = new CampaignUIManager();
		SingleObject<SceneManager>.instance.isCommonPage = true;
    }

    IEnumerator Start(){
		// Adds a blur only when lastCamera exists and no blur was assigned. Four iterations with a
		// spread of 0.6 set its strength. It starts disabled, so backgrounds stay sharp until
		// SetBackgroundBlur(true) is called.
		if (lastCamera != null && !backgroundBlur)
        {
			backgroundBlur = lastCamera.gameObject.AddComponent<Blur>();                
            backgroundBlur.blurShader = Shader.Find("Hidden/BlurEffectConeTap");
            backgroundBlur.iterations = 4;
            backgroundBlur.blurSpread = 0.6f;
			backgroundBlur.enabled = false;
        }

		// Instantiates the footer prefab. Setting transform.parent keeps the world transform, so
		// the local scale and position are reset afterwards to put the footer at the parent's
		// origin at unit scale.
		GameObject fPrefab = Instantiate(bgObjectFooterPrefab) as GameObject;
		Transform fTransform = fPrefab.transform;
		fTransform.parent = bgObjectFooterRoot;
		fTransform.localScale = Vector3.one;
		fTransform.localPosition = Vector3.zero;
		commonBgObject.DisableBgObjectSetting();

		// Creates the wipe that the transition helpers use. TransitionWipe stays null until this
		// runs, so TransitionWipeIn and TransitionWipeOut do nothing before then. The coroutine
		// ends right after, without waiting a frame.
		TransitionInit();
		yield break;
	}

    /// <summary>
    /// Chooses the background for a scene and transit mode and applies it. Each branch sets a
    /// texture, a material built from that texture, the widget size, the tint and the
    /// background-object flags, then crops with TrimmingUniversal. When a branch's inspector
    /// texture is null, it starts LoadCommonTextureCoroutine with a texture ID and applies the
    /// result in a callback. The widget then stays empty until the load ends, and if loads overlap,
    /// the one that finishes last is what stays on screen. The tower and league decorations are
    /// toggled at the end, without waiting for any load.
    /// </summary>
    public void SetBackgroundTexture(SceneList _scene, TransitMode _mode)
    {
        // 破棄が遅れて表示されているテクスチャを強制的に消す
        if (background.mainTexture != null)
        {
            // Clearing here means that on the asynchronous and battle branches, this widget draws
            // nothing until a new texture is assigned.
            background.mainTexture = null;
        }

        if (background.material != null)
        {
            // DestroyImmediate removes the material set by the previous call right away instead of
            // at the end of the frame. Each branch below then assigns a new material from
            // ResourceManager.CreateMaterial.
            DestroyImmediate(background.material);
            background.material = null;
        }
        // オーバーフローする分だけ拡大
        baseScreenWidth = universal.VirtualWidthInt;
        // Both sizes are read from the current virtual resolution on every call, so the background
        // follows resolution changes. The gacha branches add 500 to each value.
        baseScreenHeight = universal.VirtualHeightInt;

        // The switch keys on the scene; only the unit scene also checks the transit mode. Any
        // scene without its own case falls to the default branch, which uses the common texture.
        switch (_scene)
        {
            case SceneList.SceneTitle:
                // The title scene falls back in three steps: the inspector texture, then the first
                // entry of ExternalData's home backgrounds, then an asynchronous load of texture
                // 2000.
                if (backgroundTextures.backgroundTitle == null)
                {
                    // Any() guards First(), which throws on an empty sequence. First() takes
                    // whichever entry the collection enumerates first.
                    if (ed.homeBgs.Any())
                    {
                        Texture2D t = ed.homeBgs.First().Value;

                        background.mainTexture = t;
                        background.material = ResourceManager.CreateMaterial(t);
                        background.width = baseScreenWidth;
                        background.height = baseScreenHeight;
                        background.color = Color.white;
                        commonBgObject.DisableBgObjectSetting();

                        TrimmingUniversal();
                    }
                    else
                    {
                        // Asynchronous path: the lambda runs when the loader hands over the
                        // texture, and it reads baseScreenWidth and baseScreenHeight at that
                        // moment.
                        StartCoroutine(SingleObject<ABRManager>.instance.LoadCommonTextureCoroutine(2000, (texture) =>
                        {
                            background.mainTexture = texture;
                            background.material = ResourceManager.CreateMaterial(texture);
                            background.width = baseScreenWidth;
                            background.height = baseScreenHeight;
                            background.color = Color.white;
                            commonBgObject.DisableBgObjectSetting();

                            TrimmingUniversal();
                        }));
                    }
                }
                else
                {
                    background.mainTexture = backgroundTextures.backgroundTitle;
                    background.material = ResourceManager.CreateMaterial(backgroundTextures.backgroundTitle);
                    background.width = baseScreenWidth;
                    background.height = baseScreenHeight;
                    background.color = Color.white;
                    commonBgObject.DisableBgObjectSetting();

                    TrimmingUniversal();
                }
                break;
            case SceneList.SceneNotes:
                // The notes scene ignores backgroundTextures and always loads texture 100
                // asynchronously, so it has no synchronous path.
                StartCoroutine(SingleObject<ABRManager>.instance.LoadCommonTextureCoroutine(100, (texture) =>
                {
                    background.mainTexture = texture;
                    background.material = ResourceManager.CreateMaterial(texture);
                    background.width = baseScreenWidth;
                    background.height = baseScreenHeight;
                    background.color = Color.white;
                    commonBgObject.DisableBgObjectSetting();

                    TrimmingUniversal();
                }));
                break;
            case SceneList.SceneDownLoader:
                // Downloader and the default case pass the flags (false, true, false, false). Home
                // passes (false, true, true, true), and most other scenes pass (false, true,
                // false, true).
                if (backgroundTextures.backgroundCommon == null)
                {
                    StartCoroutine(SingleObject<ABRManager>.instance.LoadCommonTextureCoroutine(101, (texture) =>
                    {
                        background.mainTexture = texture;
                        background.material = ResourceManager.CreateMaterial(texture);
                        background.width = baseScreenWidth;
                        background.height = baseScreenHeight;
                        background.color = Color.white;
                        commonBgObject.SetBgObjectSetting(false, true, false, false);

                        TrimmingUniversal();
                    }));
                }
                else
                {
                    background.mainTexture = backgroundTextures.backgroundCommon;
                    background.material = ResourceManager.CreateMaterial(backgroundTextures.backgroundCommon);
                    background.width = baseScreenWidth;
                    background.height = baseScreenHeight;
                    background.color = Color.white;
                    commonBgObject.SetBgObjectSetting(false, true, false, false);

                    TrimmingUniversal();
                }
                break;
            case SceneList.SceneHome:
                // Home is the only scene that passes true as the third background-object flag.
                if (backgroundTextures.backgroundCommon == null)
                {
                    StartCoroutine(SingleObject<ABRManager>.instance.LoadCommonTextureCoroutine(101, (texture) =>
                    {
                        background.mainTexture = texture;
                        background.material = ResourceManager.CreateMaterial(texture);
                        background.width = baseScreenWidth;
                        background.height = baseScreenHeight;
                        background.color = Color.white;
                        commonBgObject.SetBgObjectSetting(false, true, true, true);

                        TrimmingUniversal();
                    }));
                }
                else
                {
                    background.mainTexture = backgroundTextures.backgroundCommon;
                    background.material = ResourceManager.CreateMaterial(backgroundTextures.backgroundCommon);
                    background.width = baseScreenWidth;
                    background.height = baseScreenHeight;
                    background.color = Color.white;
                    commonBgObject.SetBgObjectSetting(false, true, true, true);

                    TrimmingUniversal();
                }
                break;
            case SceneList.SceneMission:
                // The mission scene is the only one that passes true as the first
                // background-object flag.
                if (backgroundTextures.backgroundCommon == null)
                {
                    StartCoroutine(SingleObject<ABRManager>.instance.LoadCommonTextureCoroutine(101, (texture) =>
                    {
                        background.mainTexture = texture;
                        background.material = ResourceManager.CreateMaterial(texture);
                        background.width = baseScreenWidth;
                        background.height = baseScreenHeight;
                        background.color = Color.white;
                        commonBgObject.SetBgObjectSetting(true, true, false, true);

                        TrimmingUniversal();
                    }));
                }
                else
                {
                    background.mainTexture = backgroundTextures.backgroundCommon;
                    background.material = ResourceManager.CreateMaterial(backgroundTextures.backgroundCommon);
                    background.width = baseScreenWidth;
                    background.height = baseScreenHeight;
                    background.color = Color.white;
                    commonBgObject.SetBgObjectSetting(true, true, false, true);

                    TrimmingUniversal();
                }
                break;
            case SceneList.SceneUnit:
                // In the unit scene the transit mode picks the texture. The three PvP modes use
                // the arena texture (load ID 1000), the two tower modes the tower texture (1003),
                // the two league modes the league texture (1004), and every other mode the common
                // texture (101). SetTowerUx and SetLeagueUx test the same tower and league mode
                // sets, so a new mode has to be added in both places.
                if (_mode == TransitMode.Unit_PvPAddMulti || _mode == TransitMode.Unit_PvPNoSelectOne || _mode == TransitMode.Unit_PvPSelectOne)
                {
                    if (backgroundTextures.backgroundArena == null)
                    {
                        StartCoroutine(SingleObject<ABRManager>.instance.LoadCommonTextureCoroutine(1000, (texture) =>
                        {
                            background.mainTexture = texture;
                            background.material = ResourceManager.CreateMaterial(texture);
                            background.width = baseScreenWidth;
                            background.height = baseScreenHeight;
                            background.color = Color.white;
                            commonBgObject.SetBgObjectSetting(false, true, false, true);

                            TrimmingUniversal();
                        }));
                    }
                    else
                    {
                        background.mainTexture = backgroundTextures.backgroundArena;
                        background.material = ResourceManager.CreateMaterial(backgroundTextures.backgroundArena);
                        background.width = baseScreenWidth;
                        background.height = baseScreenHeight;
                        background.color = Color.white;
                        commonBgObject.SetBgObjectSetting(false, true, false, true);

                        TrimmingUniversal();
                    }
                }
                else if (_mode == TransitMode.Unit_TowerAddMulti || _mode == TransitMode.Unit_TowerSelectOne)
                {
                    if (backgroundTextures.backgroundTower == null)
                    {
                        StartCoroutine(SingleObject<ABRManager>.instance.LoadCommonTextureCoroutine(1003, (texture) =>
                        {
                            background.mainTexture = texture;
                            background.material = ResourceManager.CreateMaterial(texture);
                            background.width = baseScreenWidth;
                            background.height = baseScreenHeight;
                            background.color = Color.white;
                            commonBgObject.SetBgObjectSetting(false, true, false, true);

                            TrimmingUniversal();
                        }));
                    }
                    else
                    {
                        background.mainTexture = backgroundTextures.backgroundTower;
                        background.material = ResourceManager.CreateMaterial(backgroundTextures.backgroundTower);
                        background.width = baseScreenWidth;
                        background.height = baseScreenHeight;
                        background.color = Color.white;
                        commonBgObject.SetBgObjectSetting(false, true, false, true);

                        TrimmingUniversal();
                    }
                }
                else if (_mode == TransitMode.Unit_LeagueAddMulti || _mode == TransitMode.Unit_LeagueSelectOne)
                {
                    if (backgroundTextures.backgroundLeague == null)
                    {
                        StartCoroutine(SingleObject<ABRManager>.instance.LoadCommonTextureCoroutine(1004, (texture) =>
                        {
                            background.mainTexture = texture;
                            background.material = ResourceManager.CreateMaterial(texture);
                            background.width = baseScreenWidth;
                            background.height = baseScreenHeight;
                            background.color = Color.white;
                            commonBgObject.SetBgObjectSetting(false, true, false, true);

                            TrimmingUniversal();
                        }));
                    }
                    else
                    {
                        background.mainTexture = backgroundTextures.backgroundLeague;
                        background.material = ResourceManager.CreateMaterial(backgroundTextures.backgroundLeague);
                        background.width = baseScreenWidth;
                        background.height = baseScreenHeight;
                        background.color = Color.white;
                        commonBgObject.SetBgObjectSetting(false, true, false, true);

                        TrimmingUniversal();
                    }
                }
                else
                {
                    if (backgroundTextures.backgroundCommon == null)
                    {
                        StartCoroutine(SingleObject<ABRManager>.instance.LoadCommonTextureCoroutine(101, (texture) =>
                        {
                            background.mainTexture = texture;
                            background.material = ResourceManager.CreateMaterial(texture);
                            background.width = baseScreenWidth;
                            background.height = baseScreenHeight;
                            background.color = Color.white;
                            commonBgObject.SetBgObjectSetting(false, true, false, true);

                            TrimmingUniversal();
                        }));
                    }
                    else
                    {
                        background.mainTexture = backgroundTextures.backgroundCommon;
                        background.material = ResourceManager.CreateMaterial(backgroundTextures.backgroundCommon);
                        background.width = baseScreenWidth;
                        background.height = baseScreenHeight;
                        background.color = Color.white;
                        commonBgObject.SetBgObjectSetting(false, true, false, true);

                        TrimmingUniversal();
                    }
                }
                break;
            case SceneList.SceneUnitDetail:
                if (backgroundTextures.backgroundUnitDetail == null)
                {
                    // When the unit-detail slot is empty, the ID to load is read from
                    // ExternalData's getUnitDetailBgTextureID at call time rather than being a
                    // fixed number.
                    StartCoroutine(SingleObject<ABRManager>.instance.LoadCommonTextureCoroutine(ed.getUnitDetailBgTextureID, (texture) =>
                    {
                        background.mainTexture = texture;
                        background.material = ResourceManager.CreateMaterial(texture);
                        background.width = baseScreenWidth;
                        background.height = baseScreenHeight;
                        background.color = Color.white;
                        commonBgObject.SetBgObjectSetting(false, true, false, true);

                        TrimmingUniversal();
                    }));
                }
                else
                {
                    background.mainTexture = backgroundTextures.backgroundUnitDetail;
                    background.material = ResourceManager.CreateMaterial(backgroundTextures.backgroundUnitDetail);
                    background.width = baseScreenWidth;
                    background.height = baseScreenHeight;
                    background.color = Color.white;
                    commonBgObject.DisableBgObjectSetting();

                    TrimmingUniversal();
                }
                break;
            case SceneList.SceneGachaResult:
                // Gacha results share the unit-detail inspector slot. When that slot is empty they
                // load texture 1001, not the ID the unit-detail scene would use.
                if (backgroundTextures.backgroundUnitDetail == null)
                {
                    StartCoroutine(SingleObject<ABRManager>.instance.LoadCommonTextureCoroutine(1001, (texture) =>
                    {
                        background.mainTexture = texture;
                        background.material = ResourceManager.CreateMaterial(texture);
                        background.width = baseScreenWidth;
                        background.height = baseScreenHeight;
                        background.color = Color.white;
                        commonBgObject.SetBgObjectSetting(false, true, false, true);

                        TrimmingUniversal();
                    }));
                }
                else
                {
                    background.mainTexture = backgroundTextures.backgroundUnitDetail;
                    background.material = ResourceManager.CreateMaterial(backgroundTextures.backgroundUnitDetail);
                    background.width = baseScreenWidth;
                    background.height = baseScreenHeight;
                    background.color = Color.white;
                    commonBgObject.DisableBgObjectSetting();

                    TrimmingUniversal();
                }
                break;
            case SceneList.SceneArena:
                if (backgroundTextures.backgroundArena == null)
                {
                    StartCoroutine(SingleObject<ABRManager>.instance.LoadCommonTextureCoroutine(1000, (texture) =>
                    {
                        background.mainTexture = texture;
                        background.material = ResourceManager.CreateMaterial(texture);
                        background.width = baseScreenWidth;
                        background.height = baseScreenHeight;
                        background.color = Color.white;
                        commonBgObject.SetBgObjectSetting(false, true, false, true);

                        TrimmingUniversal();
                    }));
                }
                else
                {
                    background.mainTexture = backgroundTextures.backgroundArena;
                    background.material = ResourceManager.CreateMaterial(backgroundTextures.backgroundArena);
                    background.width = baseScreenWidth;
                    background.height = baseScreenHeight;
                    background.color = Color.white;
                    commonBgObject.SetBgObjectSetting(false, true, false, true);

                    TrimmingUniversal();
                }
                break;
            case SceneList.SceneBattle:
            // Battle scenes show no background texture. Texture and material are set to null,
            // TrimmingUniversal is not called, and the previous material was already destroyed
            // above.
            case SceneList.SceneBattleLoader:
                background.mainTexture = null;
                background.material = null;
                commonBgObject.DisableBgObjectSetting();
                break;
            case SceneList.SceneBattleResult:
            case SceneList.SceneLeagueResult:
                // Battle results and league results share one inspector slot and the load ID 1002.
                if (backgroundTextures.backgroundBattleResult == null)
                {
                    StartCoroutine(SingleObject<ABRManager>.instance.LoadCommonTextureCoroutine(1002, (texture) =>
                    {
                        background.mainTexture = texture;
                        background.material = ResourceManager.CreateMaterial(texture);
                        background.width = baseScreenWidth;
                        background.height = baseScreenHeight;
                        background.color = Color.white;
                        commonBgObject.SetBgObjectSetting(false, false, false, true);

                        TrimmingUniversal();
                    }));
                }
                else
                {
                    background.mainTexture = backgroundTextures.backgroundBattleResult;
                    background.material = ResourceManager.CreateMaterial(backgroundTextures.backgroundBattleResult);
                    background.width = baseScreenWidth;
                    background.height = baseScreenHeight;
                    background.color = Color.white;
                    commonBgObject.SetBgObjectSetting(false, true, false, true);

                    TrimmingUniversal();
                }
                break;
            case SceneList.SceneGacha:
                // The gacha scene draws the white texture tinted black, which makes the widget
                // solid black, and enlarges it by 500 units each way. For example, a 1000 by 1700
                // virtual screen gives a 1500 by 2200 widget. TrimmingUniversal only crops a
                // texture larger than the widget, so the bigger widget makes cropping less likely.
                background.mainTexture = backgroundTextures.backgroundWhite;
                background.material = ResourceManager.CreateMaterial(backgroundTextures.backgroundWhite);
                background.width = baseScreenWidth + 500;
                background.height = baseScreenHeight + 500;
                background.color = Color.black;
                commonBgObject.SetBgObjectSetting(false, true, false, true);

                TrimmingUniversal();
                break;
            case SceneList.SceneGashaView:
                // Same black backdrop as the gacha scene, but the background objects are disabled.
                background.mainTexture = backgroundTextures.backgroundWhite;
                background.material = ResourceManager.CreateMaterial(backgroundTextures.backgroundWhite);
                background.width = baseScreenWidth + 500;
                background.height = baseScreenHeight + 500;
                background.color = Color.black;
                commonBgObject.DisableBgObjectSetting();

                TrimmingUniversal();
                break;
            case SceneList.SceneShop:
            case SceneList.SceneNekobaa:
                // Shop and Nekobaa share the common texture and the same background-object flags
                // on both paths.
                if (backgroundTextures.backgroundCommon == null)
                {
                    StartCoroutine(SingleObject<ABRManager>.instance.LoadCommonTextureCoroutine(101, (texture) =>
                    {
                        background.mainTexture = texture;
                        background.material = ResourceManager.CreateMaterial(texture);
                        background.width = baseScreenWidth;
                        background.height = baseScreenHeight;
                        background.color = Color.white;
                        commonBgObject.SetBgObjectSetting(false, true, false, true);

                        TrimmingUniversal();
                    }));
                }
                else
                {
                    background.mainTexture = backgroundTextures.backgroundCommon;
                    background.material = ResourceManager.CreateMaterial(backgroundTextures.backgroundCommon);
                    background.width = baseScreenWidth;
                    background.height = baseScreenHeight;
                    background.color = Color.white;
                    commonBgObject.SetBgObjectSetting(false, true, false, true);

                    TrimmingUniversal();
                }
                break;
            //! ロゴシーン（一瞬）で背景を塗るための設定
            case SceneList.SceneBoot:
                background.mainTexture = backgroundTextures.backgroundWhite;
                background.material = ResourceManager.CreateMaterial(backgroundTextures.backgroundCommon);
                background.width = baseScreenWidth;
                background.height = baseScreenHeight;
                background.color = Color.white;
                commonBgObject.DisableBgObjectSetting();

                TrimmingUniversal();
                break;
            case SceneList.SceneStoryPlayer:
                // Story playback uses the common texture but disables the background objects on
                // both the loaded and the inspector paths.
                if (backgroundTextures.backgroundCommon == null)
                {
                    StartCoroutine(SingleObject<ABRManager>.instance.LoadCommonTextureCoroutine(101, (texture) =>
                    {
                        background.mainTexture = texture;
                        background.material = ResourceManager.CreateMaterial(texture);
                        background.width = baseScreenWidth;
                        background.height = baseScreenHeight;
                        background.color = Color.white;
                        commonBgObject.DisableBgObjectSetting();

                        TrimmingUniversal();
                    }));
                }
                else
                {
                    background.mainTexture = backgroundTextures.backgroundCommon;
                    background.material = ResourceManager.CreateMaterial(backgroundTextures.backgroundCommon);
                    background.width = baseScreenWidth;
                    background.height = baseScreenHeight;
                    background.color = Color.white;
                    commonBgObject.DisableBgObjectSetting();

                    TrimmingUniversal();
                }
                break;
            case SceneList.SceneTower:
                // The tower scene uses the same tower slot and load ID as the tower unit modes
                // above.
                if (backgroundTextures.backgroundTower == null)
                {
                    StartCoroutine(SingleObject<ABRManager>.instance.LoadCommonTextureCoroutine(1003, (texture) =>
                    {
                        background.mainTexture = texture;
                        background.material = ResourceManager.CreateMaterial(texture);
                        background.width = baseScreenWidth;
                        background.height = baseScreenHeight;
                        background.color = Color.white;
                        commonBgObject.SetBgObjectSetting(false, true, false, true);

                        TrimmingUniversal();
                    }));
                }
                else
                {
                    background.mainTexture = backgroundTextures.backgroundTower;
                    background.material = ResourceManager.CreateMaterial(backgroundTextures.backgroundTower);
                    background.width = baseScreenWidth;
                    background.height = baseScreenHeight;
                    background.color = Color.white;
                    commonBgObject.SetBgObjectSetting(false, true, false, true);

                    TrimmingUniversal();
                }
                break;
            case SceneList.SceneLeague:
                // The league scene uses the same league slot and load ID as the league unit modes
                // above.
                if (backgroundTextures.backgroundLeague == null)
                {
                    StartCoroutine(SingleObject<ABRManager>.instance.LoadCommonTextureCoroutine(1004, (texture) =>
                    {
                        background.mainTexture = texture;
                        background.material = ResourceManager.CreateMaterial(texture);
                        background.width = baseScreenWidth;
                        background.height = baseScreenHeight;
                        background.color = Color.white;
                        commonBgObject.SetBgObjectSetting(false, true, false, true);

                        TrimmingUniversal();
                    }));
                }
                else
                {
                    background.mainTexture = backgroundTextures.backgroundLeague;
                    background.material = ResourceManager.CreateMaterial(backgroundTextures.backgroundLeague);
                    background.width = baseScreenWidth;
                    background.height = baseScreenHeight;
                    background.color = Color.white;
                    commonBgObject.SetBgObjectSetting(false, true, false, true);

                    TrimmingUniversal();
                }
                break;
            default:
                // Fallback for every scene without its own case, using the same flags as the
                // downloader.
                if (backgroundTextures.backgroundCommon == null)
                {
                    StartCoroutine(SingleObject<ABRManager>.instance.LoadCommonTextureCoroutine(101, (texture) =>
                    {
                        background.mainTexture = texture;
                        background.material = ResourceManager.CreateMaterial(texture);
                        background.width = baseScreenWidth;
                        background.height = baseScreenHeight;
                        background.color = Color.white;
                        commonBgObject.SetBgObjectSetting(false, true, false, false);

                        TrimmingUniversal();
                    }));
                }
                else
                {
                    background.mainTexture = backgroundTextures.backgroundCommon;
                    background.material = ResourceManager.CreateMaterial(backgroundTextures.backgroundCommon);
                    background.width = baseScreenWidth;
                    background.height = baseScreenHeight;
                    background.color = Color.white;
                    commonBgObject.SetBgObjectSetting(false, true, false, false);

                    TrimmingUniversal();
                }
                break;
        }
        // These run right after the switch, not inside the load callbacks, so the tower and league
        // roots change state at once even while a texture is still loading.
        SetTowerUx(_scene, _mode);
        SetLeagueUx(_scene, _mode);
    }

    /// <summary>
    /// Turns towerUxRoot on for the tower scene, and for the unit scene opened in
    /// Unit_TowerAddMulti or Unit_TowerSelectOne. Every other scene or mode turns it off, so
    /// leaving the tower flow hides it without an extra call. Example: SceneUnit with
    /// Unit_PvPSelectOne leaves isEnable false.
    /// </summary>
    private void SetTowerUx(SceneList _scene, TransitMode _mode)
    {
        bool isEnable = false;
        switch (_scene)
        {
            case SceneList.SceneUnit:
                if (_mode == TransitMode.Unit_TowerAddMulti || _mode == TransitMode.Unit_TowerSelectOne)
                {
                    isEnable = true;
                }
                break;
            case SceneList.SceneTower:
                isEnable = true;
                break;
        }

        towerUxRoot.SetActive(isEnable);
    }

    /// <summary>
    /// Mirrors SetTowerUx for leagueUxRoot. The root is on for the league scene and for the unit
    /// scene in Unit_LeagueAddMulti or Unit_LeagueSelectOne, and off everywhere else.
    /// </summary>
    private void SetLeagueUx(SceneList _scene, TransitMode _mode)
    {
        bool isEnable = false;
        switch (_scene)
        {
            case SceneList.SceneUnit:
                if (_mode == TransitMode.Unit_LeagueAddMulti || _mode == TransitMode.Unit_LeagueSelectOne)
                {
                    isEnable = true;
                }
                break;
            case SceneList.SceneLeague:
                isEnable = true;
                break;
        }

        leagueUxRoot.SetActive(isEnable);
    }
    /// <summary>
    /// Crops the texture evenly on both sides, so that a texture larger than the widget shows its
    /// central part instead of being scaled down whole. Each axis is handled on its own and cropped
    /// only when the texture exceeds the widget; otherwise that axis keeps the full 0 to 1 range
    /// and is stretched. Example: a 1200-wide texture on a 1000-wide widget gives xTrimming = (200
    /// / 2) / 1200 ≈ 0.083 and a UV width of 1 − 0.167 ≈ 0.833, which is the middle 1000 texels.
    /// </summary>
    private void TrimmingUniversal()
    {
        // Returns early when the texture is null, for example when a loader callback hands over
        // null. The uvRect is then left unchanged.
        if (background.mainTexture == null)
            return;

        background.uvRect = new Rect(0, 0, 1, 1);
        float xTrimming = 0f;
        float yTrimming = 0f;
        if (background.mainTexture.width > background.width)
        {
            // Dividing by 2f splits the excess evenly between both sides and forces float
            // division. Dividing by the texture width then turns that texel count into a UV
            // offset.
            xTrimming = ((background.mainTexture.width - background.width) / 2f) / background.mainTexture.width;
        }
        if (background.mainTexture.height > background.height)
        {
            yTrimming = ((background.mainTexture.height - background.height) / 2f) / background.mainTexture.height;
        }
        // The origin moves in by the offset and the size shrinks by twice the offset, so equal
        // margins are cut from both sides.
        background.uvRect = new Rect(xTrimming, yTrimming, 1 - xTrimming * 2, 1 - yTrimming * 2);
    }
    /// <summary>
    /// Shows the request badge when there are pending accept requests or the new-mail count is not
    /// zero. Update calls this every frame, so the badge follows the data without any explicit
    /// refresh call.
    /// </summary>
    private void FooterIconRequestCount(){

		RequestCountBatch.SetActive( (ed.getAcceptListCount > 0) || (ed.nm.mail_new_count != 0) );
	}

	/// <summary>
	/// Runs every frame: the transit mask is evaluated first, then the badge.
	/// </summary>
	void Update(){
		UpdateTransitMask();
		FooterIconRequestCount();
	}

	/// <summary>
	/// Masking is needed while any page of the current ManagerPageBase is still tweening, or while
	/// systemFade is in operation. With no page base only the fade decides, and with no systemFade
	/// only the tweens decide.
	/// </summary>
	bool IsTransitMaskNeeded()
	{
		bool result = false;
		ManagerPageBase pageBase = SingleObject<SceneManager>.instance.GetManagerPageBase();
		if(pageBase!=null) result = !pageBase.pages.IsAllTweenDeactive();

		bool fadeIn = systemFade && systemFade.InOperation();
		return result? true : fadeIn;
	}

	/// <summary>
	/// シーン遷移中はタッチコリジョン停止
	/// </summary>
	void UpdateTransitMask()
	{
		// While masking is needed, the timer is held at 0.1 s. Once it is no longer needed, the
		// timer counts down by frame time and masking continues until it reaches zero. Example: at
		// 60 frames per second each frame subtracts about 0.0167, so the cameras stay off for
		// about six frames after the last tween or fade ends.
		if( IsTransitMaskNeeded() )
		{
			transitMaskTime = 0.1f;
		}
		else
		{
			if(transitMaskTime>0f) transitMaskTime -= Time.deltaTime;
		}

		// The masked state turns all three cameras off through eMask.Transit; otherwise MaskEvent
		// with no argument turns them back on. This runs every frame, so camera states set
		// elsewhere through MaskEvent are overwritten on the next Update.
		if( transitMaskTime > 0f )	MaskEvent(eMask.Transit); //UpdateMaskエリアではTrueに切り替えない
		else						MaskEvent();
	}

	public void SetTransitMaskCollider( bool _enabled )
	{
		// Returns without doing anything when no CommonManager singleton exists or pageManager is
		// unset, so callers during start-up or teardown need no checks of their own.
		if(!SingleObject<CommonManager>.isInstance) return;
		if(pageManager != null) pageManager.dataPageCommon.SetTransitMaskCollider(_enabled);
	}
	public bool getTransitMaskCollider
	{
		get
		{
			// Reports false in the same cases that SetTransitMaskCollider skips. Otherwise it
			// reports whether the transit mask on the common data page is enabled.
			return SingleObject<CommonManager>.isInstance && pageManager != null ? pageManager.dataPageCommon.transitMask.enabled : false;
		}
	}

	public void SetBackgroundBlur(bool _isEnable)
	{
		// Does nothing when no blur exists, for example when lastCamera was null when Start ran.
		if( backgroundBlur )
		{
			backgroundBlur.enabled = _isEnable;
		}
	}
	public void SetEnableBackground( bool _isEnable , TransitParam _transitParam )
	{
		// Shows or hides the background widget, calling SetActive only when the state changes. In
		// both cases it then re-runs SetBackgroundTexture for the destination scene, parsed from
		// the transit parameter's scene string, and its to value cast to TransitMode. A hidden
		// background therefore still gets a texture or starts a load. Nothing happens at all when
		// background is unassigned.
		if( background ){
			if( background.gameObject.activeSelf != _isEnable )
				background.gameObject.SetActive(_isEnable);
			SetBackgroundTexture( _transitParam.scene.ToEnumFromString<SceneList>() , (TransitMode)_transitParam.to );
		}	
	}

	public void SceneFadeIn( System.Action _enableCallBack = null ){

		// With IsWipeEnable set, the wipe runs with the default one-second wipe-in; otherwise the
		// system fade runs. The callback goes to whichever one runs. When neither exists, nothing
		// happens and the callback is not invoked.
		if( IsWipeEnable ){
			TransitionWipeIn( _enableCallBack );
		}else{
			if( systemFade != null ) systemFade.In( _enableCallBack );
		}
		
	}

	public void SceneFadeOut( System.Action _disableCallBack = null ){

		// With the wipe enabled, it is retracted over the default second and IsWipeEnable is
		// cleared, so each wipe transition must be requested again. TransitionWipeOut acts only
		// after a finished wipe-in, so on this path the callback is handed over only in that case.
		// Otherwise a finished wipe-in is pulled away at once with time 0, which becomes a 0.1 s
		// retract from a shifted position, and the system fade runs out with the callback.
		if( IsWipeEnable ) {
			TransitionWipeOut( _disableCallBack );
			IsWipeEnable = false;
		}else {
			if ( TransitionWipe.isWipeInEnd ) {
				TransitionWipeOut( null, 0.0f );
			}
			if( systemFade != null ) { systemFade.Out( _disableCallBack ); }
		}
		isFadeEffect = true;
	}


	//! TransitionWipeの初期化
	public void TransitionInit()
	{
		// Builds the wipe from scratch: a new GameObject named wipe is created with a BattleWipe
		// component, given startRenderQueue 4000 and the wipe layer's VirtualResolution, and
		// parented under wipeLayerEvent. Calling this again creates another wipe object, and the
		// field then points to the newest one.
		TransitionWipe = (new GameObject("wipe", new System.Type[]{typeof(BattleWipe)})).GetComponent<BattleWipe>();
		TransitionWipe.startRenderQueue = 4000;
		TransitionWipe.vrRoot = wipeLayer.GetComponent<VirtualResolution>();
		TransitionWipe.transform.parent = wipeLayerEvent.transform;
		// Setting the parent keeps the world scale, so the local scale is reset to one under the
		// new parent.
		TransitionWipe.transform.localScale = Vector3.one;
		// The layer is copied only when wipeLayer has a parent. Otherwise the wipe keeps the
		// Default layer that a new GameObject gets.
		if(wipeLayer.transform.parent){
			TransitionWipe.gameObject.layer = wipeLayer.transform.gameObject.layer;
		}
	}

	//! TransitionWipe中に一枚絵で塗りつぶすトランジションを実行。
	public void TransitionWipeIn( System.Action callBack = null , float time = 1.0f)
	{
		// Replaces any earlier wipe-in callback instead of adding to it. With time 0, the wipe is
		// first moved up by the virtual screen height, a step is appended to the callback that
		// moves it back to y = 0 when the wipe-in ends, and the duration becomes 0.1 s, so WipeIn
		// never receives 0. Any other time starts the wipe from y = 0.
		if( TransitionWipe != null )
		{
			TransitionWipe.wipeInEndCallBack = callBack;
			Vector3 pos = TransitionWipe.transform.localPosition;
			if(time==0f)// ui_system
			{
				pos.y = SystemConfig.virtualScreenHeight;
				TransitionWipe.transform.localPosition = pos;
				// The lambda captures the local copy of the position, so only y is reset, and x
				// and z keep the values they had when the wipe started. Because it is added after
				// the caller's callback, it runs after that callback.
				TransitionWipe.wipeInEndCallBack += ()=>{
					pos.y = 0f;
					TransitionWipe.transform.localPosition = pos;
				};
				time = 0.1f;
			}
			else
			{
				pos.y = 0f;
				TransitionWipe.transform.localPosition = pos;
			}
			TransitionWipe.WipeIn(time);
		}
	}


	//! TransitionWipeの円を縮小するトランジションを実行。
	public void TransitionWipeOut(System.Action callBack = null, float time = 1.0f)
	{
		// Runs only after a wipe-in has finished; otherwise the whole call, callback included, is
		// ignored. Time 0 moves the wipe up by the virtual screen height and retracts it in 0.1 s.
		// Unlike TransitionWipeIn, it does not move the wipe back afterwards.
		if( TransitionWipe != null && TransitionWipe.isWipeInEnd)
		{
			TransitionWipe.wipeOutEndCallBack = callBack;
			Vector3 pos = TransitionWipe.transform.localPosition;
			if(time==0f)
			{
				pos.y = SystemConfig.virtualScreenHeight;
				TransitionWipe.transform.localPosition = pos;
				time = 0.1f;
			}
			else
			{
				pos.y = 0f;
				TransitionWipe.transform.localPosition = pos;
			}
			TransitionWipe.WipeOut(time);
		}
	}

	public void TransitionDisable()
	{
		if( TransitionWipe != null )
		{
			// Only deactivates the wipe object. The field keeps its reference, so later wipe calls
			// still pass their null checks and act on the inactive object.
			TransitionWipe.gameObject.SetActive(false);
		}
	}


	public void CommonEnabled( bool _enable ){
		// True opens the page-in page and false opens the page-out page; choosing between the two
		// is all this method does.
		if(_enable) pageManager.pageIn.Open();
		else		pageManager.pageOut.Open();
	}

	#region// CamMask
	public void MaskEvent(eMask _mask = eMask.None){
		// Fade leaves only systemCamera on, Transit turns all three cameras off, and None or any
		// other value turns all three on. Each camera is checked before use, so unassigned cameras
		// are skipped. UpdateTransitMask calls this every frame with Transit or None, which undoes
		// an earlier Fade.
		switch(_mask){
			case eMask.Fade:
				if(lastCamera) lastCamera.enabled = false;
				if(commonCamera) commonCamera.enabled = false;
				if(systemCamera) systemCamera.enabled = true;
				break;
			case eMask.Transit:
				if(lastCamera) lastCamera.enabled = false;
				if(commonCamera) commonCamera.enabled = false;
				if(systemCamera) systemCamera.enabled = false;
				break;
			default:
				if(lastCamera) lastCamera.enabled = true;
				if(commonCamera) commonCamera.enabled = true;
				if(systemCamera) systemCamera.enabled = true;
				break;
		}
	}
	#endregion

	public static CommonManager Create(){
		// Instantiates the CommonManager prefab from Resources, names the instance CommonManager
		// and resets its scale and position. The prefab must carry a CommonManager component at
		// its root. The new object has no parent, so its local position is also its world
		// position.
		var result = ((GameObject)Instantiate( Resources.Load("Prefabs/Manager/CommonManager") )).GetComponent<CommonManager>();
		result.gameObject.name = "CommonManager";
		var trans = result.gameObject.transform;
		trans.localScale = Vector3.one;
		trans.localPosition = Vector3.zero;
		return result;
	}

	public void ConnectOpen( System.Func<CommonPageManager.CommonPageConnecting.ProgressResult> callback = null ){
		// Marks the connection page as open on SceneManager before navigating to it. The optional
		// progress callback is handed to the connecting page before NextPage is called.
		SingleObject<SceneManager>.instance.isConnectOpen = true;
		pageManager.pageConnecting.SetProgressCallback(callback);
		pageManager.NextPage( TransitMode.Common_Connecting );
	}

	public void ConnectClose(){
		// Clears the same flag and returns to the Common_In page. It does not check whether the
		// connecting page was actually open.
		SingleObject<SceneManager>.instance.isConnectOpen = false;
		pageManager.NextPage(TransitMode.Common_In);
	}

	public void OpenNetwokError( System.Action _retryCallBack ){
		// The retry callback travels with the page transition to the network-error page.
		pageManager.NextPage( TransitMode.Common_NetworkError , _retryCallBack );
	}

	public void HeaderInfoUpdate(){
		pageManager.dataPageCommon.header.UpdateInfo();
	}

	public void HeaderStaminaInfoUpdate( int _useStamina , System.Action _callback )
	{
		// The stamina cost is negated before the animation starts; for example, using 10 stamina
		// animates a change of -10. The callback is handed to the stamina display.
		pageManager.dataPageCommon.header.staminaInfo.StartStaminaAnime( -_useStamina , _callback );
	}

	#region//チュートリアル条件を判定

	//! チュートリアルの「プレゼントBOXは○からもらえる」説明ウィンドウのオープン条件
	public bool isOpenTutorialCommonDialogOpen
	{
		get
		{
			// Checks pageManager before the singleton flag. It reports true only while one of four
			// dialog-style transit modes is current, a narrower set than isOpenCommonDialogOpen,
			// which also covers the friend, room, confirm-frame and nested windows.
			if(pageManager == null) return false;
			if(!SingleObject<CommonManager>.isInstance) return false;

			switch( pageManager.transitMode )
			{
				case TransitMode.Common_CustumDialogWindow:
				case TransitMode.Common_DialogWindow:
				case TransitMode.Common_ConfirmDialogWindow:
				case TransitMode.Common_PaymentItem:
					return true;
			}
			return false;
		}
	}

	//! CommonDialogシーンのオープン条件
	public bool isOpenCommonDialogOpen
	{
		get
		{
			// True when the current transit mode is any of the dialog and window modes listed
			// below. False when pageManager is missing or no singleton exists.
			if(pageManager == null) return false;
			if(!SingleObject<CommonManager>.isInstance) return false;

			switch( pageManager.transitMode )
			{
				case TransitMode.Common_CustumDialogWindow:
				case TransitMode.Common_DialogWindow:
				case TransitMode.Common_FriendDialogWindow:
				case TransitMode.Common_ConfirmDialogWindow:
				case TransitMode.Common_RoomSettingWindow:
				case TransitMode.Common_RoomIDInputWindow:
				case TransitMode.Common_RoomPasswordInputWindow:
				case TransitMode.Common_MixRareConfirm:
				case TransitMode.Common_MixFavoriteConfirm:
				case TransitMode.Common_CharaListConfirm:
				case TransitMode.Common_Agreement:
				case TransitMode.Common_PaymentItem:
				case TransitMode.Common_CharaListFullDialogWindow:
				case TransitMode.Common_FrameWindow:
				case TransitMode.Common_ConfirmFrameWindow:
				case TransitMode.Common_RoomGimmickWindow:
                case TransitMode.Common_Nested1Window:
                case TransitMode.Common_Nested2Window:
				case TransitMode.Common_GenericDialog:					return true;
			}
			return false;
		}
	}

	public void OnClickBackWebView(){
		// Plays the cancel sound at the configured sound-effect volume, then asks SceneManager to
		// load a scene with a null argument.
		SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_CANCEL_AUDIO , SingleObject<ExternalData>.instance.getSEVolume );
		SingleObject<SceneManager>.instance.LoadScene(null);
	}
	#endregion

	#region// MultiStampDialog

	public bool isOpenMultiStampMenu
	{
		get
		{
			// Compares only the current transit mode, and reads pageManager without a null check.
			return (pageManager.transitMode == TransitMode.Common_MultiStamp);
		}
	}

	/// <summary> マルチスタンプのウィンドウを開く（フラグを立てる）  </summary>
	public void OpenMultiStampMenu()
	{
		pageManager.pageMultiStamp.Open();
	}

	/// <summary> マルチスタンプのウィンドウを閉じる（フラグを下げる）  </summary>
	public void CloseMultiStampMenu()
	{
        pageManager.pageMultiStamp.Close();
	}
	#endregion
	#region// MyFriendDialog

	public void OpenCommonFriendDialog( FriendData _friendData , string _title , string _body , string _yesButton , string _noButton
	                                    , System.Action<System.Action> _yesCallback , System.Action<System.Action> _noCallback , bool _isCloseNowPage = false ){
		// Passes every argument on unchanged. As in the other dialogs here, the yes and no
		// callbacks receive an Action; the wrappers in this class call that Action, named
		// closeDialog, before their own callbacks.
		pageManager.pageFriendDialogWindow.Open( _friendData , _title , _body , _yesButton , _noButton , _yesCallback , _noCallback , _isCloseNowPage );
	}

	public void CloseCommonFriendDialog(){
		pageManager.pageFriendDialogWindow.Close();
	}
	#endregion

	#region// CharaListFullDialog

	public bool isOpenCharaListFullDialog
	{
		get
		{
			// A switch with a single case, which acts as an equality test on
			// Common_CharaListFullDialogWindow.
			switch( pageManager.transitMode )
			{
				case TransitMode.Common_CharaListFullDialogWindow :		return true;
			}
			return false;
		}
	}

	public void OpenCharaListFullDialog( System.Action _delCallback , System.Action _extCallback , System.Action _mixCallback , System.Action _closeCallback ){
		// The four callbacks are handed unchanged to the full chara-list dialog page.
		pageManager.pageCharaListFullDialogWindow.Open(_delCallback , _extCallback , _mixCallback , _closeCallback );
	}

	public void CloseCharaListFullDialog(){
		pageManager.pageCharaListFullDialogWindow.Close();
	}
	#endregion

	#region// SystemDialog

	public void OpenMenuSettingDialog( bool _isLanguage , bool _isPushEnabele , System.Action _callback ){
		// pageManager decides which page shows the settings; the language and push flags are
		// passed through as given.
		pageManager.OpenMenuSettingDialog( _isLanguage , _isPushEnabele , _callback );
	}

	public void OpenCustumDialog( CommonDialogType _dialogType 
		                                , System.Action<System.Action> _yesCallback
		                                , System.Action<System.Action> _noCallback , params object[] values )
	{
		// Behaves exactly like OpenCommonDialog. Both pass their arguments unchanged to
		// OpenCommonExDialog, so the three names can be used interchangeably.
		OpenCommonExDialog( _dialogType, _yesCallback , _noCallback , values );
	}

	public void OpenCommonDialog( CommonDialogType _dialogType 
	                              , System.Action<System.Action> _yesCallback
	                              , System.Action<System.Action> _noCallback , params object[] values )
	{
		OpenCommonExDialog( _dialogType , _yesCallback , _noCallback , values );
	}

	public void OpenCommonExDialog( CommonDialogType _dialogType 
	                                , System.Action<System.Action> _yesCallback
	                                , System.Action<System.Action> _noCallback , params object[] values )
	{
		string _title , _body , _no , _yes;
		// All four strings start empty. Each case then sets the body and both button labels from
		// language keys, and some cases set the title to empty on purpose.
		_title = _body = _yes = _no =string.Empty;

		// A dialog type without a case reaches the default branch, which returns without opening a
		// dialog and without calling either callback.
		switch( _dialogType )
		{
			case CommonDialogType.ApplicationQuit:
				_title = string.Empty;
				_body = ed.GetLanguageData("system_569");
				_yes = ed.GetLanguageData("ui_other_0053");
				_no = ed.GetLanguageData("ui_other_0052");
				break;
			case CommonDialogType.BattleContinue:
				_title = ed.GetLanguageData("system_410");
				// values is an object array, so string.Format uses it as the argument list: {0}
				// takes values[0], and so on. Example: values = {3} replaces {0} with 3. The text
				// must not use more placeholders than values supplies, or string.Format throws
				// FormatException.
				_body = string.Format( ed.GetLanguageData("system_580") , values );
				_yes = ed.GetLanguageData("ui_other_0053");
				_no = ed.GetLanguageData("ui_other_0052");
				break;
			case CommonDialogType.BattleContinueConfirm:
				_title = ed.GetLanguageData("system_407");
				_body = string.Format( ed.GetLanguageData("system_408") , values );
				_yes = ed.GetLanguageData("ui_other_0053");
				_no = ed.GetLanguageData("ui_other_0052");
				break;
			case CommonDialogType.ShopStaminaRecoveryConfirm:
				_title = ed.GetLanguageData("common_name_41");
				_body = String.Format(ed.GetLanguageData("system_255") , values );
				_yes = ed.GetLanguageData("ui_other_0053");
				_no = ed.GetLanguageData("ui_other_0052");
				break;
			case CommonDialogType.StaminaRecoveryConfirm:
				_title = ed.GetLanguageData("common_name_497");
				_body = ed.GetLanguageData("system_501");
				_yes = ed.GetLanguageData("ui_other_0053");
				_no = ed.GetLanguageData("ui_other_0052");
				break;
			case CommonDialogType.PvPRecoveryConfirm:
				_title = ed.GetLanguageData("common_name_272");
				_body = ed.GetLanguageData("system_504");
				_yes = ed.GetLanguageData("ui_other_0053");
				_no = ed.GetLanguageData("ui_other_0052");
				break;
			case CommonDialogType.JewelPurchase:
				_title = ed.GetLanguageData("system_489");
				_body = ed.GetLanguageData("system_256");
				_yes = ed.GetLanguageData("ui_other_0053");
				_no = ed.GetLanguageData("ui_other_0052");
				break;
			case CommonDialogType.TitleConfirmationMove:
				_title = string.Empty;
				_body = ed.GetLanguageData("system_568");
				_yes = ed.GetLanguageData("ui_other_0053");
				_no = ed.GetLanguageData("ui_other_0052");
				break;
			case CommonDialogType.BattleGiveUp:
				_title = ed.GetLanguageData("system_404");
				// The body joins two language entries with a line break, and the buttons use
				// labels that differ from the usual yes and no keys.
				_body = ed.GetLanguageData("system_405") + "\n" + ed.GetLanguageData("system_406");
				_yes = ed.GetLanguageData("common_name_133");
				_no = ed.GetLanguageData("system_248");
				break;
			case CommonDialogType.FullMyFriendListPurchase:
				_title = ed.GetLanguageData("system_72");
				_body = ed.GetLanguageData("system_133");
				_yes = ed.GetLanguageData("system_433");
				_no = ed.GetLanguageData("ui_title_0018");
				break;
			case CommonDialogType.FullMyCharaListPurchase:
                _title = ed.GetLanguageData("common_name_248");
				_body = ed.GetLanguageData("system_502");
				_yes = ed.GetLanguageData("system_433");
				_no = ed.GetLanguageData("ui_title_0018");
				break;
			case CommonDialogType.RequestAllRemoveConfirm:
				_title = ed.GetLanguageData("system_214");
				_body = ed.GetLanguageData("system_215");
				_yes = ed.GetLanguageData("ui_other_0053");
				_no = ed.GetLanguageData("ui_other_0052");
				break;
			case CommonDialogType.AcceptAllRemoveConfirm:
				_title = ed.GetLanguageData("system_218");
				_body = ed.GetLanguageData("system_219");
				_yes = ed.GetLanguageData("ui_other_0053");
				_no = ed.GetLanguageData("ui_other_0052");
				break;
			case CommonDialogType.MailCancel:
				_title = ed.GetLanguageData("common_name_259");
				_body = ed.GetLanguageData("system_148");
				_yes = ed.GetLanguageData("ui_other_0053");
				_no = ed.GetLanguageData("ui_other_0052");
				break;
			case CommonDialogType.ShopCharaListConfirm:
				_title = ed.GetLanguageData("system_503");
				_body = String.Format(ed.GetLanguageData("system_259") , values );
				_yes = ed.GetLanguageData("ui_other_0053");
				_no = ed.GetLanguageData("ui_other_0052");
				break;
			case CommonDialogType.ShopFriendListConfirm:
				_title = ed.GetLanguageData("system_505");
				_body = String.Format(ed.GetLanguageData("system_259") , values );
				_yes = ed.GetLanguageData("ui_other_0053");
				_no = ed.GetLanguageData("ui_other_0052");
				break;
			case CommonDialogType.MissionRejoin:
				_title = string.Empty;
				_body = ed.GetLanguageData("ui_title_0076");
				_yes = ed.GetLanguageData("ui_other_0053");
				_no = ed.GetLanguageData("ui_other_0052");
				break;
			case CommonDialogType.MissionRejoinConfirm:
				_title = string.Empty;
				_body = ed.GetLanguageData("system_97");
				_yes = ed.GetLanguageData("ui_other_0053");
				_no = ed.GetLanguageData("ui_other_0052");
				break;
            case CommonDialogType.PvPRejoin:
                _title = string.Empty;
                _body = ed.GetLanguageData("system_698");
                _yes = ed.GetLanguageData("ui_other_0053");
                _no = ed.GetLanguageData("ui_other_0052");
                break;
            case CommonDialogType.PvPRejoinConfirm:
                _title = string.Empty;
                _body = ed.GetLanguageData("system_699");
                _yes = ed.GetLanguageData("ui_other_0053");
                _no = ed.GetLanguageData("ui_other_0052");
                break;
            case CommonDialogType.MailDeleteConfirm:
				_title = ed.GetLanguageData("system_208");
				_body = ed.GetLanguageData("system_209");
				_yes = ed.GetLanguageData("ui_other_0053");
				_no = ed.GetLanguageData("ui_other_0052");
				break;
			case CommonDialogType.AllMailDeleteConfirm:
				_title = ed.GetLanguageData("system_206");
				_body = ed.GetLanguageData("system_207");
				_yes = ed.GetLanguageData("ui_other_0053");
				_no = ed.GetLanguageData("ui_other_0052");
				break;
			case CommonDialogType.MultiMissionTeamConfirmation:
                _title = ed.GetLanguageData("common_name_248");
                _body = ed.GetLanguageData("system_585");
				_yes = ed.GetLanguageData("ui_other_0053");
				_no = ed.GetLanguageData("ui_other_0052");
				break;
			case CommonDialogType.LvMaxCharaMixConfirmation:
                _title = ed.GetLanguageData("common_name_248");
                _body = ed.GetLanguageData("system_577") + '\n' + ed.GetLanguageData("ui_title_0080");
				_yes = ed.GetLanguageData("ui_other_0053");
				_no = ed.GetLanguageData("ui_other_0052");
				break;
			case CommonDialogType.PlusMaxCharaMixConfirmation:
                _title = ed.GetLanguageData("common_name_248");
                // The body lists the maxed stats between blank lines. Each combination case below
                // includes only the entries for its own stats, with the same leading text and the
                // same closing entry.
                _body = ed.GetLanguageData("system_579") + "\n\n" + 
						ed.GetLanguageData("common_name_92") + "\n" + 
						ed.GetLanguageData("common_name_93") + "\n" + 
						ed.GetLanguageData("common_name_635") + "\n\n" + 
						ed.GetLanguageData("ui_title_0080");
				_yes = ed.GetLanguageData("ui_other_0053");
				_no = ed.GetLanguageData("ui_other_0052");
				break;
			case CommonDialogType.HpPowerMaxCharaMixConfirmation:
                _title = ed.GetLanguageData("common_name_248");
                _body = ed.GetLanguageData("system_579") + "\n\n" + 
						ed.GetLanguageData("common_name_92") + "\n" + 
						ed.GetLanguageData("common_name_93") + "\n\n" + 
						ed.GetLanguageData("ui_title_0080");
				_yes = ed.GetLanguageData("ui_other_0053");
				_no = ed.GetLanguageData("ui_other_0052");
				break;
			case CommonDialogType.HpSpeedMaxCharaMixConfirmation:
                _title = ed.GetLanguageData("common_name_248");
                _body = ed.GetLanguageData("system_579") + "\n\n" + 
						ed.GetLanguageData("common_name_92") + "\n" + 
						ed.GetLanguageData("common_name_635") + "\n\n" + 
						ed.GetLanguageData("ui_title_0080");
				_yes = ed.GetLanguageData("ui_other_0053");
				_no = ed.GetLanguageData("ui_other_0052");
				break;
			case CommonDialogType.PowerSpeedMaxCharaMixConfirmation:
                _title = ed.GetLanguageData("common_name_248");
                 _body = ed.GetLanguageData("system_579") + "\n\n" + 
						ed.GetLanguageData("common_name_93") + "\n" + 
						ed.GetLanguageData("common_name_635") + "\n\n" + 
						ed.GetLanguageData("ui_title_0080");
				_yes = ed.GetLanguageData("ui_other_0053");
				_no = ed.GetLanguageData("ui_other_0052");
				break;
			case CommonDialogType.HpMaxCharaMixConfirmation:
                _title = ed.GetLanguageData("common_name_248");
                _body = ed.GetLanguageData("system_579") + "\n\n" + ed.GetLanguageData("common_name_92") + "\n\n" + ed.GetLanguageData("ui_title_0080");
				_yes = ed.GetLanguageData("ui_other_0053");
				_no = ed.GetLanguageData("ui_other_0052");
				break;
			case CommonDialogType.PowerMaxCharaMixConfirmation:
                _title = ed.GetLanguageData("common_name_248");
                _body = ed.GetLanguageData("system_579") + "\n\n" + ed.GetLanguageData("common_name_93") + "\n\n" + ed.GetLanguageData("ui_title_0080");
				_yes = ed.GetLanguageData("ui_other_0053");
				_no = ed.GetLanguageData("ui_other_0052");
				break;
			case CommonDialogType.SpeedMaxCharaMixConfirmation:
                _title = ed.GetLanguageData("common_name_248");
                _body = ed.GetLanguageData("system_579") + "\n\n" + ed.GetLanguageData("common_name_635") + "\n\n" + ed.GetLanguageData("ui_title_0080");
				_yes = ed.GetLanguageData("ui_other_0053");
				_no = ed.GetLanguageData("ui_other_0052");
				break;
			case CommonDialogType.LuckMaxCharaMixConfirmation:
                _title = ed.GetLanguageData("common_name_248");
                // Luck uses a different leading text from the other stat cases and lists no stat
                // entries.
                _body = ed.GetLanguageData("system_578") + "\n\n" + ed.GetLanguageData("ui_title_0080");
				_yes = ed.GetLanguageData("ui_other_0053");
				_no = ed.GetLanguageData("ui_other_0052");
				break;
			case CommonDialogType.SettingChangeLanguage:
				_title = string.Empty;
				_body = ed.GetLanguageData("system_603");
				_yes = ed.GetLanguageData("ui_other_0053");
				_no = ed.GetLanguageData("ui_other_0052");
				break;
			case CommonDialogType.LeaveMultiPlayRoomConfirmation:
				_title = string.Empty;
				_body = ed.GetLanguageData("system_586");
				_yes = ed.GetLanguageData("ui_other_0053");
				_no = ed.GetLanguageData("ui_other_0052");
				break;
			case CommonDialogType.ApplicationReviewConfirm:
				_title = string.Empty;
				_body = ed.GetLanguageData("system_617");
				_yes = ed.GetLanguageData("system_618");
				_no = ed.GetLanguageData("ui_other_0052");
				break;
			case CommonDialogType.DeadlineCloseTicketPop:
				_title = string.Empty;
				// Formatted with the caller's values in the same way as the battle-continue texts,
				// so values must supply the placeholders that text uses.
				_body = string.Format( ed.GetLanguageData("system_659") , values );
				_yes = ed.GetLanguageData("system_660");
				_no = ed.GetLanguageData("common_name_257");
				break;
            case CommonDialogType.DebugPuctureBookAddAll:
                _title = string.Empty;
                _body = ed.GetLanguageData("図鑑を一括更新されますか？");
                _yes = ed.GetLanguageData("ui_other_0053");
                _no = ed.GetLanguageData("ui_other_0052");
                break;
            case CommonDialogType.AbilityMaxCharaMixConfirmation:
                _title = ed.GetLanguageData("common_name_248");
                _body = ed.GetLanguageData("system_726");
                _yes = ed.GetLanguageData("ui_other_0053");
                _no = ed.GetLanguageData("ui_other_0052");
                break;
            case CommonDialogType.TowerChangeCharacterConfirm:
                _title = string.Empty;
				_body = string.Format(ed.GetLanguageData("system_733") , values);
                _yes = ed.GetLanguageData("ui_other_0053");
                _no = ed.GetLanguageData("ui_other_0052");
                break;

            case CommonDialogType.TowerAutoBrigadeConfirm:
                _title = string.Empty;
                _body = ed.GetLanguageData("system_736");
                _yes = ed.GetLanguageData("ui_other_0053");
                _no = ed.GetLanguageData("ui_other_0052");
                break;
            case CommonDialogType.TowerRejoin:
                _title = string.Empty;
                _body = ed.GetLanguageData("system_744");
                _yes = ed.GetLanguageData("ui_other_0053");
                _no = ed.GetLanguageData("ui_other_0052");
                break;
            case CommonDialogType.TowerRejoinConfirm:
                _title = string.Empty;
                _body = ed.GetLanguageData("system_745");
                _yes = ed.GetLanguageData("ui_other_0053");
                _no = ed.GetLanguageData("ui_other_0052");
                break;
            case CommonDialogType.NetworkConnectError:
                _title = string.Empty;
                _body = ed.GetLanguageData("system_787");
                _yes = ed.GetLanguageData("ui_other_0053");
                _no = ed.GetLanguageData("ui_other_0052");
                break;

            case CommonDialogType.DeadlineCloseGemLimited:
                _title = string.Empty;
                _body = string.Format(ed.GetLanguageData("system_822"), values);
                _yes = ed.GetLanguageData("ui_other_0053");
                _no = ed.GetLanguageData("ui_other_0052");
                break;
            case CommonDialogType.LeagueExpandSearch:
                _title = string.Empty;
                _body = ed.GetLanguageData("system_894");
                _yes = ed.GetLanguageData("ui_other_0053");
                _no = ed.GetLanguageData("ui_other_0052");
                break;
            case CommonDialogType.LeagueWillEnterHostRoom:
                _title = string.Empty;
                _body = ed.GetLanguageData("system_917");
                _yes = ed.GetLanguageData("ui_other_0053");
                _no = ed.GetLanguageData("ui_other_0052");
                break;

            case CommonDialogType.LeagueWillDeleteHostRoom:
                _title = string.Empty;
                _body = ed.GetLanguageData("system_918");
                _yes = ed.GetLanguageData("system_919");
                _no = ed.GetLanguageData("ui_other_0052");
                break;

            case CommonDialogType.LeagueFriendBattleNotExistRoom:
                _title = string.Empty;
                _body = ed.GetLanguageData("system_902");
                _yes = ed.GetLanguageData("system_936");
                _no = ed.GetLanguageData("common_name_449");
                break;

            case CommonDialogType.BeginnerAchievementComplete:
                _title = string.Empty;
                _body = ed.GetLanguageData("system_943");
                _yes = ed.GetLanguageData("ui_other_0053");
                _no = ed.GetLanguageData("common_name_449");
                break;

            default: return;
		}

		// When the dialog root is already active, the text goes to the custom dialog window
		// through OpenCustum; otherwise the ordinary dialog window opens with the same six
		// arguments.
		if(pageManager.rootPageDialogWindow.gameObject.activeSelf)
		{
			pageManager.pageCustumDialogWindow.OpenCustum( _title, _body, _yes, _no, _yesCallback, _noCallback );
		}
		else
		{
			pageManager.pageDialogWindow.Open( _title, _body, _yes, _no, _yesCallback, _noCallback );
		}
	}

	/// <summary> ダイアログのオープン指示（閉じる） </summary>
	public void CloseDialog()
	{
		// Closing means a transition to Transit_NONE, and it is skipped when no CommonManager
		// singleton exists.
		if( SingleObject<CommonManager>.isInstance )
		{
			pageManager.TransitPage(TransitMode.Transit_NONE);
		}
	}
		
	public void OpenConfirmDialogDebug( string _body , System.Action _callback = null )
	{
		// Uses an empty title and the button key that most confirm dialogs use. The wrapper first
		// calls the close action the dialog supplies and then the optional callback, so the caller
		// does not close the dialog itself.
		pageManager.pageConfirmDialogWindow.Open( "", _body, ed.GetLanguageData("common_name_372"), (closeDialog) =>
		{
			closeDialog();
			_callback?.Invoke();
		}, false, CommonButtonSetting.ButtonType.orange );
	}

	public void OpenMaintenanceDialog( Net.DialogData _dialogData , System.Action<System.Action> _callback )
	{
		// Title and body come directly from the Net.DialogData rather than from language keys. The
		// caller's callback receives the close action unchanged.
		pageManager.pageConfirmDialogWindow.Open( _dialogData.header , _dialogData.body, ed.GetLanguageData("common_name_372"), _callback, false, CommonButtonSetting.ButtonType.orange );
	}
		
	public void OpenConfirmDialog(ConfirmDialogType _dialogType , System.Action<System.Action> _callback , params object[] values)
	{
		// parts is every value converted to text and joined with no separator; for example, values
		// {"abc", 5} gives "abc5". It fills {0} in the few texts that take one argument, and the
		// other cases ignore it. Passing a null values array throws here.
		string parts = string.Empty;
		for (int i = 0; i < values.Length; i++) 
		{
			parts += values[i];
		}
		// Every case opens the one-button confirm window with _callback. Most use the
		// common_name_372 button label and the orange style. A type without a case falls to a
		// generic text in the default branch.
		switch(_dialogType)
		{
			case ConfirmDialogType.BadRequest :
				pageManager.pageConfirmDialogWindow.Open( string.Empty, ed.GetLanguageData("system_609"), ed.GetLanguageData("common_name_372"), _callback, false, CommonButtonSetting.ButtonType.orange );
				break;
			case ConfirmDialogType.Unauthorized :
				pageManager.pageConfirmDialogWindow.Open( string.Empty, ed.GetLanguageData("system_610"), ed.GetLanguageData("common_name_372"), _callback, false, CommonButtonSetting.ButtonType.orange );
				break;
			case ConfirmDialogType.GameDataUpdate :
				pageManager.pageConfirmDialogWindow.Open( ed.GetLanguageData("system_506") , ed.GetLanguageData("system_507"), ed.GetLanguageData("common_name_372"), _callback, false, CommonButtonSetting.ButtonType.orange );
				break;
			case ConfirmDialogType.TransferDenyInTutorial :
				pageManager.pageConfirmDialogWindow.Open( string.Empty, ed.GetLanguageData("system_632"), ed.GetLanguageData("common_name_372"), _callback, false, CommonButtonSetting.ButtonType.orange );
				break;
			case ConfirmDialogType.Forbidden :
				pageManager.pageConfirmDialogWindow.Open( string.Empty, ed.GetLanguageData("system_611"), ed.GetLanguageData("common_name_372"), _callback, false, CommonButtonSetting.ButtonType.orange );
				break;
			case ConfirmDialogType.SuspendedAccount :
				pageManager.pageConfirmDialogWindow.Open( string.Empty, ed.GetLanguageData("system_612"), ed.GetLanguageData("common_name_372"), _callback, false, CommonButtonSetting.ButtonType.orange );
				break;
			case ConfirmDialogType.StaminaRecoveryFull :
				pageManager.pageConfirmDialogWindow.Open( ed.GetLanguageData("common_name_41") , ed.GetLanguageData("system_254"), ed.GetLanguageData("common_name_372"), _callback, false, CommonButtonSetting.ButtonType.orange );
				break;
			case ConfirmDialogType.PvPRecoveryFull :
				pageManager.pageConfirmDialogWindow.Open( string.Empty , ed.GetLanguageData("system_508"), ed.GetLanguageData("common_name_372"), _callback, false, CommonButtonSetting.ButtonType.orange );
				break;
			case ConfirmDialogType.StaminaRecoveryComplete :
				pageManager.pageConfirmDialogWindow.Open( ed.GetLanguageData("common_name_41") , ed.GetLanguageData("system_509"), ed.GetLanguageData("common_name_372"), _callback, false, CommonButtonSetting.ButtonType.orange );
				break;
			case ConfirmDialogType.PvPStaminaRecoveryComplete :
				pageManager.pageConfirmDialogWindow.Open( string.Empty, ed.GetLanguageData("system_266"), ed.GetLanguageData("common_name_372"), _callback, false, CommonButtonSetting.ButtonType.orange );
				break;
			case ConfirmDialogType.VersionUp :
				pageManager.pageConfirmDialogWindow.Open( ed.GetLanguageData("common_name_370") , ed.GetLanguageData("system_510"), ed.GetLanguageData("common_name_372"), _callback, false, CommonButtonSetting.ButtonType.orange );
				break;
			case ConfirmDialogType.Maintenance :
				pageManager.pageConfirmDialogWindow.Open( ed.GetLanguageData("common_name_366") , ed.GetLanguageData("system_493"), ed.GetLanguageData("common_name_372"), _callback, false, CommonButtonSetting.ButtonType.orange );
				break;
			case ConfirmDialogType.NameInputError :
				pageManager.pageConfirmDialogWindow.Open( ed.GetLanguageData("ui_other_0055") , ed.GetLanguageData("ui_other_0056"), ed.GetLanguageData("common_name_372"), _callback, false, CommonButtonSetting.ButtonType.orange );
				break;
			case ConfirmDialogType.NotCreateNewUser :
				pageManager.pageConfirmDialogWindow.Open( ed.GetLanguageData("system_495") , ed.GetLanguageData("system_496"), ed.GetLanguageData("common_name_372"), _callback, false, CommonButtonSetting.ButtonType.orange );
				break;
			case ConfirmDialogType.NoOpenPvP :
				pageManager.pageConfirmDialogWindow.Open( string.Empty , ed.GetLanguageData("system_550"), ed.GetLanguageData("common_name_372"), _callback, false, CommonButtonSetting.ButtonType.orange );
				break;
			case ConfirmDialogType.ClosePvP :
				pageManager.pageConfirmDialogWindow.Open( string.Empty , ed.GetLanguageData("system_500"), ed.GetLanguageData("common_name_372"), _callback, false, CommonButtonSetting.ButtonType.orange );
				break;
			case ConfirmDialogType.NoLogListPvP :
				pageManager.pageConfirmDialogWindow.Open( string.Empty , ed.GetLanguageData("system_511"), ed.GetLanguageData("common_name_372"), _callback, false, CommonButtonSetting.ButtonType.orange );
				break;
			case ConfirmDialogType.FriendAlreadyRequest :
				pageManager.pageConfirmDialogWindow.Open( ed.GetLanguageData("system_77") , ed.GetLanguageData("system_54"), ed.GetLanguageData("common_name_372"), _callback, false, CommonButtonSetting.ButtonType.orange );
				break;
			case ConfirmDialogType.FriendAlready :
				pageManager.pageConfirmDialogWindow.Open( ed.GetLanguageData("system_77") , ed.GetLanguageData("system_83"), ed.GetLanguageData("common_name_372"), _callback, false, CommonButtonSetting.ButtonType.orange );
				break;
			case ConfirmDialogType.Friend_Irreversible :
				pageManager.pageConfirmDialogWindow.Open( ed.GetLanguageData("system_112") , ed.GetLanguageData("system_83"), ed.GetLanguageData("common_name_372"), _callback, false, CommonButtonSetting.ButtonType.orange );
				break;
			case ConfirmDialogType.FullMyFriendList :
				pageManager.pageConfirmDialogWindow.Open( ed.GetLanguageData("system_77") , ed.GetLanguageData("system_512"), ed.GetLanguageData("common_name_372"), _callback, false, CommonButtonSetting.ButtonType.orange );
				break;
			case ConfirmDialogType.FullMyFriendRequestList :
				pageManager.pageConfirmDialogWindow.Open( ed.GetLanguageData("system_77") , ed.GetLanguageData("system_513"), ed.GetLanguageData("common_name_372"), _callback, false, CommonButtonSetting.ButtonType.orange );
				break;
			case ConfirmDialogType.FullPartnerFriendList :
				pageManager.pageConfirmDialogWindow.Open( ed.GetLanguageData("system_77") , ed.GetLanguageData("system_200"), ed.GetLanguageData("common_name_372"), _callback, false, CommonButtonSetting.ButtonType.orange );
				break;
			case ConfirmDialogType.FullPartnerFriendRequestList :
				pageManager.pageConfirmDialogWindow.Open( ed.GetLanguageData("system_77") , ed.GetLanguageData("system_199"), ed.GetLanguageData("common_name_372"), _callback, false, CommonButtonSetting.ButtonType.orange );
				break;
			case ConfirmDialogType.FriendRequestApply :
				pageManager.pageConfirmDialogWindow.Open( ed.GetLanguageData("system_135") , string.Format(ed.GetLanguageData("system_4") , parts) , ed.GetLanguageData("common_name_372"), _callback, false, CommonButtonSetting.ButtonType.orange );
				break;
			case ConfirmDialogType.FriendNoRequestList :
				pageManager.pageConfirmDialogWindow.Open( string.Empty , ed.GetLanguageData("system_516"), ed.GetLanguageData("common_name_372"), _callback, false, CommonButtonSetting.ButtonType.orange );
				break;
			case ConfirmDialogType.FriendNoAcceptList :
				pageManager.pageConfirmDialogWindow.Open( string.Empty , ed.GetLanguageData("system_517"), ed.GetLanguageData("common_name_372"), _callback, false, CommonButtonSetting.ButtonType.orange );
				break;
			case ConfirmDialogType.FriendInvaitMailApply :
				pageManager.pageConfirmDialogWindow.Open( ed.GetLanguageData("system_153") , string.Format( ed.GetLanguageData("system_515") , parts ), ed.GetLanguageData("common_name_372"), _callback, false, CommonButtonSetting.ButtonType.orange );
				break;
			case ConfirmDialogType.FriendInvaitMailNGWord :
				pageManager.pageConfirmDialogWindow.Open( ed.GetLanguageData("system_187") , ed.GetLanguageData("system_173"), ed.GetLanguageData("common_name_372"), _callback, false, CommonButtonSetting.ButtonType.orange );
				break;
			case ConfirmDialogType.FriendInvaitMailOverText :
				pageManager.pageConfirmDialogWindow.Open( ed.GetLanguageData("system_187") , string.Format( ed.GetLanguageData("system_194") , parts ) , ed.GetLanguageData("common_name_372"), _callback, false, CommonButtonSetting.ButtonType.orange );
				break;
			case ConfirmDialogType.FriendInvaitMailNoText :
				pageManager.pageConfirmDialogWindow.Open( ed.GetLanguageData("system_187") , ed.GetLanguageData("system_553") , ed.GetLanguageData("common_name_372"), _callback, false, CommonButtonSetting.ButtonType.orange );
				break;
			case ConfirmDialogType.MultiConnectError :
				pageManager.pageConfirmDialogWindow.Open( string.Empty , ed.GetLanguageData("system_64") , ed.GetLanguageData("common_name_372"), _callback, false, CommonButtonSetting.ButtonType.orange );
				break;
			case ConfirmDialogType.MultiRoomCreateError :
				pageManager.pageConfirmDialogWindow.Open( string.Empty , ed.GetLanguageData("system_519") , ed.GetLanguageData("common_name_372"), _callback, false, CommonButtonSetting.ButtonType.orange );
				break;
			case ConfirmDialogType.NoSearchMultiRoomList :
				pageManager.pageConfirmDialogWindow.Open( string.Empty , ed.GetLanguageData("system_400") , ed.GetLanguageData("common_name_372"), _callback, false, CommonButtonSetting.ButtonType.orange );
				break;
			case ConfirmDialogType.FriendNoList :
				pageManager.pageConfirmDialogWindow.Open( ed.GetLanguageData("system_124") , ed.GetLanguageData("system_116"), ed.GetLanguageData("common_name_372"), _callback, false, CommonButtonSetting.ButtonType.orange );
				break;
			case ConfirmDialogType.RequestNoList :
				pageManager.pageConfirmDialogWindow.Open( ed.GetLanguageData("comnon_name_490") , ed.GetLanguageData("system_116"), ed.GetLanguageData("common_name_372"), _callback, false, CommonButtonSetting.ButtonType.orange );
				break;
			case ConfirmDialogType.AcceptNoList :
				pageManager.pageConfirmDialogWindow.Open( ed.GetLanguageData("system_216") , ed.GetLanguageData("system_217"), ed.GetLanguageData("common_name_372"), _callback, false, CommonButtonSetting.ButtonType.orange );
				break;
			case ConfirmDialogType.FriendMailNoList :
				pageManager.pageConfirmDialogWindow.Open( string.Empty , ed.GetLanguageData("comnon_name_492"), ed.GetLanguageData("common_name_372"), _callback, false, CommonButtonSetting.ButtonType.orange );
				break;
			case ConfirmDialogType.GashaNoOpen :
				pageManager.pageConfirmDialogWindow.Open( string.Empty , ed.GetLanguageData("system_496"), ed.GetLanguageData("common_name_372"), _callback, false, CommonButtonSetting.ButtonType.orange );
				break;
			case ConfirmDialogType.GashaClose :
				pageManager.pageConfirmDialogWindow.Open( string.Empty , ed.GetLanguageData("system_497"), ed.GetLanguageData("common_name_372"), _callback, false, CommonButtonSetting.ButtonType.orange );
				break;
			case ConfirmDialogType.StaminaLow :
				pageManager.pageConfirmDialogWindow.Open( string.Empty , ed.GetLanguageData("system_552"), ed.GetLanguageData("common_name_372"), _callback, false, CommonButtonSetting.ButtonType.orange );
				break;
			case ConfirmDialogType.StageNoList :
				pageManager.pageConfirmDialogWindow.Open( string.Empty , ed.GetLanguageData("system_498"), ed.GetLanguageData("common_name_372"), _callback, false, CommonButtonSetting.ButtonType.orange );
				break;
			case ConfirmDialogType.PresentNoList :
				pageManager.pageConfirmDialogWindow.Open( string.Empty , ed.GetLanguageData("system_484"), ed.GetLanguageData("common_name_372"), _callback, false, CommonButtonSetting.ButtonType.orange );
				break;
			case ConfirmDialogType.MissionNoOpen :
				// The mission, location-leader, kickout and no-member messages use common_name_257
				// as the button label instead of the usual one.
				pageManager.pageConfirmDialogWindow.Open( string.Empty , ed.GetLanguageData("system_521"), ed.GetLanguageData("common_name_257"), _callback, false, CommonButtonSetting.ButtonType.orange );
				break;
			case ConfirmDialogType.MissionClose :
				pageManager.pageConfirmDialogWindow.Open( string.Empty , ed.GetLanguageData("system_522"), ed.GetLanguageData("common_name_257"), _callback, false, CommonButtonSetting.ButtonType.orange );
				break;
			case ConfirmDialogType.LocationMultiNoLeader :
				pageManager.pageConfirmDialogWindow.Open( string.Empty , ed.GetLanguageData("system_536"), ed.GetLanguageData("common_name_257"), _callback, false, CommonButtonSetting.ButtonType.orange );
				break;
			case ConfirmDialogType.LocationMultiKickout :
				pageManager.pageConfirmDialogWindow.Open( string.Empty , ed.GetLanguageData("ui_location_0003"), ed.GetLanguageData("common_name_257"), _callback, false, CommonButtonSetting.ButtonType.orange );
				break;
			case ConfirmDialogType.MultiNoMember :
				pageManager.pageConfirmDialogWindow.Open( string.Empty , ed.GetLanguageData("system_523"), ed.GetLanguageData("common_name_257"), _callback, false, CommonButtonSetting.ButtonType.orange );
				break;
			case ConfirmDialogType.MultiDisconnectError :
				pageManager.pageConfirmDialogWindow.Open( string.Empty , ed.GetLanguageData("system_534"), ed.GetLanguageData("common_name_372"), _callback, false, CommonButtonSetting.ButtonType.orange );
				break;
			case ConfirmDialogType.MultiWrongRoomId :
				pageManager.pageConfirmDialogWindow.Open( string.Empty , ed.GetLanguageData("system_554"), ed.GetLanguageData("common_name_372"), _callback, false, CommonButtonSetting.ButtonType.orange );
				break;
			case ConfirmDialogType.MultiNothingRoomId:
				pageManager.pageConfirmDialogWindow.Open( string.Empty , ed.GetLanguageData("system_599"), ed.GetLanguageData("common_name_372"), _callback, false, CommonButtonSetting.ButtonType.orange );
				break;
			case ConfirmDialogType.MultiShortRoomId:
				pageManager.pageConfirmDialogWindow.Open( string.Empty , ed.GetLanguageData("system_597"), ed.GetLanguageData("common_name_372"), _callback, false, CommonButtonSetting.ButtonType.orange );
				break;
			case ConfirmDialogType.MultiWrongPassword:
				pageManager.pageConfirmDialogWindow.Open( string.Empty , ed.GetLanguageData("system_555"), ed.GetLanguageData("common_name_372"), _callback, false, CommonButtonSetting.ButtonType.orange );
				break;
			case ConfirmDialogType.MultiNothingPassword:
				pageManager.pageConfirmDialogWindow.Open( string.Empty , ed.GetLanguageData("system_600"), ed.GetLanguageData("common_name_372"), _callback, false, CommonButtonSetting.ButtonType.orange );
				break;
			case ConfirmDialogType.MultiShortPassword:
				pageManager.pageConfirmDialogWindow.Open( string.Empty , ed.GetLanguageData("system_598"), ed.GetLanguageData("common_name_372"), _callback, false, CommonButtonSetting.ButtonType.orange );
				break;
			case ConfirmDialogType.MultiNotMatchPassword :
				pageManager.pageConfirmDialogWindow.Open( string.Empty , ed.GetLanguageData("system_119"), ed.GetLanguageData("common_name_372"), _callback, false, CommonButtonSetting.ButtonType.orange );
				break;
			case ConfirmDialogType.MultiWrongComment :
				pageManager.pageConfirmDialogWindow.Open( string.Empty , ed.GetLanguageData("system_556"), ed.GetLanguageData("common_name_372"), _callback, false, CommonButtonSetting.ButtonType.orange );
				break;
			case ConfirmDialogType.MultiLongComment :
				pageManager.pageConfirmDialogWindow.Open( string.Empty , ed.GetLanguageData(String.Format("system_601" , 20)) , ed.GetLanguageData("common_name_372"), _callback, false, CommonButtonSetting.ButtonType.orange );
				break;
			case ConfirmDialogType.MultiRoomNotExist :
				pageManager.pageConfirmDialogWindow.Open( string.Empty , ed.GetLanguageData("system_87"), ed.GetLanguageData("common_name_372"), _callback, false, CommonButtonSetting.ButtonType.orange );
				break;
			case ConfirmDialogType.MultiRoomFull :
				pageManager.pageConfirmDialogWindow.Open( string.Empty , ed.GetLanguageData("system_88"), ed.GetLanguageData("common_name_372"), _callback, false, CommonButtonSetting.ButtonType.orange );
				break;
			case ConfirmDialogType.MultiConnectOut :
				pageManager.pageConfirmDialogWindow.Open( string.Empty , ed.GetLanguageData("ui_location_0002"), ed.GetLanguageData("common_name_372"), _callback, false, CommonButtonSetting.ButtonType.orange );
				break;
			case ConfirmDialogType.MultiHostRoomBreakUp :
				pageManager.pageConfirmDialogWindow.Open( string.Empty , ed.GetLanguageData("ui_location_0001"), ed.GetLanguageData("common_name_372"), _callback, false, CommonButtonSetting.ButtonType.orange );
				break;
			case ConfirmDialogType.MultiGuestRoomBreakUp :
				pageManager.pageConfirmDialogWindow.Open( string.Empty , ed.GetLanguageData("ui_location_0000"), ed.GetLanguageData("common_name_372"), _callback, false, CommonButtonSetting.ButtonType.orange );
				break;
			case ConfirmDialogType.ShopCharaListApply :
				pageManager.pageConfirmDialogWindow.Open( string.Empty , string.Format(ed.GetLanguageData("system_260") , parts) , ed.GetLanguageData("common_name_372"), _callback, false, CommonButtonSetting.ButtonType.orange );
				break;
			case ConfirmDialogType.ShopCharaListLimit :
				pageManager.pageConfirmDialogWindow.Open( string.Empty , ed.GetLanguageData("system_258"), ed.GetLanguageData("common_name_372"), _callback, false, CommonButtonSetting.ButtonType.orange );
				break;
			case ConfirmDialogType.ShopFriendListApply :
				pageManager.pageConfirmDialogWindow.Open( string.Empty , string.Format(ed.GetLanguageData("system_263") , parts ), ed.GetLanguageData("common_name_372"), _callback, false, CommonButtonSetting.ButtonType.orange );
				break;
			case ConfirmDialogType.ShopFriendListLimit :
				pageManager.pageConfirmDialogWindow.Open( string.Empty , ed.GetLanguageData("system_261"), ed.GetLanguageData("common_name_372"), _callback, false, CommonButtonSetting.ButtonType.orange );
				break;
            case ConfirmDialogType.TeamCostOverLocationClose:
            case ConfirmDialogType.Team_Mission_Cost:
            case ConfirmDialogType.TeamCostOver:
                // Three team-cost types share one message. When values has an element, the first
                // one is appended on a new line inside NGUI colour markup. Example: values {12}
                // produces message + "\n(#<label> [ff0000]12[-])", where the [ff0000]...[-] pair
                // colours 12 red.
                string message = ed.GetLanguageData("system_462");
                if (values != null && values.Length > 0)
                {
                    message = string.Format("{0}\n(#{1} [ff0000]{2}[-])", message, ed.GetLanguageData("comnon_name_477"), values[0]);
                }
                pageManager.pageConfirmDialogWindow.Open(ed.GetLanguageData("system_524"), message, ed.GetLanguageData("common_name_372"), _callback, false, CommonButtonSetting.ButtonType.orange );
				break;
			case ConfirmDialogType.ShopPurchaseError :
				pageManager.pageConfirmDialogWindow.Open( ed.GetLanguageData("system_528") , ed.GetLanguageData("system_529"), ed.GetLanguageData("common_name_372"), _callback, false, CommonButtonSetting.ButtonType.orange );
				break;
			case ConfirmDialogType.ShopPurchaseCancel :
				pageManager.pageConfirmDialogWindow.Open( ed.GetLanguageData("system_530") , ed.GetLanguageData("system_531") , ed.GetLanguageData("common_name_372"), _callback, false, CommonButtonSetting.ButtonType.orange );
				break;
			case ConfirmDialogType.ShopPurchaseSuccess :
				pageManager.pageConfirmDialogWindow.Open( ed.GetLanguageData("system_532") , ed.GetLanguageData("system_533") , ed.GetLanguageData("common_name_372"), _callback, false, CommonButtonSetting.ButtonType.orange );
				break;
			case ConfirmDialogType.IdCopySuccess:
				pageManager.pageConfirmDialogWindow.Open(ed.GetLanguageData("system_202"), ed.GetLanguageData("system_203"), ed.GetLanguageData("common_name_372"), _callback, false, CommonButtonSetting.ButtonType.orange );
				break;
			case ConfirmDialogType.IdCopyError:
				pageManager.pageConfirmDialogWindow.Open( ed.GetLanguageData("system_541") , ed.GetLanguageData("system_542") , ed.GetLanguageData("common_name_372"), _callback, false, CommonButtonSetting.ButtonType.orange );
				break;
			case ConfirmDialogType.NextDay :
				pageManager.pageConfirmDialogWindow.Open( string.Empty , ed.GetLanguageData("system_225"), ed.GetLanguageData("common_name_372"), _callback, false, CommonButtonSetting.ButtonType.orange );
				break;
			case ConfirmDialogType.NothingSearchFriend :
				pageManager.pageConfirmDialogWindow.Open( string.Empty , ed.GetLanguageData("system_537"), ed.GetLanguageData("common_name_372"), _callback, false, CommonButtonSetting.ButtonType.orange );
				break;
			case ConfirmDialogType.SearchMySelf :
				pageManager.pageConfirmDialogWindow.Open( string.Empty , ed.GetLanguageData("system_539"), ed.GetLanguageData("common_name_372"), _callback, false, CommonButtonSetting.ButtonType.orange );
				break;
			case ConfirmDialogType.FriendAcceptOk :
				pageManager.pageConfirmDialogWindow.Open( ed.GetLanguageData("system_71") , ed.GetLanguageData("ui_friend_0017"), ed.GetLanguageData("common_name_372"), _callback, false, CommonButtonSetting.ButtonType.orange );
				break;
			case ConfirmDialogType.FriendAcceptCancel :
				pageManager.pageConfirmDialogWindow.Open( string.Empty , ed.GetLanguageData("ui_friend_0019"), ed.GetLanguageData("common_name_372"), _callback, false, CommonButtonSetting.ButtonType.orange );
				break;
			case ConfirmDialogType.FriendRequestCancel :
				pageManager.pageConfirmDialogWindow.Open( string.Empty , ed.GetLanguageData("ui_friend_0015"), ed.GetLanguageData("common_name_372"), _callback, false, CommonButtonSetting.ButtonType.orange );
				break;
			case ConfirmDialogType.FriendWasAlreadyRequested :
				pageManager.pageConfirmDialogWindow.Open( ed.GetLanguageData("system_77") , ed.GetLanguageData("system_54"), ed.GetLanguageData("common_name_372"), _callback, false, CommonButtonSetting.ButtonType.orange );
				break;
			case ConfirmDialogType.MailProtectMax :
				pageManager.pageConfirmDialogWindow.Open( ed.GetLanguageData("system_212") , ed.GetLanguageData("system_213"), ed.GetLanguageData("common_name_372"), _callback, false, CommonButtonSetting.ButtonType.orange );
				break;
			case ConfirmDialogType.MultiMemberLost :
				pageManager.pageConfirmDialogWindow.Open( string.Empty , ed.GetLanguageData("system_523"), ed.GetLanguageData("common_name_372"), _callback, false, CommonButtonSetting.ButtonType.orange );
				break;
			case ConfirmDialogType.ExceedPurchaseLimit :
				pageManager.pageConfirmDialogWindow.Open( ed.GetLanguageData("system_528") , ed.GetLanguageData("system_620"), ed.GetLanguageData("common_name_372"), _callback, false, CommonButtonSetting.ButtonType.orange );
				break;
			case ConfirmDialogType.ExceedStoneLimit :
				pageManager.pageConfirmDialogWindow.Open( ed.GetLanguageData("system_528") , ed.GetLanguageData("system_621"), ed.GetLanguageData("common_name_372"), _callback, false, CommonButtonSetting.ButtonType.orange );
				break;
			case ConfirmDialogType.ClosedJewelShopItem :
				pageManager.pageConfirmDialogWindow.Open( ed.GetLanguageData("system_528") , ed.GetLanguageData("system_621"), ed.GetLanguageData("common_name_372"), _callback, false, CommonButtonSetting.ButtonType.orange );
				break;
			case ConfirmDialogType.NekobaaBuySuccess :
				pageManager.pageConfirmDialogWindow.Open( ed.GetLanguageData("common_name_257") , ed.GetLanguageData("system_672") , ed.GetLanguageData("common_name_372"), _callback, false, CommonButtonSetting.ButtonType.orange );
				break;
			case ConfirmDialogType.NekobaaCloseItem :
				pageManager.pageConfirmDialogWindow.Open( ed.GetLanguageData("common_name_257") , ed.GetLanguageData("system_673") , ed.GetLanguageData("common_name_372"), _callback, false, CommonButtonSetting.ButtonType.orange );
				break;
			case ConfirmDialogType.NekobaaPointShortage :
				pageManager.pageConfirmDialogWindow.Open( ed.GetLanguageData("common_name_257") , ed.GetLanguageData("system_674") , ed.GetLanguageData("common_name_372"), _callback, false, CommonButtonSetting.ButtonType.orange );
				break;
			case ConfirmDialogType.NoGoogleAccount :
				pageManager.pageConfirmDialogWindow.Open( string.Empty , ed.GetLanguageData("system_616") , ed.GetLanguageData("common_name_372"), _callback, false, CommonButtonSetting.ButtonType.orange );
				break;
			case ConfirmDialogType.BattleResultRankUpStamina:
				pageManager.pageConfirmDialogWindow.Open( string.Empty , ed.GetLanguageData("ui_battleresult_0003"), ed.GetLanguageData("common_name_372"), _callback, false, CommonButtonSetting.ButtonType.orange );
				break;
			case ConfirmDialogType.BattleResultRankUpStaminaPvP:
				pageManager.pageConfirmDialogWindow.Open( string.Empty , ed.GetLanguageData("ui_battleresult_0003")+"\n\n"+ed.GetLanguageData("system_628") + "\n" , ed.GetLanguageData("common_name_372"), _callback, false, CommonButtonSetting.ButtonType.orange );
				break;
			case ConfirmDialogType.HardMissionOpenConfirm:
				pageManager.pageConfirmDialogWindow.Open( ed.GetLanguageData("system_650") , ed.GetLanguageData("system_651"), ed.GetLanguageData("common_name_372"), _callback, false, CommonButtonSetting.ButtonType.orange );
				break;
			case ConfirmDialogType.ShopCampaignUpdate :
				pageManager.pageConfirmDialogWindow.Open( string.Empty , ed.GetLanguageData("system_658"), ed.GetLanguageData("common_name_372"), _callback, false, CommonButtonSetting.ButtonType.orange );
				break;
			case ConfirmDialogType.GashaStartError:
				// Unlike the other cases, this one passes the whole values array to string.Format
				// instead of parts.
				pageManager.pageConfirmDialogWindow.Open( string.Empty , string.Format(ed.GetLanguageData("system_661"),values), ed.GetLanguageData("common_name_372"), _callback, false, CommonButtonSetting.ButtonType.orange );
				break;
			case ConfirmDialogType.TowerNonperiodic:
                pageManager.pageConfirmDialogWindow.Open(string.Empty, ed.GetLanguageData("system_742"), ed.GetLanguageData("common_name_372"), _callback, false, CommonButtonSetting.ButtonType.orange);
                break;
            case ConfirmDialogType.LeagueNonperiodic:
                pageManager.pageConfirmDialogWindow.Open(string.Empty, ed.GetLanguageData("common_name_732"), ed.GetLanguageData("common_name_372"), _callback, false, CommonButtonSetting.ButtonType.orange);
                break;
            case ConfirmDialogType.LeagueClosedSeason:
                pageManager.pageConfirmDialogWindow.Open(string.Empty, ed.GetLanguageData("common_name_733"), ed.GetLanguageData("common_name_372"), _callback, false, CommonButtonSetting.ButtonType.orange);
                break;
            case ConfirmDialogType.LeagueConnectOut:
                pageManager.pageConfirmDialogWindow.Open(string.Empty, ed.GetLanguageData("system_815"), ed.GetLanguageData("common_name_372"), _callback, false, CommonButtonSetting.ButtonType.orange);
                break;
            case ConfirmDialogType.LeagueConnectOutBack:
                pageManager.pageConfirmDialogWindow.Open(string.Empty, ed.GetLanguageData("system_815"), ed.GetLanguageData("common_name_372"), _callback, false, CommonButtonSetting.ButtonType.orange);
                break;
            case ConfirmDialogType.LeagueBenefitAchieved:
                // The league benefit texts come ready-made from ExternalData's currently selected
                // benefit fields, not from language keys.
                pageManager.pageConfirmDialogWindow.Open(string.Empty, ed.selectedLeagueBenefitBonusAchievedText, ed.GetLanguageData("common_name_372"), _callback, false, CommonButtonSetting.ButtonType.orange);
                break;
            case ConfirmDialogType.LeagueBenefitUnachieved:
                pageManager.pageConfirmDialogWindow.Open(string.Empty, ed.selectedLeagueBenefitBonusUnachievedText, ed.GetLanguageData("common_name_372"), _callback, false, CommonButtonSetting.ButtonType.orange);
                break;
            case ConfirmDialogType.LeagueBenefitActivated:
                pageManager.pageConfirmDialogWindow.Open(string.Empty, ed.selectedLeagueBenefitBonusActivatedText, ed.GetLanguageData("common_name_372"), _callback, false, CommonButtonSetting.ButtonType.orange);
                break;
            case ConfirmDialogType.LeagueFriendBattleNotExistTargetRoom:
                pageManager.pageConfirmDialogWindow.Open(string.Empty, ed.GetLanguageData("system_902"), ed.GetLanguageData("common_name_372"), _callback, false, CommonButtonSetting.ButtonType.orange);
                break;
            case ConfirmDialogType.LeagueFriendBattleDisconnectedFromOpponent:
                pageManager.pageConfirmDialogWindow.Open(string.Empty, ed.GetLanguageData("system_901"), ed.GetLanguageData("common_name_372"), _callback, false, CommonButtonSetting.ButtonType.orange);
                break;
            case ConfirmDialogType.LeagueFriendBattleOpponentLeftFromRoom:
                pageManager.pageConfirmDialogWindow.Open(string.Empty, ed.GetLanguageData("system_904"), ed.GetLanguageData("common_name_372"), _callback, false, CommonButtonSetting.ButtonType.orange);
                break;
            case ConfirmDialogType.LeagueFriendBattleSearchTargetRoom:
                // The only case with a different button label and the green button style.
                pageManager.pageConfirmDialogWindow.Open(string.Empty, ed.GetLanguageData("system_932"), ed.GetLanguageData("ui_title_0018"), _callback, false, CommonButtonSetting.ButtonType.green);
                break;
            case ConfirmDialogType.LeagueFriendBattleDeletedHostRoom:
                pageManager.pageConfirmDialogWindow.Open(string.Empty, ed.GetLanguageData("system_916"), ed.GetLanguageData("common_name_372"), _callback, false, CommonButtonSetting.ButtonType.orange);
                break;
            case ConfirmDialogType.LeagueFriendBattleRoomIsFull:
                pageManager.pageConfirmDialogWindow.Open(string.Empty, ed.GetLanguageData("system_910"), ed.GetLanguageData("common_name_372"), _callback, false, CommonButtonSetting.ButtonType.orange);
                break;
            case ConfirmDialogType.LeagueFriendBattleShortPassword:
                pageManager.pageConfirmDialogWindow.Open(string.Empty, ed.GetLanguageData("system_920"), ed.GetLanguageData("common_name_372"), _callback, false, CommonButtonSetting.ButtonType.orange);
                break;
            case ConfirmDialogType.LeagueFriendBattleResultOverReceptionTime:
                pageManager.pageConfirmDialogWindow.Open(string.Empty, ed.GetLanguageData("system_921"), ed.GetLanguageData("common_name_372"), _callback, false, CommonButtonSetting.ButtonType.orange);
                break;
            case ConfirmDialogType.LeagueFriendBattleResultOpponentLeftFromRoom:
                pageManager.pageConfirmDialogWindow.Open(string.Empty, ed.GetLanguageData("system_922"), ed.GetLanguageData("common_name_372"), _callback, false, CommonButtonSetting.ButtonType.orange);
                break;
            case ConfirmDialogType.ExceedLimit:
                pageManager.pageConfirmDialogWindow.Open(string.Empty, ed.GetLanguageData("system_934"), ed.GetLanguageData("common_name_372"), _callback, false, CommonButtonSetting.ButtonType.orange);
                break;
            case ConfirmDialogType.LeagueFriendBattleCannotRematch:
                pageManager.pageConfirmDialogWindow.Open(string.Empty, ed.GetLanguageData("system_937"), ed.GetLanguageData("common_name_372"), _callback, false, CommonButtonSetting.ButtonType.orange);
                break;
            default:
				// Generic fallback for any confirm type that has no case above.
				pageManager.pageConfirmDialogWindow.Open( ed.GetLanguageData("system_99") , ed.GetLanguageData("system_491"), ed.GetLanguageData("common_name_372"), _callback, false, CommonButtonSetting.ButtonType.orange );
				break;
		}
	}

	public void OpenConfirmFrameWindow( ConfirmFrameWindowType _dialogType, System.Action<System.Action> _callback, params object[] values)
	{
		string parts = string.Empty;
		for (int i = 0; i < values.Length; i++)
		{
			parts += values[i];
		}

		// Each known type opens the frame-style confirm window with one button; the three tower
		// warnings use system_728 as the button label. A type without a case falls back to the
		// ordinary confirm window with the generic text.
		switch (_dialogType)
		{
			case ConfirmFrameWindowType.InheritSuccess:
				pageManager.pageConfirmFrameWindow.Open(ed.GetLanguageData("ui_title_0029"), ed.GetLanguageData("ui_title_0030"), ed.GetLanguageData("common_name_372"), _callback, false);
				break;
			case ConfirmFrameWindowType.InheritFailureInputError:
				pageManager.pageConfirmFrameWindow.Open(string.Empty, ed.GetLanguageData("system_104"), ed.GetLanguageData("common_name_372"), _callback, false);
				break;
			case ConfirmFrameWindowType.InheritFailureSameDevice:
				pageManager.pageConfirmFrameWindow.Open(string.Empty, ed.GetLanguageData("system_105"), ed.GetLanguageData("common_name_372"), _callback, false);
				break;
			case ConfirmFrameWindowType.ClearCacheComplete:
				pageManager.pageConfirmFrameWindow.Open(string.Empty, ed.GetLanguageData("ui_title_0084"), ed.GetLanguageData("common_name_372"), _callback, false);
				break;
            case ConfirmFrameWindowType.DownloadedAllCache:
                pageManager.pageConfirmFrameWindow.Open(string.Empty, ed.GetLanguageData("system_687"), ed.GetLanguageData("common_name_372"), _callback, false);
                break;
            case ConfirmFrameWindowType.DownloadCompleted:
                pageManager.pageConfirmFrameWindow.Open(string.Empty, ed.GetLanguageData("system_686"), ed.GetLanguageData("common_name_372"), _callback, false);
                break;
            case ConfirmFrameWindowType.TowerFirstTimeWarning:
                pageManager.pageConfirmFrameWindow.Open(string.Empty, ed.GetLanguageData("system_734"), ed.GetLanguageData("system_728"), _callback, false);
                break;
            case ConfirmFrameWindowType.TowerChangeBrigadeWarning:
                pageManager.pageConfirmFrameWindow.Open(string.Empty, ed.GetLanguageData("system_735"), ed.GetLanguageData("system_728"), _callback, false);
                break;
            case ConfirmFrameWindowType.TowerEmptyBrigadeWarning:
                pageManager.pageConfirmFrameWindow.Open(string.Empty, ed.GetLanguageData("system_743"), ed.GetLanguageData("system_728"), _callback, false);
                break;
            case ConfirmFrameWindowType.NoUnitDropAdress:
                pageManager.pageConfirmFrameWindow.Open(string.Empty, ed.GetLanguageData("system_720"), ed.GetLanguageData("common_name_372"), _callback, false);
                break;
            case ConfirmFrameWindowType.FrameBadgeConfirm:
                pageManager.pageConfirmFrameWindow.Open(string.Empty, ed.GetLanguageData("system_879"), ed.GetLanguageData("common_name_372"), _callback, false);
                break;
            default:
				pageManager.pageConfirmDialogWindow.Open(ed.GetLanguageData("system_99"), ed.GetLanguageData("system_491"), ed.GetLanguageData("common_name_372"), _callback, false, CommonButtonSetting.ButtonType.orange);
				break;
		}
	}

    public void OpenFrameWindow( CommonFrameWindowType _dialogType 
                                       , System.Action<System.Action> _yesCallback
                                       , System.Action<System.Action> _noCallback, params object[] values)
    {
        // Only two window types are handled, and any other type does nothing. The cache-clear
        // confirm passes two extra false flags to Open, while the download confirm uses Open's
        // defaults.
        switch (_dialogType)
        {
            case CommonFrameWindowType.ClearCacheConfirm:
                pageManager.pageFrameWindow.Open( string.Empty
					, ed.GetLanguageData("Ui_title_0010")
					, ed.GetLanguageData("ui_other_0053")
					, ed.GetLanguageData("ui_other_0052")
					,_yesCallback,_noCallback,false, false);
                break;
            case CommonFrameWindowType.DownloadAllCacheConfirm:
                pageManager.pageFrameWindow.Open(string.Empty
					, ed.GetLanguageData("system_685")
					, ed.GetLanguageData("ui_other_0053")
					, ed.GetLanguageData("ui_other_0052")
					, _yesCallback, _noCallback );
                break;
        }
    }
        

	public void AgreementConfirmOpen(string titleString="",System.Action _callback = null)
	{
		// Same wrapper as the other helpers: the close action runs first, then the optional
		// callback. The false flag is passed on to the page as given.
		pageManager.pageAgreementConfirm.Open((closeDialog) =>
		{
			closeDialog();
			_callback?.Invoke();
		}, titleString, false);
	}

	public void AgreementOpen(string _text ,System.Action _callback )
	{
		// The text and callback go directly to the agreement page, without a close wrapper.
		pageManager.pageAgreement.Open( _text, _callback );
	}

	public void AgreementClose()
	{
		// Closing the agreement navigates back to Common_In instead of calling Close on the page.
		pageManager.NextPage( TransitMode.Common_In );
	}
	#endregion

    #region// PaymentDialog
    public bool isPageOutPaymentDialog
    {
        get
        {
            // Reports the payment page's isPageOut flag directly, and reads pageManager without a
            // null check.
            return pageManager.pagePaymentItem.isPageOut;
        }
    }

	/// <summary> 単一報酬のPaymentDialog </summary>
	public void OpenPaymentDialog( ExternalData.PaymentItemType _paymentItemType, string _infoString, System.Collections.Generic.Dictionary<string, EventInfoData> _gacha_addtion_event_info, System.Action _callback )
	{
		// Turns each event-info value into a BoxData, in the dictionary's enumeration order; the
		// keys are ignored. An empty dictionary opens the dialog with an empty reward list.
		List<BoxData> _rewardList = new List<BoxData>();
		foreach (var item in _gacha_addtion_event_info.Values)
		{
			_rewardList.Add(new BoxData(item));
		}
		OpenPaymentDialog(_paymentItemType, _infoString, _rewardList, _callback);
	}

	/// <summary> 複合報酬のPaymentDialog </summary>
	public void OpenPaymentDialog( ExternalData.PaymentItemType _paymentItemType, string _infoString, List<BoxData> _rewardList, System.Action _callback )
	{
		// Both overloads end here, so the single-reward form is only a conversion step.
		pageManager.pagePaymentItem.Open( _paymentItemType, _infoString, _rewardList, _callback );
	}
	#endregion

	#region// OtherMenuHelpDescription

	public void OpenHelpPageDialog()
	{
		// Opens the help page with whatever help selection ExternalData already holds, and closes
		// it through pageManager's handler.
		pageManager.pageOtherMenuHelpDescription.Open( pageManager.OnClickCloseOtherMenuHelpDescription );
	}
	public void OpenHelpPageDialog(int mainIdx, int subIdx)
	{
		// Stores the requested main and sub indices in ExternalData first, so the selection is set
		// before the page opens.
		ed.SetSelectHelpPage(new TransitParamHelp(mainIdx, subIdx));
		pageManager.pageOtherMenuHelpDescription.Open(pageManager.OnClickCloseOtherMenuHelpDescription);
	}
	#endregion

	#region// CommonScrollWindow

	public void CommonScrollWindowWithTitleBoxOpen(string bodyString, string titleString = "",System.Action _callback = null)
	{
		// Like CommonScrollWindowOpen, but passes the fixed flags true, false, true. The wrapper
		// closes the window before calling the optional callback.
		pageManager.pageCommonScrollWindow.Open((closeDialog) =>
		{
			closeDialog();
			_callback?.Invoke();
		}, bodyString, titleString, true, false, true);
	}
	public void CommonScrollWindowOpen(string bodyString, string titleString = "", System.Action _callback = null,bool isDefaultTitle = false)
	{
		// Passes isDefaultTitle through and uses the same close-then-callback wrapper as the other
		// helpers.
		pageManager.pageCommonScrollWindow.Open((closeDialog) =>
		{
			closeDialog();
			_callback?.Invoke();
		}, bodyString, titleString, isDefaultTitle);
	}

	#endregion

	#region// 武器錬成所で使用する説明テキストのゲット

	/// <summary> 退会所で使用する説明テキストのゲット </summary>
	public string GetMaterialLeagueText(uint unitID)
	{
		// Returns empty when the unit is unknown, no league is open, or the unit is not a league
		// ranking reward. Otherwise it returns a heading line followed by an object token; for
		// example, unit 57 gives "■<league label>\n$(OBJECT)unit_57$".
		var unit = ed.GetUnit(unitID);
		if (unit == null) return string.Empty;

		if (!ed.isExistOpenLeague) return string.Empty;
		var leagueText = string.Empty;
		if( ed.IsExistTargetLeagueRankingReward( GameConfig.PresentItemType.Charactor , unitID ) )
		{
			leagueText = string.Format( "■{0}\n$(OBJECT)unit_{1}$" , ed.GetLanguageData( "common_name_633" ) , unit.id );
		}
		return leagueText;
	}

	/// <summary> 闘技場に入る説明</summary>
	public string GetMaterialArenaText(uint unitID)
	{
		var unit = ed.GetUnit(unitID);
		if (unit == null) return string.Empty;

		// A PvP floor reward or a PvP ranking reward qualifies the unit. The result has the same
		// shape as the league text, with the arena label as the heading.
		if (!ed.isExsistOpenPvP) return string.Empty;
		var arenaText = string.Empty;
		if (ed.IsExistTargetPvPFloorReward( GameConfig.PresentItemType.Charactor , unitID ) || ed.IsExistTargetPvPRankingReward( GameConfig.PresentItemType.Charactor , unitID ) )
		{
			arenaText = string.Format("■{0}\n$(OBJECT)unit_{1}$", ed.GetLanguageData("common_name_55"), unit.id);
		}
		return arenaText;
	}

	/// <summary>  進化可能なクエストとユニットのテキスト  </summary>
	public string GetMaterialMissionText(uint unitID)
	{
		uint evolUnitId = 0;
		//ユニットを進化素材にしている進化後ユニットがいるか確認
		foreach (var item in ed.units.Values)
		{
			// evolUnitId 0 means no unit evolves from this one. The loop keeps the first unit, in
			// enumeration order, whose evoId matches unitID.
			if (item.evoId != unitID) continue;
			evolUnitId = item.id;
			break;
		}
		//進化可能なミッションがあるか確認
		var missionIds = ed.unitDropMissionData[(int)unitID];
		// Returns empty only when neither source exists. Otherwise the evolution block comes
		// first, followed by the drop missions grouped by stage category.
		if(evolUnitId == 0 && missionIds == null) return string.Empty;

		//どちらかがある場合は進化可能と判定

		var sb = new System.Text.StringBuilder();
		// The evolved unit is looked up again by id to build its token. The heading line comes
		// before the token, and no newline follows the token.
		if(evolUnitId != 0)
		{
			var unit = ed.GetUnit(evolUnitId);
			string s = string.Format("■{0}\n", ed.GetLanguageData("common_name_13"));
			sb.Append(s);
			s = string.Format("$(OBJECT)unit_{0}$", unit.id);
			sb.Append(s);
		}
		if(missionIds != null)
		{
			int currentStageId = 0;
			// scNum is the width passed to Separate when wrapping mission titles. Six lists are
			// created, one for each stage category value, so stageData.category cast to int must
			// be between 0 and 5 for the Add below.
			const int scNum = 40;
			List<List<string>> missionTitles = new List<List<string>>();
			for (int i = 0; i < 6; i++) 
			{
				missionTitles.Add(new List<string> ());
			}

			//ID昇順にします
			missionIds.Sort((a, b) => (int)a.missionId - (int)b.missionId);

			// The sort runs on the list held by ExternalData, so it reorders that stored list too.
			// Each mission is then checked, and it is skipped when its stage data is missing or
			// its stage is neither open nor flagged isUnitDropAdress.
			foreach (var item in missionIds)
			{
				var stageData = ed.GetCacheStageData(item.missionId);
				string s = string.Empty;
				if(stageData == null) continue;
				if(!ed.IsOpenStage((uint)stageData.id) && !stageData.isUnitDropAdress) continue;
				// A stage heading can only be produced for the first mission of a new stage. For
				// Event and TimeSale stages, the heading is an object token with the stage id and
				// requires an event banner whose key is built from the player's banner format.
				// Without that banner the mission is skipped before currentStageId is updated, so
				// every later mission of that stage repeats the check and is skipped too.
				if(currentStageId != stageData.id)
				{
					if(stageData.category == GameConfig.StageCategory.Event || stageData.category == GameConfig.StageCategory.TimeSale)
					{
						var eventBanner = string.Format( ed.playerParamInfo.useDownLoadBannerFormat , stageData.id );
						if( !ed.eventMissionBanners.ContainsKey( eventBanner ) ) continue;
						s = string.Format("$(OBJECT){0}$\n", stageData.id);
					}
				}
				// Recording the stage id here means later missions of the same stage add only
				// their title lines, with no second heading. Stages of other categories never get
				// a heading token, so s stays empty for them.
				currentStageId = stageData.id;
				var missionInfo = ed.GetMissionInfo(item.missionId);
				//クエスト名を入れる
				string ms = string.Format("\u3000\u3000・{0}\n", String.Join("\n\u3000\u3000\u3000",ed.GetLanguageData(missionInfo.langMissionTitleId).Separate(scNum)));

				// The title line built above starts with two ideographic spaces and a bullet. The
				// pieces returned by Separate are joined with a newline and three ideographic
				// spaces, so each wrapped line is indented one step further than the first.
				StringBuilder sb2 = new StringBuilder();
				sb2.Append (s);
				sb2.Append (ms);
				// The entry goes into its category's list. Within a category, entries follow the
				// ascending mission-id order set by the sort.
				missionTitles [(int)stageData.category].Add (sb2.ToString());
			}

			//for文のindexはstageData.categoryを流用
			for (int i = 0; i < missionTitles.Count; i++)
			{
				// Categories are output in ascending enum value. Each non-empty category gets a
				// heading from GetCategoryText, followed by its entries.
				if(missionTitles[i].Count > 0)
				{
					string s = string.Format( "■{0}\n" , GetCategoryText((GameConfig.StageCategory)i) );
					sb.Append (s);
					foreach (var item in missionTitles[i])
					{
						sb.Append (item);
					}
				}
			}

		}

		return sb.ToString();
	}

	/// <summary>  ネコバー・トライアルに入る説明  </summary>
	public string GetMaterialJewelShopText(uint unitID)
	{
		// Checks every JewelShopType value, then every limited shop in the start-up data. Each
		// shop that sells the unit adds one block, so a unit sold in several shops gets several
		// blocks joined without separators. Types other than Trial and League are named with the
		// Nekobaa label.
		var sb = new System.Text.StringBuilder();
		foreach (GameConfig.JewelShopType item in Enum.GetValues(typeof(GameConfig.JewelShopType)))
		{
			var products = ed.nm.GetNekobaaProductList((uint)item);
			if (IsExistJewelShopItem(unitID, products))
			{
				string shopName;
				switch (item)
				{
					case GameConfig.JewelShopType.Trial:
						shopName = ed.GetLanguageData("common_name_617");
						break;
                    case GameConfig.JewelShopType.League:
                        shopName = ed.GetLanguageData("common_name_751");
                        break;
					case GameConfig.JewelShopType.Nekobaa:
					default:
						shopName = ed.GetLanguageData("common_name_540");
						break;
				}
				string s = string.Format("■{0}\n$(OBJECT)unit_{1}$", shopName, unitID);
				sb.Append (s);
			}
		}
		// Limited shops add a second line with the shop's own name, indented by one ideographic
		// space, between the heading and the unit token.
		foreach (var item in ed.nm.startUpData.m_jewel_limited_open.Values)
		{
			var products = ed.nm.GetNekobaaProductLimitedList(item.jewel_limited_id);
			if (IsExistJewelShopItem(unitID, products))
			{
				string name = ed.GetLanguageData("common_name_624");
				string limitedname = ed.GetGemLimitedName(item.jewel_limited_id);
				string s = string.Format("■{0}\n\u3000{1}\n$(OBJECT)unit_{2}$", name, limitedname, unitID);
				sb.Append (s);
			}
		}

		return sb.ToString();
	}

	/// <summary> 対象のユニットがネコバー・トライアル内にあるか確認 </summary>
	public bool IsExistJewelShopItem(uint unitID, List<JewelShopListData> products)
	{
		// Each product's get_item_package string is deserialized into package entries, and every
		// chara_id of every entry is compared with unitID; the first match returns true. An empty
		// product list, or no match in any package, returns false. The deserialization is repeated
		// on every call for every product checked.
		foreach (var product in products)
		{
			var dict = StringUtil.Deserialize<ItemPackageData[]>(product.get_item_package);
			for (int i = 0; i < dict.Length; i++)
			{
				for (int j = 0; j < dict[i].chara_id.Length; j++)
				{
					if (dict[i].chara_id[j] == unitID)
					{
						return true;
					}
				}
			}
		}
		return false;
	}
    
    public static string GetCategoryText(GameConfig.StageCategory category)
    {
		// Maps five categories to language keys. Any other category, TimeSale among them, is
		// looked up with string.Empty as the key.
		string key = string.Empty;
		switch (category) 
		{
            case GameConfig.StageCategory.Event:    key = "common_name_49"; break;
            case GameConfig.StageCategory.Story:    key = "common_name_375"; break;
			case GameConfig.StageCategory.Hard:	    key = "common_name_376"; break;
			case GameConfig.StageCategory.Trial:    key = "system_719"; break;
            case GameConfig.StageCategory.SRoad:    key = "common_name_561"; break;
        }
		return SingleObject<ExternalData>.instance.GetLanguageData(key);
    }

	#endregion

	public void MapGimmickOpen(uint missionId)
	{
		// The mission id goes to the room-gimmick window unchanged.
		pageManager.pageRoomGimmickWindow.Open(missionId);
	}

	#region// ConnectSkillNotice

	/// <summary>
	/// コネクトスキル出現アニメを再生するTransitModeの場合はフラグが立つので呼び出し元を気にせず使用できる
	/// この関数を実行すると該当フラグが常に下がるようになっているので、注意
	/// </summary>
	public bool isPlayConnectSkillNoticeAnimation
	{
		get
		{
			// Reading this property consumes ExternalData's member-change flag. In any of the
			// team-setup transit modes listed below, a set flag is cleared and true is returned,
			// so a second read returns false until the flag is set again. Outside those modes the
			// flag is left untouched and the result is false.
			switch (ed.transitParam.to)
			{

                case (int)TransitMode.Arena_Location:
                case (int)TransitMode.Arena_Location_Top_ChangePosition:
                case (int)TransitMode.Tower_BrigadeTeamTop:
                case (int)TransitMode.Tower_ChangeTeamPosition:
                case (int)TransitMode.League_BrigadeTeam:
                case (int)TransitMode.League_ChangeTeamPosition:
                case (int)TransitMode.League_BrigadeTeamLocked:
                case (int)TransitMode.League_ChangeTeamPositionLocked:
                case (int)TransitMode.Location_Top_mission_Solo_Setting:
				case (int)TransitMode.Location_Top_ChangePosition_mission_Solo_Setting:
					if (ed.isMemberChangeConnectSkillAnimFlag)
					{
						ed.isMemberChangeConnectSkillAnimFlag = false;
						return true;
					}
					else
					{
						return false;
					}
			}
			return false;
		}
	}
	public void PlayConnectSkillAnimMissionTeam()
	{
		// The four PlayConnectSkillAnim helpers differ only in which team's vanguard array they
		// pass. Whether anything plays is decided in ConnectSkillNoticeAnimation.
		var teamUnits = ed.getCurrentMissionTeamVanguards;
		ConnectSkillNoticeAnimation(teamUnits);
	}

	public void PlayConnectSkillAnimPvPTeam()
	{
		var teamUnits = ed.getCurrentPvPTeamVanguards;
		ConnectSkillNoticeAnimation(teamUnits);
	}

	public void PlayConnectSkillAnimSRoadTeam()
	{
		var teamUnits = ed.getCurrentTowerTeamVanguards;
		ConnectSkillNoticeAnimation(teamUnits);
	}

	public void PlayConnectSkillAnimRtPvPTeam()
	{
		var teamUnits = ed.getCurrentRtPvPTeamVanguards;
		ConnectSkillNoticeAnimation(teamUnits);
	}

	/// <summary> 該当のunitcharaが対象チームにいるか </summary>
	public static bool IsConnectSkillNoticed(Unit[] teamUnits, uint charaId)
	{
		//チームに3キャラいない場合false
		if (teamUnits.Length < 3)
		{
			// Teams with fewer than three units cannot produce a notice, so the caller's array is
			// left unchanged in that case.
			return false;
		}


		//対象キャラを3キャラ目に置き換えます。
		teamUnits[2] = SingleObject<ExternalData>.instance.GetUnit(charaId).Clone();


		// By this point the caller's array has been changed: index 2 now holds a clone of the
		// target character's unit. CheckNoticeCharaDatas then evaluates the team, and the result
		// is true only if one of the notices names this character. Entries beyond index 2, if any,
		// are passed unchanged.
		var noticeDatas = ConnectSkillProducer.CheckNoticeCharaDatas(teamUnits);

		return noticeDatas.Exists(data => data.charaId == charaId);
	}

	/// <summary>  コネクトスキル出現NOTICE  </summary>
	public void ConnectSkillNoticeAnimation(params Unit[] units)
	{
		// The previous notice is destroyed before any check, so a call that ends up playing
		// nothing still removes the old notice. The property read below consumes the flag, and
		// exactly three units are required.
		if(Parentobject != null)
		{
			Parentobject.ObjDestroy();
			Parentobject = null;
		}

		if(!isPlayConnectSkillNoticeAnimation) return;
		if(units.Length != 3)		return;

		#region 共通部分
		//ユニットの位置に合わせます。、
		var vr = LastLayer_UniversalResolution;
		// Half the virtual height minus 250 gives the local height; for a virtual height of 1700
		// that is 850 − 250 = 600. It is then multiplied by the root's world x scale, which serves
		// for the vertical value as well.
		float localposition_Y = vr.virtualHeight * 0.5f + (-250f);
		var worldposition_Y = localposition_Y * vr.transform.lossyScale.x;
		Vector3 objPosition = new Vector3 (0f, worldposition_Y, 0f);

		//BGMリアクターにプレハブをぶち込みます。アサインはInspector
		GameObject obj = Instantiate (connectSkillProducer, objPosition, Quaternion.identity);
		// The producer is kept so the next call can destroy it. It then receives the position, the
		// virtual width, the world scale and the three units.
		Parentobject = obj.GetComponent<ConnectSkillProducer>();

		//ユニット出力のパラメータです。
		Parentobject.GetParameta(objPosition, vr.virtualWidth, vr.transform.lossyScale.x, units);
		#endregion

	}

    #endregion

    #region nested1 and nested2 windows
    public void OpenNested1Window( CommonNestedWindowType _windowType, System.Action< System.Action > _buttonCallback , params object[] _values)
    {
        // Each type opens the first nested-window page, 700 wide and 750, 840 or 520 high, with
        // one button, and SetNestedWindow fills the Transform the page returns. A type without a
        // case opens nothing.
        switch( _windowType )
        {
            case CommonNestedWindowType.UnitConnectSkillDetail:
                {

					SetNestedWindow( _windowType  , pageManager.pageNested1Window.Open1ButtonWithSmallTitle( 700, 750, ed.GetLanguageData("system_850") , ed.GetLanguageData("common_name_449") , _buttonCallback ) , _values );
                }
                break;

			case CommonNestedWindowType.TeamConnectSkillDetail:
				{
					SetNestedWindow( _windowType  , pageManager.pageNested1Window.Open1ButtonWithSmallTitle( 700, 840, ed.GetLanguageData("system_850") , ed.GetLanguageData("common_name_449") , _buttonCallback ) , _values );
				}
				break;

            case CommonNestedWindowType.MissionStatus:
                {
                    SetNestedWindow( _windowType, pageManager.pageNested1Window.Open1ButtonWithoutTitle( 700, 520, ed.GetLanguageData("common_name_449"), _buttonCallback ) , _values );
                }
                break;

            case CommonNestedWindowType.LeagueStatus:
                {
                    SetNestedWindow( _windowType, pageManager.pageNested1Window.Open1ButtonWithoutTitle( 700, 520, ed.GetLanguageData("common_name_449"), _buttonCallback ) , _values );
                }
                break;
        }
    }

    public void OpenNested2Window( CommonNestedWindowType _windowType , System.Action< System.Action > _buttonCallback , params object[] _values)
    {
        // Same pattern on the second nested-window page: the unit list opens with a large title at
        // 700 by 750, the tab list without a title at 700 by 880, and any other type opens
        // nothing.
        switch( _windowType )
        {
            case CommonNestedWindowType.ConnectSkillUnitList:
                {
                    SetNestedWindow( _windowType , pageManager.pageNested2Window.Open1ButtonWithLargeTitle( 700, 750, ed.GetLanguageData("common_name_727"), ed.GetLanguageData("common_name_449"), _buttonCallback ) , _values );
                }
                break;

            case CommonNestedWindowType.ConnectSkillTabUnitList:
                {
                    SetNestedWindow( _windowType , pageManager.pageNested2Window.Open1ButtonWithoutTitle( 700, 880, ed.GetLanguageData("common_name_449"), _buttonCallback ) , _values );
                }
                break;
        }
    }

	void SetNestedWindow( CommonNestedWindowType _windowType, Transform _parent ,  params object[] _values)
	{
		// Instantiates the content for a window type under _parent and fills it from _values,
		// whose layout depends on the type, as stated at each case below. Any object that
		// CreateObject returns as null is skipped.
		switch( _windowType )
		{
			case CommonNestedWindowType.UnitConnectSkillDetail:
				// values[0] must be a Unit. The as cast gives null for any other type, and the
				// header and list then receive that null.
				Unit _unitSkill = _values[0] as Unit;

				//ヘッダー
				var skillHeader = ResourceManager.CreateObject<UnitDetailConnectSkillWindowHeader>( commonNestedWindowData.unitDetailConnectSkillWindowHeaderPrefab , _parent );
				if( skillHeader != null )
				{
					skillHeader.SetHeader( _unitSkill );
				}

				var connectSkill = ResourceManager.CreateObject<InfiniteScrollCommonList>( commonNestedWindowData.infiniteScrollCommonConnectSkillListPrefab , _parent );
				if( connectSkill != null )
				{
					InfiniteScrollCommonConnectSkillList infiniteScrollCommonConnectSkillList = connectSkill.infiniteScrollCommonConnectSkillList;
					if( infiniteScrollCommonConnectSkillList != null )
					{
						infiniteScrollCommonConnectSkillList.Initialize( _unitSkill );
					}
				}

				break;

			case CommonNestedWindowType.TeamConnectSkillDetail:
				// values[0] is a List<Unit> and values[1] a boxed TeamConnectSkillDetailType; the
				// unboxing cast throws InvalidCastException for any other type. The list is
				// created before the header so the header can be given a reference to it before
				// SetHeader runs.
				List<Unit> _teamSkill = _values[0] as List<Unit>;
				TeamConnectSkillDetailType _teamConnectSkillDetail = (TeamConnectSkillDetailType)_values[1];

				var teamConnectSkill = ResourceManager.CreateObject<InfiniteScrollCommonList>( commonNestedWindowData.infiniteScrollCommonTeamConnectSkillListPrefab , _parent );
				InfiniteScrollCommonTeamConnectSkillList _infiniteScrollCommonTeamConnectSkillList = null; 
				if( teamConnectSkill != null )
				{
					_infiniteScrollCommonTeamConnectSkillList = teamConnectSkill.infiniteScrollCommonTeamConnectSkillList;
				}

				//ヘッダー
				var teamSkillheader = ResourceManager.CreateObject<LocationConnectSkillWindowHeader>( commonNestedWindowData.locationConnectSkillWindowHeaderPrefab , _parent );
				if( teamSkillheader != null )
				{
					teamSkillheader.infiniteScrollCommonTeamConnectSkillList = _infiniteScrollCommonTeamConnectSkillList;
					teamSkillheader.SetHeader( _teamSkill , _teamConnectSkillDetail );
				}
				break;

            case CommonNestedWindowType.MissionStatus:
                {
                    var _status = ResourceManager.CreateObject<UnitDetailMissionStatus>( commonNestedWindowData.unitDetailMissionStatusPrefab , _parent );
                    if (_status != null )
                    {
                        // When values has a single element, the same CharaData serves as both the
                        // current and the comparison data; a second element supplies the
                        // comparison data.
                        CharaData _nowCharaData = _values[0] as CharaData;
                        CharaData _subCharaData = (_values.Length <= 1 ) ? _nowCharaData : _values[1] as CharaData;

                        _status.Initialize( _nowCharaData , _subCharaData );
                    }
                }
                break;

            case CommonNestedWindowType.LeagueStatus:
                {
                    var _status = ResourceManager.CreateObject<UnitDetailLeagueStatus>( commonNestedWindowData.unitDetailLeagueStatusPrefab , _parent );
                    if (_status != null )
                    {
                        CharaData _nowCharaData = _values[0] as CharaData;
                        // Same values layout and single-element rule as the mission status case,
                        // applied to the league status prefab.
                        CharaData _subCharaData = (_values.Length <= 1 ) ? _nowCharaData : _values[1] as CharaData;

                        _status.Initialize( _nowCharaData , _subCharaData );
                    }
                }
                break;

            case CommonNestedWindowType.ConnectSkillUnitList:
                {
					// values[0] must be a boxed uint exactly, because unboxing a boxed int to uint
					// throws. values[1] is a List<Unit> that is sorted in place by album id in
					// ascending order, so the caller's list order changes.
					uint _unitId = (uint)_values[0];
                    List<Unit> _unitList = _values[1] as List<Unit>;

					_unitList.Sort( ( a, b ) => (int)a.albumId - (int)b.albumId );

					//ヘッダー
					var header = ResourceManager.CreateObject<UnitDetailUnitWindowHeader>( commonNestedWindowData.unitDetailUnitWindowHeaderPrefab , _parent );
					if( header != null )
					{
						header.SetHeader( _unitId );
					}

					var unit_list = ResourceManager.CreateObject<InfiniteScrollCommonList>( commonNestedWindowData.infiniteScrollCommonUnitListPrefab , _parent );
					if( unit_list != null )
					{
						InfiniteScrollCommonUnitList infiniteScrollCommonUnitList = unit_list.infiniteScrollCommonUnitList;
						if( infiniteScrollCommonUnitList != null )
						{
							infiniteScrollCommonUnitList.Initialize( _unitList );
						}
					}
				}
                break;

			case CommonNestedWindowType.ConnectSkillTabUnitList:
				{
					// Same uint rule as above. Here the list is created first, so the tab header
					// gets it before SetHeader runs.
					uint _unitId = (uint)_values[0];

					var unit_list = ResourceManager.CreateObject<InfiniteScrollCommonList>( commonNestedWindowData.infiniteScrollCommonUnitListTabPrefab , _parent );
					InfiniteScrollCommonUnitList _infiniteScrollCommonUnitList = null; 
					if( unit_list != null )
					{
						_infiniteScrollCommonUnitList = unit_list.infiniteScrollCommonUnitList;
					}

					var header = ResourceManager.CreateObject<UnitDetailTabUnitWindowHeader>( commonNestedWindowData.unitDetailTabUnitWindowHeaderPrefab , _parent );
					if( header != null )
					{
						header.infiniteScrollCommonUnitList = _infiniteScrollCommonUnitList;
						header.SetHeader( _unitId );
					}
				}
				break;
		}
	}
    #endregion

    #region League

    /// <summary>
    /// 特定の状況下でしかLeagueで使わないでください
    /// </summary>
    public void OpenLeagueMatching( System.Action _cancelHandler = null )
    {
        // The optional cancel handler goes to the league matching page's Open unchanged.
        pageManager.pageCommonLeagueMatching.Open( _cancelHandler );
    }
    public void CloseLeagueMatching()
    {
        pageManager.pageCommonLeagueMatching.Close();
    }
    public void StartLeagueMatchingEffect( System.Action _callback = null )
    {
        pageManager.pageCommonLeagueMatching.StartEffect( _callback );
    }
    public bool IsMatchingMyTeamFinished()
    {
        // These two queries report the matching page's state and read pageManager without a null
        // check.
        return pageManager.pageCommonLeagueMatching.isMyTeamFinished();
    }
    public bool IsMatchingTeamInitializing()
    {
        return pageManager.pageCommonLeagueMatching.isTeamInitializing();
    }

    public void OpenLeagueResetWindow(uint _seasonId , uint _titleId , System.Action _callback )
    {
        // Season id, title id and callback go unchanged to the league reset dialog.
        pageManager.pageLeagueResetDialogWindow.Open( _seasonId , _titleId , _callback );
    }

    public void OpenChangeFrameInfoWindow(ulong _ranking, uint _frameId, System.Action _callback)
    {
        // Ranking, frame id and callback go unchanged to the frame-change info window.
        pageManager.pageChangeFrameInfoWindow.Open(_ranking, _frameId, _callback);
    }
        
    public void OpenSortFilterWindow(System.Action decisionCallback)
    {
        // The decision callback is supplied when the window opens; CloseSortFilterWindow later
        // passes isDecision to the page's Close.
        pageManager.pageCommonSortFilterWindow.Open(decisionCallback);
    }

    public void CloseSortFilterWindow(bool isDecision)
    {
        pageManager.pageCommonSortFilterWindow.Close(isDecision);
    }
    #endregion
}
