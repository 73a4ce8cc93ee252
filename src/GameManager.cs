using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using GameBattle;
using UnityEngine;
using Gimmick;

/// <summary>
/// オンライン・オフライン問わず、バトルでの1フレーム毎の処理を担うクラス
/// </summary>
public partial class GameManager : MonoBehaviour {
	/// <summary>インスタンス</summary>
	private static GameManager _instance;
	/// <summary>バトルシーンにある状態管理</summary>
	private GameReferenceContainer _container;
	/// <summary>バトルの見た目</summary>
	private BattleViewerSetting _viewer;
	/// <summary>演出の流れ</summary>
	private BattlePageManager _bpMng;
	/// <summary>BGM・SE管理</summary>
	private CriAudioManager criAudioMng;
	/// <summary>スプライト管理</summary>
	private SpriteResourceManager srm;
	/// <summary>ユニットのスプライト生成</summary>
	private UnitSpriteCreate usc;
	/// <summary>エフェクトのスプライト生成</summary>
	private EffectSpriteCreate esc;
	/// <summary>接続管理</summary>
	private BattleInfoConnecter connecter;
	/// <summary>中断復帰されたときの初期データ</summary>
	private Net.BattleInterruptedData interruptedData;
	/// <summary>ヘルプ情報</summary>
	private BattleHelpMessage helpMsg;
	/// <summary>次へ表示</summary>
	private BattleHelpMessage nextTap;
	/// <summary>チュートリアル管理</summary>
	private BattleTutorialManager tutorialMng;
	/// <summary>スタンプ(複数回対応用)</summary>
	private BattleMultiStampMenu multiStampMenu;
	/// <summary>バトル初期処理群</summary>
	private IBattleProcessAccessor process;

	/// <summary>キャッシュ用</summary>
	private Transform _cachedTransform;
	/// <summary>キャッシュ用</summary>
	private GameObject _cachedGameObject;
	/// <summary>ギミックのエフェクト表示</summary>
	private GimmickViewer _gimmickView;
	/// <summary>SSController:後ろ用</summary>
	private SpriteStudioForUnity.SSController _backSprite;
	/// <summary>SSController:前用</summary>
	private SpriteStudioForUnity.SSController _frontSprite;

	/// <summary>更新の予約をしているキャラクター</summary>
	private List<CharacterUnit> tempUnitUpdate = new List<CharacterUnit>();

	/// <summary>移動に使うキャラクターのリスト</summary>
	private Queue<CharacterUnit.MoveUnitData> moveUnits = new Queue<CharacterUnit.MoveUnitData>();
	/// <summary>キャラクターが実行中の行動リスト</summary>
	private BetterList<CharacterUnit.IUnitData> unitAction = new BetterList<CharacterUnit.IUnitData>();
	/// <summary>現在はアタッチ済み、いずれ吹き飛ばし予定のキャラクター一覧</summary>
	private Queue<CharacterUnit> pushUnits = new Queue<CharacterUnit>();

	/// <summary>出現怪物のカード情報リスト</summary>
	private List<BattleFieldItem> cards = new List<BattleFieldItem>();

	/// <summary>ギミックの生成カウンター</summary>
	private int gimmickCount = 0;
	/// <summary>ドロップの生成カウンター</summary>
	private int dropCount = 0;

	/// <summary>ドロップの出現階層一覧</summary>
	private List<int> dropsFloor = new List<int>();
	/// <summary>ドロップの出現指定一覧</summary>
	private List<int> drops = new List<int>();

	/// <summary>ギミックリスト</summary>
	private List<IGimmick> gimmicks = new List<IGimmick>();

	/// <summary>ギミックが死亡フラグ</summary>
	private bool gimmickDead = false;

	/// <summary>降参フラグ</summary>
	private bool sendedGiveup = false;

	/// <summary>showButton initでコルーチンを呼ぶために使っていたフラグ</summary>
	private bool call_continue = false;
	/// <summary>showButton initでコルーチンを呼ぶために使っていたフラグ</summary>
	private bool call_gameover = false;
	/// <summary>showButton initでコルーチンを呼ぶために使っていたフラグ</summary>
	private bool call_giveup = false;

	/// <summary>床エフェクト</summary>
	private SpriteEffectController floorEffect;

	/// <summary>ボスバトル管理</summary>
	private BossBattleManager bossBattleManager;
	/// <summary>ボスイベントフラグ</summary>
	private bool bossEvent = false;

	/// <summary>画面サイズ 定数、1/n</summary>
	private Vector2 invScreen;
	/// <summary>時計が止まるま-でのポーズ</summary>
	private float timeStop;
	/// <summary>更新：ポーズ</summary>
	private bool updatePause = false;
	/// <summary>更新：中のポーズ</summary>
	private bool updateUnderPause = false;

	/// <summary>更新：オートリストのね</summary>
	private bool updateAuto = false;

	/// <summary>更新：イベンドリストのね</summary>
	private bool eventPause = false;

	/// <summary>キャラクターのユニークなID</summary>
	private int unitCurrentUniqueId;

