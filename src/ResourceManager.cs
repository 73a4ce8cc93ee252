/*
 * Resident singleton that turns loaded assets into runtime data and objects, and releases them
 * again. Loaders take an Object from the caller and read it as TextAsset JSON through LoadList,
 * LoadObject or LoadJson, or as a prefab component through LoadComponent. They then return the
 * result or store it in a public field. Apart from LoadSetHelperData, each returns an empty result
 * rather than null for a missing or empty asset. Textures are kept by type, name or image id,
 * banners and icons go into TextureCombiner instances keyed by the trailing number of the file
 * name, and DestroyResourceDataInfo with clearCaches drops all of it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// リソースの生成と解放を受け持つ常駐マネージャー
/// プレハブ(またはそのパス)からの生成、テクスチャからのマテリアル生成、読み込んだアトラスの解放を行う。
/// </summary>
public class ResourceManager : SingleObject<ResourceManager>
{
	/// <summary>マテリアルのシェーダー形式</summary>
	public enum ShaderFormat {
		RGBA,	//!< 透過あり
		RGB,	//!< 透過なし
	}

	/// <summary>
	/// CreateMaterial passes these to Shader.Find. The transparent colored shader is the default;
	/// the plain texture shader is used for opaque materials.
	/// </summary>
	const string SHADER_RGBA = "Unlit/Transparent Colored";
	const string SHADER_RGB = "Unlit/Texture";

	/// <summary>アセットバンドルから読み込んだアトラス(番号ごと)</summary>
	Dictionary<int, List<Material>> assetbundledAtlases = new Dictionary<int, List<Material>>();

	#region 生成
	/// <summary>
	/// Resources のパスにあるプレハブから生成する
	/// </summary>
	public static T CreateObject<T>(string _path) where T : Component {
		// The path is relative to a Resources folder and has no extension. An asset that isn't a
		// GameObject becomes null through the `as` cast.
		return CreateObject<T>(Resources.Load(_path) as GameObject);
	}

	/// <summary>
	/// プレハブから生成して T を返す。_parent があればその子にして位置 0・拡大 1 に揃える。
	/// </summary>
	public static T CreateObject<T>(GameObject _prefab, Transform _parent = null) where T : Component {
		// GetComponent looks only at the clone's root object, so T must sit on the prefab root.
		return CreateObject(_prefab, _parent).GetComponent<T>();
	}

	public static T CreateObject<T>(GameObject _prefab, Transform _parent, Vector3 _localPosition) where T : Component {
		T obj = CreateObject<T>(_prefab, _parent);
		// This runs after CreateObject has reset the local position to zero under the parent, so
		// this value wins.
		obj.transform.localPosition = _localPosition;
		return obj;
	}

	public static T CreateObject<T>(GameObject _prefab, Transform _parent, Vector3 _localPosition, Vector3 _localScale) where T : Component {
		T obj = CreateObject<T>(_prefab, _parent, _localPosition);
		obj.transform.localScale = _localScale;
		return obj;
	}

	/// <summary>
	/// プレハブから生成する。_parent があればその子にして位置 0・拡大 1・親のレイヤーに揃える。
	/// </summary>
	public static GameObject CreateObject(GameObject _prefab, Transform _parent = null) {
		GameObject obj = (GameObject)Instantiate(_prefab);
		if (_parent != null) {
			// Setting transform.parent keeps the world position. The local position and scale are
			// therefore reset right after, placing the clone at the parent's origin at scale 1.
			obj.transform.parent = _parent;
			obj.transform.localPosition = Vector3.zero;
			obj.transform.localScale = Vector3.one;
			// Only the root object takes the parent's layer; children keep the layers from the
			// prefab.
			obj.layer = _parent.gameObject.layer;
		}
		return obj;
	}
	#endregion

	#region マテリアル
	/// <summary>
	/// テクスチャを貼ったマテリアルを作る
	/// </summary>
	public static Material CreateMaterial(Texture _texture, ShaderFormat _format = ShaderFormat.RGBA) {
		// Only RGB selects the opaque shader; every other value takes the transparent one.
		Material material = new Material(Shader.Find(_format == ShaderFormat.RGB ? SHADER_RGB : SHADER_RGBA));
		material.mainTexture = _texture;
		return material;
	}

	/// <summary>
	/// 透過なしのマテリアルを作る
	/// </summary>
	public static Material CreateMaterialRGB(Texture _texture) {
		return CreateMaterial(_texture, ShaderFormat.RGB);
	}
	#endregion

	#region 解放
	/// <summary>
	/// アセットバンドルから読み込んだアトラスを番号に登録する(UnloadAssetbundledAtlases で解放される)
	/// </summary>
	public void AddAssetbundledAtlas(int _atlasId, Material _material) {
		List<Material> list;
		// Several materials can share one atlas id. The first add creates the list and later adds
		// append, duplicates included.
		if (!assetbundledAtlases.TryGetValue(_atlasId, out list)) {
			list = new List<Material>();
			assetbundledAtlases.Add(_atlasId, list);
		}
		list.Add(_material);
	}

	/// <summary>
	/// 番号のアトラスを全て解放する
	/// </summary>
	public void UnloadAssetbundledAtlases(int _atlasId) {
		List<Material> list;
		// An id never added is a no-op. After unloading, the id is removed, so a second call does
		// nothing.
		if (assetbundledAtlases.TryGetValue(_atlasId, out list)) {
			foreach (Material material in list) {
				UnloadAssetBundleMaterial(material);
			}
			assetbundledAtlases.Remove(_atlasId);
		}
	}

	/// <summary>
	/// アセットバンドルから読み込んだマテリアルをテクスチャごと解放する
	/// </summary>
	public void UnloadAssetBundleMaterial(Material _material) {
		if (_material == null) {
			return;
		}
		if (_material.mainTexture != null) {
			// Resources.UnloadAsset frees the texture itself. Any other material still pointing at
			// it loses its image, so only pass materials whose texture nothing else uses.
			Resources.UnloadAsset(_material.mainTexture);
		}
		Destroy(_material);
	}

	/// <summary>
	/// 参照されていないアセットを解放する
	/// </summary>
	public void UnloadUnusedAssets() {
		// Resources.UnloadUnusedAssets runs asynchronously. The returned operation is not kept, so
		// the unloading may finish after this method returns.
		Resources.UnloadUnusedAssets();
	}
	#endregion

	#region 言語
	/// <summary>翻訳文字列(ID → 文字列)。LoadLanguageString が言語データから入れる</summary>
	public Dictionary<string, string> getLanguageString = new Dictionary<string, string>();

	Dictionary<int, LanguageListAsset.LanguageAssetData> languageList;

	/// <summary>
	/// 言語の一覧(ID → 言語)。初めて使う時に Resources の言語リストから読む(無ければ空)
	/// </summary>
	public Dictionary<int, LanguageListAsset.LanguageAssetData> getLanguageList {
		get {
			// Built once on first access. A missing asset leaves an empty dictionary that stays
			// cached until DestroyResourceDataInfo sets the field back to null.
			if (languageList == null) {
				languageList = new Dictionary<int, LanguageListAsset.LanguageAssetData>();
				LanguageListAsset asset = LoadComponent<LanguageListAsset>(Resources.Load(GetResourcesPath(LanguageListAsset.GetAssetPath())));
				if (asset != null) {
					foreach (LanguageListAsset.LanguageAssetData data in asset.list) {
						// With duplicate ids, the first entry in the asset's list wins.
						if (!languageList.ContainsKey(data.id)) {
							languageList.Add(data.id, data);
						}
					}
				}
			}
			return languageList;
		}
	}

	/// <summary>
	/// 翻訳文字列のテキストを読み、ID ごとの文字列(複数行は改行で結合)を getLanguageString に入れる。
	/// 形は LanguageStringAsset のソースの TSV(ID・行数・文字列、続きの行は ID が空)
	/// </summary>
	public void LoadLanguageString(Object _asset) {
		TextAsset text = _asset as TextAsset;
		if (text == null) {
			return;
		}
		LanguageStringPrefix lsp = new LanguageStringPrefix();
		// Removing every \r before splitting on \n accepts both CRLF and LF files. Columns beyond
		// the third are ignored.
		foreach (string row in text.text.Replace("\r", string.Empty).Split('\n')) {
			string[] columns = row.Split('\t');
			if (columns.Length < 3) {
				continue;
			}
			LanguageString ls = new LanguageString();
			ls.id = columns[0];
			// A line count that isn't a number leaves lines at 0, because int.TryParse sets its
			// out value to 0 on failure.
			int.TryParse(columns[1], out ls.lines);
			ls.languageString = columns[2];
			lsp.lss.Add(ls);
		}
		lsp.CreateDictionaryIndex();
		// Each id present in this text overwrites its entry. Ids from earlier loads that are
		// absent here keep their old strings.
		foreach (string id in lsp.dicIndex.Keys) {
			getLanguageString[id] = lsp.GetCombinedString(id);
		}
	}

	/// <summary>
	/// エディタのアセットのパス("Assets/SourceResources/…/名前.prefab")を Resources のパスにする
	/// </summary>
	static string GetResourcesPath(string _assetPath) {
		const string ROOT = "Assets/SourceResources/";
		// Example: "Assets/SourceResources/Data/List.prefab" loses the root and the extension and
		// becomes "Data/List", the form Resources.Load takes.
		string path = _assetPath.StartsWith(ROOT) ? _assetPath.Substring(ROOT.Length) : _assetPath;
		int dot = path.LastIndexOf('.');
		// dot > 0 leaves a path with no dot, or whose only dot is the first character, unchanged.
		return dot > 0 ? path.Substring(0, dot) : path;
	}
	#endregion

	#region データの読み込み
	/// <summary>
	/// 読んだアセット(プレハブ)の T を返す。空のアセットや別の型なら null
	/// </summary>
	static T LoadComponent<T>(Object _asset) where T : Component {
		// Accepts a GameObject asset, or a Component asset whose GameObject is used; anything else
		// yields null.
		GameObject go = _asset as GameObject;
		if (go == null) {
			Component component = _asset as Component;
			go = component != null ? component.gameObject : null;
		}
		return go != null ? go.GetComponent<T>() : null;
	}

	/// <summary>
	/// マスターデータのテキスト(データの JSON 配列)を読む。空のアセットなら空のリスト
	/// </summary>
	static List<T> LoadList<T>(Object _asset) {
		TextAsset text = _asset as TextAsset;
		if (text == null || string.IsNullOrEmpty(text.text)) {
			return new List<T>();
		}
		// The ?? turns a null parse result into an empty list, so LoadList never returns null.
		return text.text.ListJsonUtilityToObject<T>() ?? new List<T>();
	}

	/// <summary>
	/// マスターデータのテキスト(データ1つの JSON)を読む。空のアセットなら新しい T
	/// </summary>
	static T LoadObject<T>(Object _asset) where T : new() {
		TextAsset text = _asset as TextAsset;
		if (text == null || string.IsNullOrEmpty(text.text)) {
			return new T();
		}
		T data = text.text.JsonUtilityToObject<T>();
		// A null parse result gives a fresh T from its parameterless constructor, so LoadObject
		// never returns null either.
		return data != null ? data : new T();
	}

	/// <summary>円(攻撃範囲)の ID ごとのデータ</summary>
	public Dictionary<uint, CircleData> circleDatas = new Dictionary<uint, CircleData>();
	/// <summary>AI の ID ごとの行動パターン</summary>
	public Dictionary<int, AIPattern.AIPatternList> aiDatas = new Dictionary<int, AIPattern.AIPatternList>();
	/// <summary>チュートリアルの全ステップ</summary>
	public List<TutorialData> tutorialDataList;

	/// <summary>バディスキル: バイナリ(テキスト)か、スキル一覧のプレハブ</summary>
	public List<PassiveSkill> LoadBuddySkillList(Object _asset, bool _useBin) {
		return LoadPassiveSkills(_asset, _useBin);
	}

	/// <summary>フィールドスキル: バイナリ(テキスト)か、スキル一覧のプレハブ</summary>
	public List<PassiveSkill> LoadFieldSkillList(Object _asset, bool _useBin) {
		// Field skills differ from buddy skills only by passing true for _circleId, which
		// PassiveSkillList.Import receives.
		return LoadPassiveSkills(_asset, _useBin, true);
	}

	/// <summary>ユニットの一覧(ユニットのマスター)</summary>
	public List<Unit> LoadUnitList(Object _asset, bool _useBin) {
		return LoadList<Unit>(_asset);
	}

	/// <summary>術・奥義の一覧</summary>
	public List<Skill> LoadSkillList(Object _asset, bool _useBin) {
		return LoadList<Skill>(_asset);
	}

	/// <summary>バイナリの形はスキルのシート(タブ区切り)のテキストで、PassiveSkillList.Import で読む(フィールドスキルは円の ID も)</summary>
	List<PassiveSkill> LoadPassiveSkills(Object _asset, bool _useBin, bool _circleId = false) {
		if (_useBin) {
			TextAsset text = _asset as TextAsset;
			List<string> errors = new List<string>();
			// A non-text asset on this path gives an empty list with no warning. Parse problems
			// come back in errors and are only logged, so the skills that did parse are still
			// returned.
			List<PassiveSkill> skills = (text != null) ? PassiveSkillList.Import(text.text, ref errors, _circleId) : new List<PassiveSkill>();
			foreach (string error in errors) {
				Debug.LogWarning(error);
			}
			return skills;
		}
		PassiveSkillList asset = LoadComponent<PassiveSkillList>(_asset);
		// The prefab's collection is copied into a new list, so callers can add or remove skills
		// without touching the asset.
		return (asset != null && asset.passiveSkills != null) ? new List<PassiveSkill>(asset.passiveSkills) : new List<PassiveSkill>();
	}

	/// <summary>ユニットのリーグ用の値。読み終わったら _callback</summary>
	public void LoadLeagueUnit(Object _asset, bool _useBin, System.Action<List<UnitLeagueData>> _callback) {
		// The callback runs synchronously, before this method returns.
		_callback(LoadList<UnitLeagueData>(_asset));
	}

	public StageInfo LoadStageInfo(Object _asset) {
		return LoadObject<StageInfo>(_asset);
	}

	/// <summary>ミッションの ID ごとの情報</summary>
	public Dictionary<uint, MissionInfo> LoadMissionInfos(Object _asset) {
		Dictionary<uint, MissionInfo> infos = new Dictionary<uint, MissionInfo>();
		foreach (MissionInfo info in LoadList<MissionInfo>(_asset)) {
			// With duplicate mission ids, the first row wins and later rows are dropped.
			if (!infos.ContainsKey(info.id)) {
				infos.Add(info.id, info);
			}
		}
		return infos;
	}

	public void LoadMissionInfos(Object _asset, System.Action<Dictionary<uint, MissionInfo>> _callback) {
		_callback(LoadMissionInfos(_asset));
	}

	/// <summary>アビリティの ID ごとのデータ</summary>
	public Dictionary<uint, AbilitySkill> LoadAbilitySkillList(Object _asset) {
		Dictionary<uint, AbilitySkill> skills = new Dictionary<uint, AbilitySkill>();
		foreach (AbilitySkill skill in LoadList<AbilitySkill>(_asset)) {
			if (!skills.ContainsKey(skill.id)) {
				skills.Add(skill.id, skill);
			}
		}
		return skills;
	}

	/// <summary>ボスの一覧</summary>
	public BossListData LoadBossListData(Object _asset) {
		return LoadObject<BossListData>(_asset);
	}

	public List<CircleData> LoadCircleData(Object _asset) {
		return LoadList<CircleData>(_asset);
	}

	public List<AIPattern.AIPatternList> LoadAIData(Object _asset) {
		return LoadList<AIPattern.AIPatternList>(_asset);
	}

	public void LoadAIData(Object _asset, System.Action<List<AIPattern.AIPatternList>> _callback) {
		_callback(LoadAIData(_asset));
	}

	/// <summary>プレイヤー全体の設定(PlayerParam の playerParamInfo)</summary>
	public PlayerParamInfo LoadPlayerParamInfo(Object _asset) {
		return LoadObject<PlayerParamInfo>(_asset);
	}

	/// <summary>連携スキルの一覧</summary>
	public List<ConnectSkill> LoadConnectSkillList(Object _asset) {
		return LoadList<ConnectSkill>(_asset);
	}

	public List<RankTableData> LoadRankTable(Object _asset) {
		return LoadList<RankTableData>(_asset);
	}

	public void LoadTutorialData(Object _asset) {
		tutorialDataList = LoadList<TutorialData>(_asset);
	}

	public List<DescriptionDisplayData> LoadDescriptionDisplayData(Object _asset) {
		return LoadList<DescriptionDisplayData>(_asset);
	}

	public List<TransitModeParamData> LoadTransitModeData(Object _asset) {
		return LoadList<TransitModeParamData>(_asset);
	}

	public List<UnitTypeData> LoadUnitTypeDataList(Object _asset, bool _useBin) {
		return LoadList<UnitTypeData>(_asset);
	}

	public List<ShinobiAchievementsData> LoadAchievementsData(Object _asset) {
		return LoadList<ShinobiAchievementsData>(_asset);
	}

	/// <summary>戦果を読み、_callback に渡してから _finished</summary>
	public void LoadAchievementsData(Object _asset, System.Action<List<ShinobiAchievementsData>> _callback, System.Action _finished) {
		_callback(LoadAchievementsData(_asset));
		_finished();
	}

	public List<AchievementsCategoryRankData> LoadAchievementsCategoryData(Object _asset) {
		return LoadList<AchievementsCategoryRankData>(_asset);
	}

	public List<SRoadMapClearReward> LoadSRoadMapClearRewardData(Object _asset) {
		return LoadList<SRoadMapClearReward>(_asset);
	}

	/// <summary>ミッションの ID ごとのマップギミックの ID(JSON のオブジェクト: "ミッション ID": [ギミック ID, …])</summary>
	public Dictionary<uint, List<int>> LoadMapGimmickListData(Object _asset) {
		Dictionary<uint, List<int>> datas = new Dictionary<uint, List<int>>();
		TextAsset text = _asset as TextAsset;
		if (text == null || string.IsNullOrEmpty(text.text)) {
			return datas;
		}
		// Parsed as an object with string keys. Example: {"101": [3, 5]} gives mission 101 with
		// gimmicks [3, 5]. Keys such as "101" and "0101" both parse to 101, and the one met first
		// is kept; keys that are not unsigned numbers are skipped.
		Dictionary<string, List<int>> json = text.text.JsonToObject<Dictionary<string, List<int>>>();
		if (json != null) {
			foreach (KeyValuePair<string, List<int>> pair in json) {
				uint missionId;
				if (uint.TryParse(pair.Key, out missionId) && !datas.ContainsKey(missionId)) {
					datas.Add(missionId, pair.Value);
				}
			}
		}
		return datas;
	}

	/// <summary>ガチャチケットの一覧</summary>
	public GashaTicketList gashaTicketList = new GashaTicketList();

	public GashaTicketList LoadGashaTicketList(Object _asset) {
		return LoadObject<GashaTicketList>(_asset);
	}

	/// <summary>リーグ: バイナリ(テキスト)か、一覧のプレハブ</summary>
	public List<LeagueLeagueData> LoadLeagueLeagueData(Object _asset) {
		// A TextAsset is read as JSON. Any other asset is looked up as a LeagueLeagueAsset prefab,
		// and its Clone result is returned.
		if (_asset is TextAsset) {
			return LoadList<LeagueLeagueData>(_asset);
		}
		LeagueLeagueAsset asset = LoadComponent<LeagueLeagueAsset>(_asset);
		return asset != null ? asset.Clone() : new List<LeagueLeagueData>();
	}

	/// <summary>リーグの称号: バイナリ(テキスト)か、一覧のプレハブ</summary>
	public List<LeagueTitleData> LoadLeagueTitleData(Object _asset) {
		if (_asset is TextAsset) {
			return LoadList<LeagueTitleData>(_asset);
		}
		LeagueTitleAsset asset = LoadComponent<LeagueTitleAsset>(_asset);
		return asset != null ? asset.Clone() : new List<LeagueTitleData>();
	}

	/// <summary>リーグのシーズン: バイナリ(テキスト)か、一覧のプレハブ</summary>
	public List<LeagueSeasonData> LoadLeagueSeasonData(Object _asset) {
		if (_asset is TextAsset) {
			return LoadList<LeagueSeasonData>(_asset);
		}
		LeagueSeasonDataAsset asset = LoadComponent<LeagueSeasonDataAsset>(_asset);
		List<LeagueSeasonData> list = new List<LeagueSeasonData>();
		if (asset != null) {
			// Each season is cloned one by one into a new list instead of returning the asset's
			// own list.
			foreach (LeagueSeasonData data in asset.leagueSeasonDatas) {
				list.Add(data.Clone());
			}
		}
		return list;
	}

	/// <summary>リーグ戦のパラメータ: バイナリ(テキスト)か、アセットのプレハブ</summary>
	public LeagueParamData LoadLeagueParamData(Object _asset) {
		if (_asset is TextAsset) {
			return LoadObject<LeagueParamData>(_asset);
		}
		LeagueParamDataAsset asset = LoadComponent<LeagueParamDataAsset>(_asset);
		// Unlike the list loaders, this returns the asset's own LeagueParamData object rather than
		// a clone, so changes to it reach the prefab's component.
		return asset != null ? asset.leagueParamData : new LeagueParamData();
	}

	/// <summary>ランキングの ID ごとのランキング</summary>
	public Dictionary<uint, List<LeagueRankingData>> LoadLeagueRankingListData(Object _asset) {
		Dictionary<uint, List<LeagueRankingData>> datas = new Dictionary<uint, List<LeagueRankingData>>();
		// Only the prefab form is read here. A TextAsset gives an empty dictionary, because
		// LoadComponent returns null for it.
		LeagueRankingListAsset asset = LoadComponent<LeagueRankingListAsset>(_asset);
		if (asset != null) {
			foreach (LeagueCombinedRankingData data in asset.rankingDatas) {
				if (!datas.ContainsKey(data.rankingId)) {
					// The stored lists are the asset's own list objects, not copies, and a
					// repeated rankingId keeps the first.
					datas.Add(data.rankingId, data.rankingDatas);
				}
			}
		}
		return datas;
	}

	public List<LeagueResultBonusData> LoadLeagueResultBonusData(Object _asset) {
		LeagueResultBonus asset = LoadComponent<LeagueResultBonus>(_asset);
		return asset != null ? asset.Clone() : new List<LeagueResultBonusData>();
	}

	/// <summary>地域ごとの CPU: バイナリ(地域と CPU の一覧のテキスト)か、アセットのプレハブ</summary>
	public LeagueCPUAsset.LeagueCPUList LoadLeagueCPUData(Object _asset) {
		if (_asset is TextAsset) {
			// The text form holds the same key-and-value rows, which are wrapped into a fresh
			// LeagueCPUList.
			return new LeagueCPUAsset.LeagueCPUList { _lists = LoadList<LeagueCPUAsset.LeagueCPUKeyAndValue>(_asset) };
		}
		LeagueCPUAsset asset = LoadComponent<LeagueCPUAsset>(_asset);
		return asset != null ? asset.leagueCPUDatas : new LeagueCPUAsset.LeagueCPUList();
	}

	public List<GimmickData> LoadGimmickData(Object _asset) {
		if (_asset is TextAsset) {
			return LoadList<GimmickData>(_asset);
		}
		GimmickDataAsset asset = LoadComponent<GimmickDataAsset>(_asset);
		List<GimmickData> list = new List<GimmickData>();
		if (asset != null) {
			foreach (GimmickData data in asset.gimmickDatas) {
				list.Add(data.Clone());
			}
		}
		return list;
	}

	public List<MultiStampData> LoadMultiStampData(Object _asset) {
		if (_asset is TextAsset) {
			return LoadList<MultiStampData>(_asset);
		}
		MultiStampAsset asset = LoadComponent<MultiStampAsset>(_asset);
		return asset != null ? asset.Clone() : new List<MultiStampData>();
	}

	/// <summary>カードの切り抜き(画面ごとの位置と拡大)</summary>
	CardTrimmingController cardTrimming = new CardTrimmingController();

	public CardTrimmingList cardTrimmingDatas {
		// Reads and writes the list inside cardTrimming, so assigning it changes what
		// GetCardTrimming looks up.
		get { return cardTrimming.trimmingList; }
		set { cardTrimming.trimmingList = value; }
	}

	public CardTrimmingList LoadCardTrimmingData(Object _asset) {
		return LoadObject<CardTrimmingList>(_asset);
	}

	/// <summary>ユニットのカードの画面ごとの切り抜き(無ければ既定)</summary>
	public DataCardTrimming GetCardTrimming(uint _unitId, TrimmingCardType _type) {
		return cardTrimming.GetParam(_unitId, _type);
	}

	/// <summary>期間限定の宝石の一覧</summary>
	public GemLimitedList gemLimitedList = new GemLimitedList();

	public GemLimitedList LoadGemLimitedDataList(Object _asset) {
		return LoadObject<GemLimitedList>(_asset);
	}

	/// <summary>NG ワード</summary>
	public List<string> ngWords = new List<string>();

	public List<string> LoadNgWord(Object _asset) {
		return LoadList<string>(_asset);
	}

	/// <summary>マッチのボーナスの表。まだ読む画面が無く行の形が決まっていないので、読んだ JSON のまま持つ</summary>
	public LitJson.JsonData matchBonus = NewJsonArray();

	public LitJson.JsonData LoadMatchBonus(Object _asset) {
		return LoadJson(_asset);
	}

	/// <summary>覚醒アビリティの表。まだ読む画面が無く行の形が決まっていないので、読んだ JSON のまま持つ</summary>
	public LitJson.JsonData evoAbilityTree = NewJsonArray();

	public void LoadEvoAbilityTree(Object _asset) {
		evoAbilityTree = LoadJson(_asset);
	}

	static LitJson.JsonData NewJsonArray() {
		LitJson.JsonData data = new LitJson.JsonData();
		// SetJsonType(Array) makes the value an empty array rather than an untyped one, so Count
		// is 0 and it serializes as [].
		data.SetJsonType(LitJson.JsonType.Array);
		return data;
	}

	/// <summary>マスターデータのテキスト(JSON)をそのまま読む。空のアセットなら空の配列</summary>
	static LitJson.JsonData LoadJson(Object _asset) {
		TextAsset text = _asset as TextAsset;
		if (text == null || string.IsNullOrEmpty(text.text)) {
			return NewJsonArray();
		}
		// A null parse result also falls back to an empty array, so LoadJson never returns null.
		return text.text.JsonToObject<LitJson.JsonData>() ?? NewJsonArray();
	}

	/// <summary>ストーリーのテクスチャをまとめたパックの一覧</summary>
	public List<CombinedStoryTextureData> storyTextrueList = new List<CombinedStoryTextureData>();

	/// <summary>ストーリーのテクスチャのパック: バイナリ(テキスト)か、一覧のプレハブ</summary>
	public List<CombinedStoryTextureData> LoadStoryTextureList(Object _asset) {
		if (_asset is TextAsset) {
			return LoadList<CombinedStoryTextureData>(_asset);
		}
		StoryTextureDataList asset = LoadComponent<StoryTextureDataList>(_asset);
		return asset != null ? new List<CombinedStoryTextureData>(asset.textureDatas) : new List<CombinedStoryTextureData>();
	}

	/// <summary>ヘルプの項目</summary>
	public HomeHelpDataWrapper homeHelpData = new HomeHelpDataWrapper();

	/// <summary>ヘルプ: ヘルプのアセットか、その中身のテキスト</summary>
	public void LoadHelpData(Object _asset) {
		HomeHelpData2 asset = _asset as HomeHelpData2;
		// A HomeHelpData2 asset's wrapper is cloned. Any other asset is parsed as
		// HelpDirectoryWrapper2 JSON, which gives a new empty wrapper when the asset is not text.
		homeHelpData.SetHelpData2(asset != null ? asset.m_wrapperData.Clone() : LoadObject<HelpDirectoryWrapper2>(_asset));
	}

	/// <summary>オンデマンドで読むミッションの ID ごとのデータ</summary>
	public Dictionary<uint, CombinedOnDemandMissionData> LoadOnDemandMissionDataList(Object _asset) {
		Dictionary<uint, CombinedOnDemandMissionData> datas = new Dictionary<uint, CombinedOnDemandMissionData>();
		foreach (CombinedOnDemandMissionData data in LoadList<CombinedOnDemandMissionData>(_asset)) {
			if (!datas.ContainsKey(data.missionId)) {
				datas.Add(data.missionId, data);
			}
		}
		return datas;
	}

	public UnitDropMissionData LoadUnitDropMissionData(Object _asset) {
		return LoadObject<UnitDropMissionData>(_asset);
	}

	public RewardJewelDataList LoadRewardDataList(Object _asset) {
		return LoadObject<RewardJewelDataList>(_asset);
	}

	/// <summary>バトルで読んだマップオブジェクト(マップを読み直す時にもう一度並べる)</summary>
	public List<MapObj> cacheMapObjects = new List<MapObj>();

	/// <summary>お助けキャラ(空のアセットなら null)</summary>
	public AssistantCharacterData LoadSetHelperData(Object _asset) {
		AssistantCharacterAsset asset = LoadComponent<AssistantCharacterAsset>(_asset);
		// The only loader here that returns null for a missing or wrong asset, so callers must
		// check the result.
		return asset != null ? asset.data : null;
	}
	#endregion

	#region テクスチャ名・スプライトの一覧
	/// <summary>名前の一覧を持つテクスチャの種類</summary>
	public enum TextureNamesType {
		StoryBg,
		StoryChara,
		StoryPicture,
		CardImage,
		UnitGashaBg,
		Achievements,
		Description,
		HomeHelp,
		MapObj,
	}

	/// <summary>スプライトのファイル一覧の種類</summary>
	public enum SpriteTextType {
		UnitSprite,
		UnitAnimation,
		UnitTextures,
		Effect,
		Cutin,
		Bg,
		Gimmick,
	}

	/// <summary>種類ごとのテクスチャ名の一覧</summary>
	Dictionary<TextureNamesType, List<string>> textureNames = new Dictionary<TextureNamesType, List<string>>();
	/// <summary>種類ごとのスプライトのファイル一覧(改行区切り)</summary>
	Dictionary<SpriteTextType, string> spriteTexts = new Dictionary<SpriteTextType, string>();

	/// <summary>テキスト(1行1名)からテクスチャ名の一覧を読む</summary>
	public void LoadTextList(Object _asset, TextureNamesType _type) {
		List<string> names = new List<string>();
		TextAsset text = _asset as TextAsset;
		if (text != null && text.text != null) {
			// Splitting on both \n and \r turns each CRLF into an extra empty line, which the
			// length check drops. Example: "a\r\nb " gives [a, b] after Trim.
			foreach (string line in text.text.Split('\n', '\r')) {
				string name = line.Trim();
				if (name.Length > 0) {
					names.Add(name);
				}
			}
		}
		// Each load replaces the whole list for that type instead of appending to it.
		textureNames[_type] = names;
	}

	/// <summary>種類のテクスチャ名の一覧(未読なら空)</summary>
	public List<string> GetTextList(TextureNamesType _type) {
		List<string> names;
		// The empty list for an unloaded type is new on each call and is not stored, so adding to
		// it has no lasting effect.
		return textureNames.TryGetValue(_type, out names) ? names : new List<string>();
	}

	/// <summary>スプライトのファイル一覧(テキスト)を覚える</summary>
	public void LoadSpriteList(Object _asset, SpriteTextType _type) {
		TextAsset text = _asset as TextAsset;
		// Stores the whole text. A non-text asset stores an empty string, which replaces anything
		// loaded before for that type.
		spriteTexts[_type] = (text != null && text.text != null) ? text.text : string.Empty;
	}

	/// <summary>スプライトのファイル一覧(未読なら空文字)</summary>
	public string LoadSpriteText(SpriteTextType _type) {
		string text;
		return spriteTexts.TryGetValue(_type, out text) ? text : string.Empty;
	}

	/// <summary>言語ごとの UX スプライトのバンドルのパス</summary>
	public string GetLanguageUXSpriteAssetPath(string _folder) {
		LanguageListAsset.LanguageAssetData language;
		// The user's language id is looked up in getLanguageList, and an unknown id falls back to
		// the first entry of LanguageStringParams.language. Example: code C and folder "Cutin"
		// give "sprite/effect/C/cutin".
		string code = getLanguageList.TryGetValue(SingleObject<ExternalData>.instance.userInfo.language, out language) ? language.code : LanguageStringParams.language[0];
		return "sprite/effect/" + code + "/" + _folder.ToLower();
	}

	/// <summary>言語によらない UX スプライトのバンドルのパス</summary>
	public string GetCommonUXSpriteAssetPath(string _folder) {
		// The folder is lowercased, as in the language-specific path.
		return "sprite/effect/common/" + _folder.ToLower();
	}
	#endregion

	#region テクスチャコンバイナー
	// 1枚の大きさは表示する側の大きさ、アトラスの大きさは(決まりが無いので)コンバイナーごとに選んだもの
	/// <summary>ステージのバナー: BannerEventStageBase のバナーと同じ 512x130</summary>
	const int STAGE_BANNER_WIDTH = 512;
	/// <summary>
	/// 1024 ÷ 512 gives the two columns, and 1024 ÷ 130 ≈ 7.87 rounds down to the seven rows the
	/// atlas note gives, so fourteen banners fit in one atlas.
	/// </summary>
	const int STAGE_BANNER_HEIGHT = 130;
	/// <summary>バナーのアトラス(選んだ値: 2列7段)</summary>
	const int STAGE_BANNER_ATLAS_SIZE = 1024;
	/// <summary>マルチのスタンプ: MultiStampItem の 128 四方(アトラスは MultiStampItem の例の 1024)</summary>
	const int MULTI_STAMP_SIZE = 128;
	const int MULTI_STAMP_ATLAS_SIZE = 1024;
	/// <summary>ギミックのシンボル: GimmickSymbol の 64 四方(アトラスは選んだ値)</summary>
	const int GIMMICK_SYMBOL_SIZE = 64;
	const int GIMMICK_SYMBOL_ATLAS_SIZE = 512;
	/// <summary>戦果のキャラアイコン: AchievementCharaIcon の 256 四方(アトラスは選んだ値)</summary>
	const int ACHIEVEMENTS_CHARA_ICON_SIZE = 256;
	const int ACHIEVEMENTS_CHARA_ICON_ATLAS_SIZE = 1024;
	/// <summary>ユニットのアイコンとサムネイル(どちらも表示側に決まりが無いので選んだ値)</summary>
	const int ICON_SIZE = 128;
	const int ICON_ATLAS_SIZE = 1024;
	const int THUMBNAIL_SIZE = 128;
	const int THUMBNAIL_ATLAS_SIZE = 1024;

	/// <summary>
	/// Arguments go in the order tile width, tile height, atlas width, atlas height. Story and
	/// event banners get separate combiners, filled from separate path lists.
	/// </summary>
	public TextureCombiner stageBannerStoryTextureCombiner = new TextureCombiner(STAGE_BANNER_WIDTH, STAGE_BANNER_HEIGHT, STAGE_BANNER_ATLAS_SIZE, STAGE_BANNER_ATLAS_SIZE);
	public TextureCombiner stageBannerEventTextureCombiner = new TextureCombiner(STAGE_BANNER_WIDTH, STAGE_BANNER_HEIGHT, STAGE_BANNER_ATLAS_SIZE, STAGE_BANNER_ATLAS_SIZE);
	public TextureCombiner multiStampTextureCombiner = new TextureCombiner(MULTI_STAMP_SIZE, MULTI_STAMP_SIZE, MULTI_STAMP_ATLAS_SIZE, MULTI_STAMP_ATLAS_SIZE);
	public TextureCombiner gimmickSymbolTextureCombiner = new TextureCombiner(GIMMICK_SYMBOL_SIZE, GIMMICK_SYMBOL_SIZE, GIMMICK_SYMBOL_ATLAS_SIZE, GIMMICK_SYMBOL_ATLAS_SIZE);
	public TextureCombiner achievementsCharaIconCombiner = new TextureCombiner(ACHIEVEMENTS_CHARA_ICON_SIZE, ACHIEVEMENTS_CHARA_ICON_SIZE, ACHIEVEMENTS_CHARA_ICON_ATLAS_SIZE, ACHIEVEMENTS_CHARA_ICON_ATLAS_SIZE);
	public TextureCombiner iconTextureCombiner = new TextureCombiner(ICON_SIZE, ICON_SIZE, ICON_ATLAS_SIZE, ICON_ATLAS_SIZE);
	public TextureCombiner thumbnailTextureCombiner = new TextureCombiner(THUMBNAIL_SIZE, THUMBNAIL_SIZE, THUMBNAIL_ATLAS_SIZE, THUMBNAIL_ATLAS_SIZE);

	/// <summary>ミッション画面で読むバナーのバンドルのパス</summary>
	List<string> stageBannerStoryPaths = new List<string>();
	/// <summary>
	/// Both lists are filled without duplicates by AddStageBannerStoryPath and
	/// AddStageBannerEventPath and are read later by LoadBannerTextureCombiner.
	/// </summary>
	List<string> stageBannerEventPaths = new List<string>();

	/// <summary>
	/// 名前(パス)の末尾の数字を画像 ID にする("img_story_banner_00012.png" → 12)。数字が無ければ 0
	/// </summary>
	static uint GetImageId(string _name) {
		int dot = _name.LastIndexOf('.');
		// The extension is cut only when the last dot comes after the last slash. Example: in
		// "dir.v2/banner" the dot is inside a folder name, so nothing is cut, and with no trailing
		// digits the id is 0.
		string name = (dot > _name.LastIndexOf('/')) ? _name.Substring(0, dot) : _name;
		int start = name.Length;
		// Walks back over the trailing digits. For "icon_007", start stops at the first '0', and
		// "007" parses to 7.
		while (start > 0 && char.IsDigit(name[start - 1])) {
			start--;
		}
		uint imageId;
		// An empty digit run, or one beyond the uint range, fails TryParse and gives 0, which
		// callers treat as having no id.
		return uint.TryParse(name.Substring(start), out imageId) ? imageId : 0;
	}

	/// <summary>テクスチャを名前の画像 ID でコンバイナーに入れる(テクスチャでない・ID の無いものは入れない)</summary>
	static void AddCombinerTexture(TextureCombiner _combiner, Object _asset) {
		Texture2D texture = _asset as Texture2D;
		if (texture == null) {
			return;
		}
		uint imageId = GetImageId(texture.name);
		// 0 is the no-id value, so a name ending only in 0, such as "stamp_0", is never added.
		if (imageId > 0) {
			_combiner.Add(imageId, texture);
		}
	}

	public void LoadStageBannerStoryTextrue(Object _asset) {
		AddCombinerTexture(stageBannerStoryTextureCombiner, _asset);
	}

	public void LoadMultiStampTextrue(Object _asset) {
		AddCombinerTexture(multiStampTextureCombiner, _asset);
	}

	public void LoadGimmickSymbolTextrue(Object _asset) {
		AddCombinerTexture(gimmickSymbolTextureCombiner, _asset);
	}

	public void LoadAchievementsCharaIcons(Object _asset) {
		AddCombinerTexture(achievementsCharaIconCombiner, _asset);
	}

	public void LoadIconTextrue(Object _asset) {
		AddCombinerTexture(iconTextureCombiner, _asset);
	}

	public void LoadThumbnailTextrue(Object _asset) {
		AddCombinerTexture(thumbnailTextureCombiner, _asset);
	}

	public void AddStageBannerStoryPath(string _path) {
		if (!stageBannerStoryPaths.Contains(_path)) {
			stageBannerStoryPaths.Add(_path);
		}
	}

	public void AddStageBannerEventPath(string _path) {
		if (!stageBannerEventPaths.Contains(_path)) {
			stageBannerEventPaths.Add(_path);
		}
	}

	/// <summary>
	/// 覚えたパスのバナーのうちまだ無いものを読んでコンバイナーに入れ、_callback
	/// </summary>
	public IEnumerator LoadBannerTextureCombiner(System.Action _callback) {
		// Story banners finish loading before event banners start, and _callback runs only after
		// both.
		yield return StartCoroutine(LoadBannerTextures(stageBannerStoryPaths, stageBannerStoryTextureCombiner));
		yield return StartCoroutine(LoadBannerTextures(stageBannerEventPaths, stageBannerEventTextureCombiner));
		if (_callback != null) {
			_callback();
		}
	}

	IEnumerator LoadBannerTextures(List<string> _paths, TextureCombiner _combiner) {
		foreach (string path in _paths) {
			uint imageId = GetImageId(path);
			// Ids already in the combiner are skipped, so calling again after a partial load reads
			// only the missing banners.
			if (imageId < 1 || _combiner.Contains(imageId)) {
				continue;
			}
			// Each texture load is awaited before the next path. A null texture is not added, so
			// that path is tried again on the next call.
			yield return StartCoroutine(SingleObject<AssetBundleResource.ABRManager>.instance.LoadTextureCoroutine(path, (Texture2D _texture) => {
				if (_texture != null) {
					_combiner.Add(imageId, _texture);
				}
			}));
		}
	}

	/// <summary>読んだバナーを手放す(パスは覚えたまま)</summary>
	public void ClearBannerTextureCombiner() {
		stageBannerStoryTextureCombiner.Clear();
		stageBannerEventTextureCombiner.Clear();
	}
	#endregion

	#region ホームのボタン・PvP のナビキャラ
	/// <summary>名前ごとのホームのボタンの画像</summary>
	public Dictionary<string, Texture2D> homeButtonTextures = new Dictionary<string, Texture2D>();
	/// <summary>名前ごとの PvP のナビキャラの画像</summary>
	public Dictionary<string, Texture2D> pvpNaviCharaTextures = new Dictionary<string, Texture2D>();

	public void LoadHomeButtons(Object _asset) {
		Texture2D texture = _asset as Texture2D;
		if (texture != null) {
			// Keyed by texture name, so a later texture with the same name replaces the earlier
			// one without unloading it.
			homeButtonTextures[texture.name] = texture;
		}
	}

	public void SetPvPNaviCharaTexture(Object _asset) {
		Texture2D texture = _asset as Texture2D;
		if (texture != null) {
			pvpNaviCharaTextures[texture.name] = texture;
		}
	}
	#endregion

	#region ダウンロードしたテクスチャ
	/// <summary>種類と画像 ID ごとのダウンロードしたテクスチャ</summary>
	Dictionary<TextureNamesType, Dictionary<int, Texture2D>> downloadCaches = new Dictionary<TextureNamesType, Dictionary<int, Texture2D>>();
	/// <summary>名前ごとの説明・戦果のテクスチャ</summary>
	Dictionary<string, Texture2D> descriptionTextures = new Dictionary<string, Texture2D>();
	Dictionary<string, Texture2D> achievementsTextures = new Dictionary<string, Texture2D>();

	public void AddDownLoadResourceCache(TextureNamesType _type, int _imageId, Texture2D _texture) {
		Dictionary<int, Texture2D> caches;
		if (!downloadCaches.TryGetValue(_type, out caches)) {
			caches = new Dictionary<int, Texture2D>();
			downloadCaches.Add(_type, caches);
		}
		// The indexer overwrites an existing image id of that type without unloading the old
		// texture.
		caches[_imageId] = _texture;
	}

	public bool IsDownLoadResourceCache(TextureNamesType _type, int _imageId) {
		return GetDownLoadResourceCache(_type, _imageId) != null;
	}

	/// <summary>覚えているテクスチャ(無ければ null)</summary>
	public Texture2D GetDownLoadResourceCache(TextureNamesType _type, int _imageId) {
		Dictionary<int, Texture2D> caches;
		Texture2D texture;
		// A texture that Unity has destroyed compares equal to null, so a stale entry reads as
		// missing and IsDownLoadResourceCache reports false for it.
		if (downloadCaches.TryGetValue(_type, out caches) && caches.TryGetValue(_imageId, out texture) && texture != null) {
			return texture;
		}
		return null;
	}

	public void AddDescriptionTexture(Texture2D _texture) {
		descriptionTextures[_texture.name] = _texture;
	}

	public void AddAchievementsTexture(Texture2D _texture) {
		achievementsTextures[_texture.name] = _texture;
	}

	/// <summary>説明の画像(読んでいなければ null)</summary>
	public Texture2D GetDescriptionTexture(string _name) {
		Texture2D texture;
		return descriptionTextures.TryGetValue(_name, out texture) ? texture : null;
	}

	/// <summary>戦果の画像(読んでいなければ null)</summary>
	public Texture2D GetAchievementsTexture(string _name) {
		Texture2D texture;
		return achievementsTextures.TryGetValue(_name, out texture) ? texture : null;
	}

	/// <summary>
	/// 読んだデータと覚えていたテクスチャを全て手放す(ExternalData を消す時)
	/// </summary>
	public void DestroyResourceDataInfo() {
		circleDatas.Clear();
		aiDatas.Clear();
		tutorialDataList = null;
		// These fields get new objects instead of being cleared, so anything still holding the old
		// objects keeps their contents.
		gashaTicketList = new GashaTicketList();
		cardTrimmingDatas = new CardTrimmingList();
		gemLimitedList = new GemLimitedList();
		ngWords = new List<string>();
		matchBonus = NewJsonArray();
		evoAbilityTree = NewJsonArray();
		storyTextrueList = new List<CombinedStoryTextureData>();
		homeHelpData = new HomeHelpDataWrapper();
		cacheMapObjects.Clear();
		// With the paths gone, LoadBannerTextureCombiner reads nothing until new paths are added.
		// The two banner combiners themselves are emptied by clearCaches below.
		stageBannerStoryPaths.Clear();
		stageBannerEventPaths.Clear();
		multiStampTextureCombiner.Clear();
		gimmickSymbolTextureCombiner.Clear();
		achievementsCharaIconCombiner.Clear();
		iconTextureCombiner.Clear();
		thumbnailTextureCombiner.Clear();
		homeButtonTextures.Clear();
		pvpNaviCharaTextures.Clear();
		getLanguageString.Clear();
		// Setting the field to null makes the next getLanguageList access rebuild it from
		// Resources.
		languageList = null;
		textureNames.Clear();
		spriteTexts.Clear();
		// Runs last, so the downloaded textures are unloaded and the banner combiners emptied as
		// well.
		clearCaches();
	}

	/// <summary>
	/// シーンをまたいで覚えていたテクスチャを手放す
	/// </summary>
	public void clearCaches() {
		foreach (Dictionary<int, Texture2D> caches in downloadCaches.Values) {
			foreach (Texture2D texture in caches.Values) {
				if (texture != null) {
					// Only downloaded textures are unloaded with Resources.UnloadAsset. The
					// description and achievements textures below are only forgotten.
					Resources.UnloadAsset(texture);
				}
			}
		}
		downloadCaches.Clear();
		descriptionTextures.Clear();
		achievementsTextures.Clear();
		// コンバインしたバナー(ミッション画面に入る時に読み直す)
		ClearBannerTextureCombiner();
	}
	#endregion
}
