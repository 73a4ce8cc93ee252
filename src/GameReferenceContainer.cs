/*
 * Holds scene references assigned in the inspector for the battle screen: prefabs, textures, UI
 * panels and their roots, gauges and other HUD widgets, map roots and map settings. When the
 * component is destroyed, OnDestroy first releases textures held by several prefabs and unloads
 * two standalone textures. It then clears most of the fields.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;

public class GameReferenceContainer : MonoBehaviour {

	public UISprite						battlePrefab;
	public UIAtlas						commonAtlasPrefab;
	public UILabel						commonLabelPrefab;
	public UILabel						fieldSkillLabelPrefab;
	public UILabel						connectLabelPrefab;
	public HpBar						hpBarPrefab;
	public HpBar						hpBarPlatePrefab;
	public DamageCountLabel				dcLabelPrefab;
	public UISprite						dcSpritePrefab;
	public BattleRangeBlock				rangeBlockPrefab;
	public UnitThumbnailBase			thumbnailBasePrefab;
	public CutInLabel					cutinLabelPrefab;
	public PolyLine						polyLinePrefab;
	public SumiLine						sumiLinePrefab;
	public ConnectLine					connectLinePrefab;
	public UnitBattleGuage				unitBattleGuagePrefab;
	public UnitBattleGuageFrame			unitBattleGaugeFramePrefab;

	public Texture2D					comboSphereTexture;
	public Texture2D					cardDropTexture;

	public BattleLeagueContainer		leaguePrefabContainer;

	// panels
	public UIPanel						noZoomPanel;
	public UIPanel						unitPanel;
	public UIPanel						overPanel;
	public UIPanel						tutorialTopPanel;
		
	public UIPanel						panelBg;		// midからHUDまでの間	★ようわからず
	public UIPanel						panelCenter;	// 複数系統					★ようわからず
	public UIPanel						panel;			// UI系					★ゲーム画面（UIRoot）より奥はこっちに行く
	public UIPanel						panelHudUnder;	//							★ようわからず
	public UIPanel						panelHud;		// HUD系					★ゲーム画面（UIRoot）より手前はこっちに行く

	// quest label
	public UILabel						dropLabel;		// ドロップ数

	public UILabel						mapFloorLabel;

	// battle icon
	public TextureString				autoIcon;		// 右下バトル中表示
	public UISprite						speedIcon;		// 2倍で表示される

	// root
	public Transform					panelBgRoot;	// ★すわからず（UIRootを親に置いていない）
	public Transform					panelCenterRoot;// ★ようわからず（UIRootを親に置いていない）
	public Transform					panelRoot;		// ★ゲーム画面（UIRootを親に置いているので親がゲーム画面）
	public Transform					panelHudUnderRoot;	// ★ようわからず（UIRootを親に置いていない）
	public Transform					panelHudRoot;	// HUD系
	public Transform					zoomRoot;
	public Transform					dropRoot;		// panelHudRootの派生だが親は常に別
	public Transform					topRoot;		// ★ゲーム画面（UIRootを親に置いているので親がゲーム画面ー）

	public Transform					unitPanelTopRoot;
	public Transform					hudPanelTopRoot;

	public GameObject					AutoPlayPlateObject;	//オートパネル
	public GameObject					CameraRoot;

	public BattleAddBlend				SpeedBlender;

	public VirtualResolution			vrRoot;

	public LifeGaugeAnimator			lifeGauge;

	public BattleVSGaugeModule			vsLifeGauge;

	public BattleNetworkTimer			networkTimer;

	public BattleHelpMessage			helpMessage;			//プレイヤターンと表示してある部分

	public BattleHelpMessage			nextTap;				//どこかをタップとしては表示してある場所はこのenableなんとか

	public BloomOptimized				bloom;
	// Stamps.

	public BattleMultiStampMenu			multiStampMenu;
	public GameObject					attributeIcon;	// 属性アイコン
	public GameObject					stageInfo;		// ステージ情報

	// Unit list.

	public Transform[]					unitFrameRoots;
	public Transform[]					unitFrameParents;
	public Transform[]					unitFrameTopRoots;

	// Map elements.

	public float						wipeInTime					= 0.5f;		// マーカーエフェクトのページング速度
	public float						wipeOutTime					= 1.0f;		// マーカーエフェクトのページング速度

	public Map							map							= null;

	public GameObject					mapObjSortTexturePrefab		= null;
	public GameObject					mapObjSortSpriteStudioPrefab= null;
	public GameObject					mapEffectPrefab;
	public Transform					mapInCharaRoot;
	public Transform					mapEffectBackRoot;
	public Transform					mapEffectFloorRoot;
	public Transform					mapEffectFrontRoot;

	/// <summary>
	/// These are also inspector defaults, overridden by any serialized value.
	/// </summary>
	public int							mapFieldHeight				= 1050;
	public int							mapBackTexSize				= 1024;

	public BattleTowerManager			battleTowerManager;

	/// <summary>
	/// Unity calls this when the component or its GameObject is destroyed. Each release sits behind
	/// Unity's object truth test, so unassigned or already destroyed references are skipped.
	/// </summary>
	void OnDestroy()
	{
		// The releases must come before the clearing block below. Once a field is set to null, its
		// check fails and that prefab's texture would no longer be freed.
		if(dcLabelPrefab) {
			dcLabelPrefab.FreeTexture();
		}
		if(polyLinePrefab) {
			polyLinePrefab.FreeTexture();
		}
		if(sumiLinePrefab) {
			sumiLinePrefab.FreeTexture();
		}
		if(connectLinePrefab) {
			connectLinePrefab.FreeTexture();
		}
		if(rangeBlockPrefab) {
			rangeBlockPrefab.FreeTexture();
		}
		if(comboSphereTexture) {
			// Resources.UnloadAsset releases the texture asset's memory. It applies to assets such
			// as textures, not to GameObjects or components, which is why it is used only for
			// these two fields.
			Resources.UnloadAsset(comboSphereTexture);
		}
		if(cardDropTexture) {
			Resources.UnloadAsset(cardDropTexture);
		}

		#region not used
		// Setting the fields to null drops this component's references, so the prefabs and objects
		// are no longer reachable through it after destruction.
		battlePrefab = null;
		commonAtlasPrefab = null;
		commonLabelPrefab = null;
		fieldSkillLabelPrefab = null;
		connectLabelPrefab = null;
		hpBarPrefab	 = null;
		hpBarPlatePrefab = null;
		dcLabelPrefab = null;
		dcSpritePrefab = null;
		rangeBlockPrefab = null;
		thumbnailBasePrefab = null;
		cutinLabelPrefab = null;
		polyLinePrefab = null;
		sumiLinePrefab = null;
		connectLinePrefab = null;
		unitBattleGuagePrefab = null;
		unitBattleGaugeFramePrefab = null;
		// These two are cleared only after UnloadAsset above, so the unload still sees a live
		// reference.
		comboSphereTexture = null;
		cardDropTexture = null;
		leaguePrefabContainer = null;
		noZoomPanel = null;
		unitPanel = null;
		tutorialTopPanel = null;
		panelBg = null;
		panelCenter = null;
		panel = null;
		panelHudUnder = null;
		panelHud = null;
		dropLabel = null;
		mapFloorLabel = null;
		autoIcon = null;
		panelBgRoot = null;
		panelCenterRoot = null;
		panelRoot = null;
		panelHudUnderRoot = null;
		panelHudRoot = null;
		zoomRoot = null;
		dropRoot = null;
		topRoot = null;
		AutoPlayPlateObject = null;
		CameraRoot = null;
		vrRoot = null;
		lifeGauge = null;
		vsLifeGauge = null;
		networkTimer = null;
		helpMessage = null;
		nextTap = null;
		bloom = null;
		multiStampMenu = null;
		unitFrameRoots = null;
		unitFrameParents = null;
		map = null;
		mapObjSortTexturePrefab	= null;
		mapObjSortSpriteStudioPrefab = null;
		mapEffectPrefab = null;
		mapInCharaRoot = null;
		mapEffectBackRoot = null;
		mapEffectFloorRoot = null;
		mapEffectFrontRoot = null;
		battleTowerManager = null;
		#endregion not used
	}
}