	/// <summary>現在再生中の怪物行動</summary>
	private int emActionIdx;

	/// <summary>怪物行動のリスト</summary>
	private int emActionLen;

	/// <summary>視野Ver.2.11で実装された、背景を徐々に暗くしていく処理</summary>
	private BattleWipe wipe;

	/// <summary> HP回復エフェクト(24.02.16版で再生中か否か) </summary>
	private SpriteEffectController healEffect;

	/// <summary>バトル終了時のエフェクト</summary>
	private SpriteEffectController finishEffect;

	/// <summary>タッチしたバディ</summary>
	private CharacterUnit touchBuddyUnit;
	/// <summary>タッチしたバディの座標</summary>
	private Vector2 touchBuddyP = Vector2.zero;

	/// <summary>ダイアログ表示フラグ</summary>
	private bool isDialog;

	/// <summary>味方のHP表示</summary>
	private EntangledInt currentHP;
	/// <summary>味方のHP最大値表示</summary>
	private EntangledInt currentMaxHP;
	/// <summary>最大ダメージ</summary>
	private EntangledInt maxDamage;

	/// <summary>最大コンボ</summary>
	private EntangledInt maxCombo;

	/// <summary>タップの長押し時間</summary>
	private float touchHoldTime;

	/// <summary>ランダマイザ</summary>
	private Utility.RandomMT rMT;

	/// <summary>怪物のAIリスト</summary>
	UnitSpriteCreate.OrderInfo[] cachedAIOrderList = new UnitSpriteCreate.OrderInfo[0];

	/// <summary>タマチェンエフェクトのキャッシュ（24.02.16版で再生中のものかどうか） </summary>
	private SpriteEffectController chainHitEf;

	/// <summary>小突くのキャッシュ</summary>
	private Utility.RandomMT pushRMT;

	/// <summary> タマチェンエフェクト用 </summary>
	private int[] hitEfCount = new int[5];
	/// <summary> タマチェンエフェクト用 </summary>
	private int hitCount;

	/// <summary> プレイヤーアイコン背景領域 </summary>
	private Rect frontIconArea = new Rect(-75f, -75f, 150f, 150f);
	/// <summary> プレイヤーアイコン前面領域 </summary>
	private Rect backIconArea = new Rect(-42f, -48f, 84f, 96f);

	/// <summary> コラボプレフィックス </summary>
	private string _collaboPrefix = string.Empty;

	/// <summary> チーム表示黒板中央の調整値 </summary>
	private Vector3 centerTopScreenOffset = new Vector3(0, 187f, -10);

	/// <summary>
	/// ローディング時のエフェクトの関係上、SetActiveではなくEnabledで管理することから、すぐにEnabledにすると処理順の関係で停止するので一泊挟むためのフラグ
	/// </summary>
	private bool isBuddyChange;
	
	/// <summary>パーティー詳細中フラグ</summary>
	private bool isCharaDetail;
	
	/// <summary>シーン切り替えの為のロード時の進捗現在値</summary>
	private int loadProgressCurrent;

	/// <summary>視野Ver.2.11で実装された、背景を徐々に暗くするフラグ</summary>
	private bool blind;

	/// <summary>バトルの進行状況にかかわらず初期化時にマップ上のエフェクトや表示処理を初期化するためのアクション</summary>
	private static Action awi;

	private Queue<IEnumerator> loadQueue = new Queue<IEnumerator>();

	/// <summary>消失予定のオブジェクト一覧</summary>
	private BetterList<ILostData> lostObjects = new BetterList<ILostData>();
	/// <summary>開始時のタスク一覧</summary>
	private BetterList<ITask> startTasks = new BetterList<ITask>();
	/// <summary>タスク一覧</summary>
	private BetterList<ITask> taskList = new BetterList<ITask>();
	/// <summary>ドロップのレア度</summary>
	private int[] dropRares = new int[99];
	/// <summary>オンデマンド読込をまだしていないならtrue</summary>
	private bool ondemand = true;
	/// <summary>初回の切断チェックならtrue</summary>
	private bool isFirstDisconnectCheck = true;
	/// <summary>味方のボスブースト</summary>
	private BossBoostData friendBossBoost = new BossBoostData();
	/// <summary>相手のボスブースト</summary>
	private BossBoostData enemyBossBoost = new BossBoostData();
	/// <summary>同期を止める条件一覧</summary>
	private List<Func<bool>> syncStopper = new List<Func<bool>>();
	/// <summary>同期時の処理一覧</summary>
	private List<Action> syncActions = new List<Action>();
	/// <summary>ターン毎の乱数値</summary>
	private int turnRand = -1;
	/// <summary>行動管理</summary>
	private ActionManager actionMng = new ActionManager();
	/// <summary>マーカー管理</summary>
	private MarkerManager markerMng = new MarkerManager();
	/// <summary>タッチ管理</summary>
	private BattleTouchManager touchMng = new BattleTouchManager();
	/// <summary>ラベル管理</summary>
	private BattleLabelManager labelMng = new BattleLabelManager();
	/// <summary>ウェーブ管理</summary>
	private BattleWaveManager waveMng = new BattleWaveManager();
	/// <summary>交代管理</summary>
	private BattleChangeManager changeMng = new BattleChangeManager();
	/// <summary>クリア管理</summary>
	private BattleClearManager clearMng = new BattleClearManager();
	/// <summary>失敗管理</summary>
	private BattleFailedManager failedMng = new BattleFailedManager();
	/// <summary>画面管理</summary>
	private BattleScreenManager screenMng = new BattleScreenManager();
	/// <summary>時間管理</summary>
	private BattleTimeManager timeMng = new BattleTimeManager();
	/// <summary>ブースト管理</summary>
	private BattleBoostManager boostMng = new BattleBoostManager();
	/// <summary>アイテム管理</summary>
	private BattleItemManager itemMng = new BattleItemManager();
	/// <summary>コネクト管理</summary>
	private BattleConnectManager connectMng = new BattleConnectManager();
	/// <summary>シーン切り替えの為のロード時の進捗最大値</summary>
	private int loadProgressMax = 1;
	/// <summary>マップ管理</summary>
	private MapManager mapManager = new MapManager();
	
	/// <summary>幅調整パラメータ</summary>
	public float screenRate = 1f;

#region プロパティ

	/// <summary>取得：インスタンス</summary>
	public static GameManager instance { get { return GameManager._instance; } }
	/// <summary>取得：バトルシーンにある状態管理</summary>
	public GameReferenceContainer container {
		get { return _container; }
	}
	/// <summary>取得：ExternalData.instance</summary>
	public ExternalData ed { get { return ExternalData.instance; } }
	/// <summary>取得：CommonManager.instance</summary>
	public CommonManager cm { get { return CommonManager.instance; } }
	/// <summary>取得：AudiioManager.insntace</summary>
	public AudioManager audioMng { get { return AudioManager.instance; } }
	/// <summary>取得：BattlePageManager</summary>
	public BattlePageManager bpMng { get { return _bpMng; } }

	/// <summary>取得：バトルシーンのレイヤー値</summary>
	public int viewLayer { get; private set; }

	/// <summary>取得：マップ管理</summary>
	public MapManager mapMng { get { return mapManager; } }
	/// <summary> 取得：マップID </summary>
	public int mapIndex { get { return mapManager.mapIndex; } }

	/// <summary>中断復帰時に使う、最初からいたユニットのリスト</summary>
	public Net.CharaData[] interruptedStartUnits { get { return interruptedData == null ? null : interruptedData.startUnits; } }

	#region キャッシュ
	/// <summary>キャッシュ用Transform</summary>
	public Transform cachedTransform { get {
				if (!_cachedTransform) {
					_cachedTransform = base.transform;
				}
				return _cachedTransform;
			}}
	/// <summary>キャッシュ用GameObject</summary>
	public GameObject cachedGameObject { get {
				if (!_cachedGameObject) {
					_cachedGameObject = base.gameObject;
				}
				return _cachedGameObject;
			}}
	#endregion

	#region 見た目データ
	/// <summary>取得：ギミックのエフェクト表示用スプライトスタジオ</summary>
	public GimmickViewer gimmickView {
		get {
			if (_gimmickView) { return _gimmickView; }
			var config = new GimmickViewer.Config {
				parent = container.panelBgRoot,
				layer = viewLayer,
				renderQueue = renderQueue_bgPanel + 1,
			};
			return _gimmickView = GimmickViewer.Create(config);
		}
	}

	/// <summary>取得：背後のスプライトスタジオ </summary>
	private SpriteStudioForUnity.SSController backSprite {
		get {
			if (_backSprite) { return _backSprite; }
			_backSprite = CreateSSController(container.panelCenterRoot, 100);
			return _backSprite;
		}
	}
	/// <summary>取得：前面のスプライトスタジオ</summary>
	private SpriteStudioForUnity.SSController frontSprite {
		get {
			if (_frontSprite) { return _frontSprite; }
			_frontSprite = CreateSSController(container.panelCenterRoot, -100);
			return _frontSprite;
		}
	}

	/// <summary>画面サイズ(低性能端末対策済みの値)： 横 </summary>
	public float ScreenWidth { get { return SystemConfig.virtualScreenWidth; } }
	/// <summary>画面サイズ(低性能端末対策済みの値)： 縦</summary>
	public float ScreenHeight { get { return SystemConfig.virtualScreenHeight; } }

	/// <summary>除外ジェムリスト</summary>
	public Net.ExcludeDropGemData[] excludeGems {
		get {
			var e = new List<Net.ExcludeDropGemData>();
			return e.ToArray();
		}
	}
	/// <summary>除外ユニットリスト</summary>
	public Net.ExcludeDropUnitData[] excludeDrops {
		get {
			int len = ed.missionDrops.Count;
			List<uint>[] but_enemys = new List<uint>[len];
			for (int i = len - 1; 0 <= i; i--) {
				but_enemys[i] = new List<uint>(ed.missionDrops[i].enemy);
			}
			for (int i = dropsFloor.Count - 1; 0 <= i; i--) {
				but_enemys[dropsFloor[i]].Remove((uint)(drops[i] + 1));
			}

			var e = new List<Net.ExcludeDropUnitData>();
			for (int i = 0; i < len; i++) {
				var enemy = but_enemys[i];
				if (enemy.Count == 0) { continue; }
				var edata = new Net.ExcludeDropUnitData();
				edata.map_id = ed.missionDrops[i].map_id;
				edata.enemy = enemy.ToArray();
				e.Add(edata);
			}

			return e.ToArray();
		}
	}
	/// <summary>ギミックリストを列挙する</summary>
	private IEnumerable<IGimmick> getGimmickList {
		get {
			foreach (var g in gimmicks) {
				yield return g;
			}
		}
	}


	/// <summary>取得：画面サイズの縦逆数</summary>
	public float invHeight { get { return invScreen.y; } }
	/// <summary>取得：画面サイズの横逆数</summary>
	public float invWidth { get { return invScreen.x; } }
	/// <summary>取得：コラボのプレフィックス</summary>
	public string collaboPrefix { get { return _collaboPrefix; } }

#region 描画系譜優先順
	/// <summary>取得：背景の描画優先順</summary>
	public int renderQueue_bgPanel { get; private set; }
	/// <summary>取得：キャラの描画優先順 上</summary>
	public int renderQueue_centerPanel { get; private set; }
	/// <summary>取得：その他</summary>
	public int renderQueue_topPanel { get; private set; }
	/// <summary>取得：HPとか押せるやつ</summary>
	public int renderQueue_hudUnderPanel { get; private set; }
	/// <summary>取得：ポーズとか</summary>
	public int renderQueue_hudPanel { get; private set; }
	/// <summary>取得：ユニットパネルの描画優先順</summary>
	public int renderQueue_unitPanel { get; private set; }
#endregion
	/// <summary>取得：バトルモード</summary>
	public GameConfig.BattleMode battleMode { get; private set; }
	/// <summary>取得：PvPは3</summary>
	public int unitPvPLength { get; private set; }

	/// <summary>取得：最大コンボ</summary>
	public int getMaxCombo { get { return Mathf.Max(1, maxCombo.Value); } }
	/// <summary>取得：現在のターン</summary>
	public int getTurn { get { return Mathf.Max(1, process.turn); } }
	/// <summary>取得：終了コード</summary>
	public ResultCode resultCode { get { return process.resultCode; } }
	/// <summary>取得：一度以上おんでまんど読込をしたならtrue</summary>
	public bool isAlreadyOndemand { get { return !ondemand; } }
	/// <summary>取得/設置：降参</summary>
	public bool isSendGiveUp {
		get { return sendedGiveup; }
		set { sendedGiveup = value; }
	}

	/// <summary>現在のフェーズ</summary>
	public Phase GetPhase {
		get {
			return process != null ? process.phase : Phase.INITIALIZE;
		}
	}
#endregion
#endregion

#region メソッド(キャラクターリスト)
	/// <summary>全キャラクターを返す</summary>
	/// <returns>全員</returns>
	IEnumerable<CharacterUnit> GetAllUnits() {
		return __getUnits__(GetAllMyUnits(), GetAllEmUnits());
	}
	/// <summary>生きている全キャラクターを返す</summary>
	/// <returns>生きている全員</returns>
	IEnumerable<CharacterUnit> GetAliveAllUnits() {
		return __getUnits__(GetMyUnits(), GetEmUnits());
	}
	/// <summary>生きている自分側キャラクターを返す</summary>
	IEnumerable<CharacterUnit> GetMyUnits() {
		foreach (var u in GameManager.BuddyUnit.GetMountUnits(process?.deck, true)) { yield return u; }
	}
	/// <summary>自分側キャラクターを返す</summary>
	IEnumerable<CharacterUnit> GetAllMyUnits() {
		foreach (var u in GameManager.BuddyUnit.GetMountUnits(process?.deck, false)) { yield return u; }
	}
	/// <summary>相手キャラクターを返す</summary>
	IEnumerable<CharacterUnit> GetEmUnits() {
		if (process == null) { yield break; }
		foreach (var u in process.enemies.Where(u => u.isAlive)) { yield return u; }
	}
	/// <summary>全相手ユニットを返す</summary>
	IEnumerable<CharacterUnit> GetAllEmUnits() {
		if (process == null) { yield break; }
		foreach (var u in process.enemies) { yield return u; }
	}
	/// <summary>前にいる自分チームを返す</summary>
	IEnumerable<CharacterUnit> GetFrontUnits() {
		return process != null ?
			GameManager.BuddyUnit.GetFrontUnits(process.deck, process.deck2) :
			GameManager.BuddyUnit.GetFrontUnits();
	}
	/// <summary>後ろにいる自分チームを返す</summary>
	IEnumerable<CharacterUnit> GetBackUnits() {
		return process != null ?
			GameManager.BuddyUnit.GetBackUnits(process.deck, process.deck2) :
			GameManager.BuddyUnit.GetFrontUnits();
	}

	/// <summary>全自分チームのキャラクタープレートを返す</summary>
	IEnumerable<CharacterUnit> GetAllMyUnitPlate() {
		return GameManager.BuddyUnit.GetBuddyUnits(process?.deck);		
	}

	/// <summary>全相手チームのキャラクタープレートを返す</summary>
	IEnumerable<CharacterUnit> GetAllEmUnitPlate() {
		return GameManager.BuddyUnit.GetBuddyUnits(process?.deck2);
	}

	/// <summary>複数渡されたIEumerableを結合して返す</summary>
	/// <param name="routs">IEumerable</param>
	/// <returns>IEumerableを結合して返す</returns>
	IEnumerable<CharacterUnit> __getUnits__(params IEnumerable<CharacterUnit>[] routs) {
		foreach (var rout in routs) {
			foreach (var u in rout) { yield return u; }
		}
	}
#endregion

	/// <summary>リリース時は自動的に消えます  GameManager#DetailLog 才能マップログ用</summary>
	/// <param name="log">ログ</param>
	[System.Diagnostics.Conditional("DEBUG_ROM"),
		System.Diagnostics.Conditional("CHECK_ROM"),
		System.Diagnostics.Conditional("STAGING_ROM")]
	public void debugPublic_Addlog(string log) {
#if DEBUG_ROM
		mapManager.AddLog(log);
#endif
	}

#region 乱数元
	/// <summary>倍精度浮動小数点数乱数 のインスタンスを作る</summary>
	/// <returns>倍精度浮動小数点数乱数 のインスタンス</returns>
	public Utility.RandomMT CreateMT() {
		return new Utility.RandomMT(rMT.GenrandInt32());
	}

	/// <summary>0から指定した値(min以上max-1以下)のランダムな値を返す</summary>
	/// <param name="min">最小値</param>
	/// <param name="max">最大値</param>
	/// <returns>最小値を返す、範囲指定おかしい場合は最小値を返します</returns>
	public int RandomRange(int min, int max) {
		int n = min;
		if (min < max) {
			n = rMT.Next(min, max);
		}
		return n;
	}
	/// <summary>0から指定した値(minf以上maxf-1以下)のランダムな値を返す</summary>
	/// <param name="min">最小値</param>
	/// <param name="max">最大値</param>
	public float RandomRange(float min, float max) {
		float n = min + (rMT.NextFloat() * (max - min));
		return n;
	}

	/// <summary>0以上1未満のランダムな値を返す[0, 1]</summary>
	public float RandomValue {
		get {
			var value = rMT.NextFloat();
			return value;
		}
	}
	/// <summary>bool値をランダムで返す</summary>
	/// <returns>bool</returns>
	public bool RandomBool {
		get {
			var b = rMT.NextBool();
			return b;
		}
	}

	/// <summary>前回引いた乱数が確率内ならtrueを返し、次の乱数を引きます</summary>
	/// <param name="rate">確率(0～1)</param>
	public bool IsTurnRandCheck(float rate = 0f) {
		int v = turnRand;
		turnRand = RandomRange(0, 10000);
		return v < (int)(rate * 10000f);
	}
#endregion

#region 座標変換
	/// <summary>画面情報を使って、座標がエリア外になったら補正して返します</summary>
	/// <param name="position">座標</param>
	/// <returns>補正後の座標</returns>
	static Vector2 PositionToInMapArea(Vector2 position) {
		Rect area = mapArea;
		area.x -= SystemConfig.virtualScreenWidth * 0.5f;
		area.y -= SystemConfig.virtualScreenHeight * 0.5f;
		position.x = Mathf.Clamp(position.x, area.xMin, area.xMax);
		position.y = Mathf.Clamp(position.y, area.yMin, area.yMax);
		return position;
	}

	/// <summary>MapPositionからMapPositionに移動した際に、移動可能距離を返す</summary>
	/// <param name="unit">キャラクターの座標系を使用する</param>
	/// <param name="basePoint">基準ポイント</param>
	/// <returns>移動後の座標</returns>
	Vector2 MoveAreaPoint(CharacterUnit unit, Vector2 basePoint) {
		Vector2 position = unit.mapPosition;
		return PositionToInMapArea(position + container.map.MoveCircle(
			position + halfScreen + GameUtility.cMapGridOffset,
			basePoint - position,
			unit.radius));
	}

	/// <summary>マップ座標をエリア中心基準の座標に変換する</summary>
	/// <param name="position">マップ座標</param>
	/// <returns>エリア中心基準の座標</returns>
	static Vector2 MapToAreaCenter(Vector2 position) {
		position.x += -SystemConfig.virtualScreenWidth * 0.5f + mapArea.x;
		position.y += -SystemConfig.virtualScreenHeight * 0.5f + mapArea.y;
		return position;
	}

	/// <summary>エリア中心基準の座標をマップ座標に変換する</summary>
	/// <param name="position">エリア中心基準の座標</param>
	/// <returns>マップ座標</returns>
	static Vector2 AreaCenterToMap(Vector2 position) {
		position.x -= -SystemConfig.virtualScreenWidth * 0.5f + mapArea.x;
		position.y -= -SystemConfig.virtualScreenHeight * 0.5f + mapArea.y;
		return position;
	}

	/// <summary>AreaCenterToMapの座標を（マップ内での）グリッド座標に変換する</summary>
	/// <param name="position">現在の座標</param>
	/// <returns>グリッドの座標（x: 列数(0 ~ 22), y: 行数(0 ~ 22) アイテムなどはこの座標から+1される）</returns>
	static IVector2 AreaCenterToMapGrid(Vector2 position) {
		position.x -= -SystemConfig.virtualScreenWidth * 0.5f + mapArea.x;
		position.y -= -SystemConfig.virtualScreenHeight * 0.5f + mapArea.y;
		int x = ((int)(position.x / 1.171875f) + 32) / 32;
		int y = ((int)(position.y / 1.640625f)) / 32;
		return new IVector2(x, y);
	}

	/// <summary>配置用の座標を返す</summary>
	/// <param name="iStatus">配置ステータス</param>
	/// <returns>配置用座標</returns>
	private Vector2 SetItemPoint(BattleItemManager.ItemStatus iStatus) {
		int gridX = iStatus.x;
		int gridY = iStatus.y;
		int ignore = 1;
		// ランダムここから、1つランダムか否かで処理を分ける
		if (iStatus.randPos) {
			// ランダムは範囲を指定する
			int ignoreCount = 0;
			List<IVector2> listIgnore = new List<IVector2>();
			for (int y = ignore; y < 22 - ignore; ++y) {
				for (int x = ignore; x < 22 - ignore; ++x) {
					if (!IsHitItemOnMap(x, y)) {
						listIgnore.Add(new IVector2(x, y));
						ignoreCount++;
					}
				}
			}
			// 既存アイテムポジションから、重複除外作業
			int ct = 0;
			List<IVector2> listItemmGird = new List<IVector2>();
			foreach (BattleFieldItem iItem in itemMng) {
				// AreaCenterToMapGridの関数を使って、アイテムの位置をグリッドの位置に変換
				listItemmGird.Add(AreaCenterToMapGrid(iItem.mapPosition));
				ct++;
			}
			int removeCount = 0;
			listIgnore.RemoveAll((pos) => {
				foreach (IVector2 listPos in listItemmGird) {
					if (listPos.x == pos.x && listPos.y == pos.y) {
						++removeCount;
						return true;
					}
				}
				return false;
			});
			// 候補が残っているならランダムで位置を決める
			if (0 < listIgnore.Count) {
				IVector2 randomPos = listIgnore[RandomRange(0, listIgnore.Count)];
				gridX = randomPos.x * 32;
				gridY = randomPos.y * 32;
			}
		}
		// グリッド座標からマップ座標に変換する
		return MapToAreaCenter(new Vector2((gridX - 32) * 1.171875f, gridY * 1.640625f));
	}

	#endregion
	/// <summary>指定したマス目がマップの当たり判定に掛かっているかを判定する</summary>
	private bool IsHitItemOnMap(int x, int y) {
		int sizeGrid = 64;
		int gridX = x * 32 / sizeGrid; // 切り捨てる
		int gridY = y * 32 / sizeGrid; // 切り捨てる
		return container.map.isHit(gridX, gridY);
	}

#region ポーズ関連
	/// <summary>更新をポーズ中か</summary>
	/// <returns>ポーズならtrue</returns>
	public bool IsUpdatePause() {
		if (updatePause == false) { return false; }
		return process.isNetwork == false;
	}

	/// <summary>更新のポーズ状態を変更する</summary>
	/// <param name="pause">ポーズならtrue</param>
	private void SetUpdatePause(bool pause) {
		updatePause = pause;
		actionMng.ActionPauseUpdate(IsUpdatePause());
	}
	#endregion

	/// <summary>ドロップが出現する場所</summary>
	/// <returns>世界座標</returns>
	public Vector2 GetDropPoint() {
		return (Vector2) (_container.dropRoot.position * (SystemConfig.virtualScreenHeight * 0.5f));
	}

	/// <summary>バディユニット（味方ユニット）を作る</summary>
	/// <typeparam name="T">ユニットの派生型</typeparam>
	/// <param name="parentFrame">親トランスフォーム</param>
	/// <param name="isBackCreate">背面に出現するならtrue</param>
	/// <returns>バディユニット（味方ユニット）</returns>
	private BuddyUnit CreateBuddyUnit<T>(Transform parentFrame, bool isBackCreate = true) where T : CharacterUnit {
		BuddyUnit buddy = new BuddyUnit();

		// ユニットの背面（フレーム・雲）やユニット背面のHPゲージ
		buddy.frame = Instantiate(container.unitBattleGaugeFramePrefab) as UnitBattleGuageFrame;
		buddy.frame.cachedTransform.parent = parentFrame;
		buddy.frame.cachedTransform.localPosition = Vector3.zero;
		buddy.frame.cachedTransform.localScale = Vector3.one;
		buddy.frame.SetCloudParent(parentFrame);

		// ユニット前面のHPゲージ
		UnitBattleGuage battleGuage = Instantiate(container.unitBattleGuagePrefab) as UnitBattleGuage;
		CharacterUnit unit = battleGuage.cachedGameObject.AddComponent<T>();
		battleGuage.cachedTransform.parent = buddy.frame.cachedTransform;
		GameUtility.SetTransFakeIdentity(battleGuage.cachedTransform, parentFrame);
		battleGuage.cachedTransform.localScale = Vector3.one;

		buddy.front = buddy.startFront = unit;
		unit.SetBattleGauge(buddy, battleGuage, buddy.frame);
		unit.SetCurrentBuddy(buddy);

		if (isBackCreate) {
			// ユニット背面のHPゲージ
			battleGuage = Instantiate(container.unitBattleGuagePrefab) as UnitBattleGuage;
			unit = battleGuage.cachedGameObject.AddComponent<T>();
			battleGuage.cachedTransform.parent = buddy.frame.cachedTransform;
			GameUtility.SetTransFakeIdentity(battleGuage.cachedTransform, buddy.frame.underFrame);
			battleGuage.cachedTransform.localScale = Vector3.one * 0.64f;

			buddy.back = buddy.startBack = unit;
			unit.SetBattleGauge(buddy, battleGuage, buddy.frame);
			unit.SetCurrentBuddy(buddy);
		}

		buddy.Setup();
		return buddy;
	}

	/// <summary>スプライトスタジオを作る</summary>
	/// <param name="parent">親トランスフォーム</param>
	/// <returns>スプライトスタジオ</returns>
	private SpriteStudioForUnity.SSController CreateSSController(Transform parent, float depth) {
		var ssCtrl = new GameObject("ssCtrl", typeof(SpriteStudioForUnity.SSController)).GetComponent<SpriteStudioForUnity.SSController>();
		ssCtrl.cachedTransform.parent = parent;
		ssCtrl.cachedTransform.localPosition = Vector3.zero;
		ssCtrl.cachedTransform.localRotation = Quaternion.identity;
		ssCtrl.cachedTransform.localScale = Vector3.one;
		ssCtrl.SetLayer(viewLayer);
		ssCtrl.depth = depth;
		return ssCtrl;
	}

	/// <summary>UISpriteを作る</summary>
	/// <param name="parent">親トランスフォーム</param>
	/// <returns>名無しUISprite</returns>
	private UISprite CreateUISprite(Transform parent) {
		UISprite sprite = Instantiate(container.battlePrefab) as UISprite;
		sprite.cachedGameObject.SetActive(false);
		sprite.cachedTransform.parent = parent;
		sprite.cachedTransform.localScale = Vector3.one;
		return sprite;
	}
	/// <summary>テクスチャを作る</summary>
	/// <param name="parent">親トランスフォーム</param>
	/// <param name="startActive">初期状態</param>
	/// <returns>名無しテクスチャ</returns>
	private UITexture CreateUITexture(Transform parent, bool startActive) {
		UITexture texture = new GameObject("texture", typeof(UITexture)).GetComponent<UITexture>();
		if (!startActive) {
			texture.cachedGameObject.SetActive(false);
		}
		texture.cachedTransform.parent = parent;
		texture.cachedGameObject.layer = viewLayer;
		texture.cachedTransform.localScale = Vector3.one;
		return texture;
	}
	/// <summary>アイテムのスプライトを作る</summary>
	/// <returns>アイテムのスプライト</returns>
	private UISprite CreateItemSprite() {
		UIPanel panel = new GameObject("itemPanel", typeof(UIPanel)).GetComponent<UIPanel>();
		panel.cachedTransform.parent = container.panelCenterRoot;
		panel.cachedTransform.localPosition = Vector3.zero;
		panel.cachedTransform.localScale = Vector3.one;
		panel.cachedTransform.localRotation = Quaternion.identity;
		panel.cachedGameObject.layer = 12;
		panel.renderQueue = UIPanel.RenderQueue.Explicit;
		panel.startingRenderQueue = renderQueue_centerPanel;
		panel.generateNormals = true;
		return CreateUISprite(panel.cachedTransform);
	}
	/// <summary>共通スプライトを作る</summary>
	/// <param name="parent">親</param>
	/// <returns>スプライトの中身が空なので名無しに見えます</returns>
	private UISprite CreateCommonUISprite(Transform parent) {
		UISprite sprite = CreateUISprite(parent);
		sprite.atlas = container.commonAtlasPrefab;
		return sprite;
	}

	/// <summary>矢印UISpriteを作る</summary>
	/// <param name="parent">親</param>
	/// <param name="spriteName">矢印の向きを指定</param>
	/// <returns>矢印UISprite</returns>
	private UISprite CreateUIArrow(Transform parent, string spriteName) {
		UISprite sprite = CreateUISprite(parent);
		sprite.spriteName = spriteName;
		sprite.pivot = UIWidget.Pivot.Left;
		sprite.type = UIBasicSprite.Type.Sliced;
		return sprite;
	}
	/// <summary>UIRangeBlockを作る</summary>
	/// <param name="panel">パネル設定</param>
	/// <returns>攻撃範囲ブロック</returns>
	private BattleRangeBlock CreateUIRangeBlock(UIPanel panel, int renderQueue) {
		BattleRangeBlock b = Instantiate(container.rangeBlockPrefab) as BattleRangeBlock;
		b.cachedGameObject.SetActive(false);
		b.renderQueue = renderQueue + 5;
		b.cachedGameObject.layer = panel.cachedGameObject.layer;
		GameUtility.SetTransIdentity(b.cachedTransform, panel.cachedTransform);
		return b;
	}
	/// <summary>共通ラベルを作る</summary>
	/// <param name="parent">親</param>
	/// <returns>共通ラベル</returns>
	private UILabel CreateUILabel(Transform parent) {
		UILabel label = Instantiate(container.commonLabelPrefab) as UILabel;
		label.cachedGameObject.SetActive(false);
		label.cachedTransform.parent = parent;
		label.cachedTransform.localScale = Vector3.one;
		return label;
	}

	/// <summary>フィールドスキルのラベルを作る</summary>
	/// <param name="parent">親</param>
	/// <returns>フィールドスキルのラベル</returns>
	private UILabel CreateFieldSkillLabel(Transform parent) {
		UILabel label = Instantiate(container.fieldSkillLabelPrefab) as UILabel;
		label.cachedGameObject.SetActive(false);
		label.cachedTransform.parent = parent;
		label.cachedTransform.localScale = Vector3.one;
		// スキルラベルを前面に出すために深度を上げる
		label.depth += 10;
		return label;
	}

	/// <summary>コネクトポイントのラベルを作る</summary>
	/// <param name="parent">親</param>
	/// <returns>コネクトポイントのラベル</returns>
	private UILabel CreateConnectLabel(Transform parent) {
		UILabel label = Instantiate(container.connectLabelPrefab) as UILabel;
		label.cachedGameObject.SetActive(false);
		label.cachedTransform.parent = parent;
		label.cachedTransform.localScale = Vector3.one;
		// ラベルを前面に出すために深度を上げる
		label.depth += 10;
		return label;
	}

	/// <summary>スキル発動時の背景の黒板を作る</summary>
	/// <returns>スキル発動時の背景の黒板</returns>
	private UITexture CreateWhiteBoard() {
		UITexture board = CreateUITexture(container.panelHudUnderRoot, true);
		board.mainTexture = Texture2D.whiteTexture;
		board.depth = -1000;
		board.shader = Shader.Find("CYTELOR/Custom/ParticleVtxColor");
		float longSide = Mathf.Max((float)Screen.height / (float)Screen.width,
								   SystemConfig.virtualScreenHeight / SystemConfig.virtualScreenWidth)
							 * SystemConfig.virtualScreenWidth;
		board.width = (int)longSide;
		board.height = (int)longSide;
		board.cachedGameObject.SetActive(true);
		return board;
	}
	/// <summary>ギミックのエフェクトを作る</summary>
	/// <param name="mapGimmickId">マップギミックのID</param>
	/// <param name="mapPosition">マップ座標</param>
	/// <returns>ギミックのエフェクト表示用MapObj</returns>
	private MapObjSort CreateGimmickEffect(int mapGimmickId, Vector2 mapPosition) {
		MapObjSort mapObj = container.mapObjSortSpriteStudioPrefab.Instantiate<MapObjSort>(container.mapInCharaRoot);
		mapObj.mapGimmickId = mapGimmickId;
		mapObj.layer = MapObj.Layer.BackSort;
		mapObj.format = MapObj.Format.SpriteStudio;
		mapObj.cachedGameObject.SetLayerRecursively(viewLayer);
		mapObj.cachedTransform.localScale = Vector3.one;
		{ // 座標
			Vector3 position = mapObj.mapPosition = mapPosition;
			position.y = -position.y;
			position.z = position.y * invHeight * 100f;
			if (GameUtility.mirrorWorld) {
				position.x = -position.x;
			}
			mapObj.cachedTransform.localPosition = position;
		}
		{ // エフェクト
			SpriteEffectController effect = esc.CreateGimmickEffect(mapGimmickId);
			if (effect) {
				mapObj.effect = effect;
				effect.cachedTransform.parent = mapObj.transform;
				effect.cachedTransform.localPosition = Vector3.zero;
				effect.cachedTransform.localScale = Vector3.one;
				effect.SetLayer(viewLayer);
				effect.SetRenderQueue(renderQueue_centerPanel);
				effect.SetActive(true);
				effect.SetNoCache();

				SpriteStudioForUnity.SSPart ssPart = effect.GetBoneNode("node");
				if (ssPart) {
					ssPart.cachedGameObject.SetActive(false);
				}

				effect.SendConstroller(SSControllerMapTransfer);

				int effectId = 0;
				effect.PlayEffectLabelNext(ref effectId, true, true);
			}
			mapManager.mapObjGimmicks.Add(mapObj);
			return mapObj;
		}
	}
}
