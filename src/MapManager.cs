/*
 * Runs a mission's maps and enemies. StartMap picks the map IDs, loads each MapInfo and one enemy
 * set per map, and keeps mapIds, mapInfos and enemySets aligned by mapIndex. CreateWaveList turns
 * the current map's set into pending waves, which CreateEnemyAtTurnStart spawns once their turn
 * comes and the field has room. The Receive callbacks keep the field and the defeated bosses
 * current. The shared seed makes map picks, set draws and spawn positions repeat on a resume,
 * whose state GetInterruption saves and SetInterruption reapplies.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using AssetBundleResource;

/// <summary>
/// ミッションのマップ進行の管理クラス
/// ミッションのマップと敵編成を読み込み、マップ毎の敵の出現・ボスの数・次のマップへの移動を受け持つ
/// </summary>
public class MapManager
{
	/// <summary>同時に場に出せる敵の数</summary>
	public static readonly int maxTargetAttacker = 10;

	public ExternalData ed { get; private set; }
	public ResourceManager rm { get; private set; }
	public ABRManager abrm { get; private set; }
	public MapObjSpriteCreate mosc { get; private set; }

	public MissionInfo missionInfo { get; private set; }
	public List<MapInfo> mapInfos = new List<MapInfo>();
	public List<EnemySetData> enemySets;
	public int mapIndex;
	public uint prevMapBgId;
	/// <summary>
	/// Seed shared by the league pick, the random map pick, the enemy set draw (offset by map
	/// index) and the wave list's random state, so it must be set before those calls.
	/// </summary>
	public int seed;

	public List<EnvEffect> mapEffects;
	public List<MapObjSort> mapObjSorts;
	public List<MapObjSort> mapObjBacks;
	public List<MapObjSort> mapObjGimmicks = new List<MapObjSort>();

	/// <summary>ミッションに出てくる敵のID（モーションを先に読み込む）</summary>
	public List<uint> cacheAttackerImage = new List<uint>();

	private GameManager gm;
	private MapLoader loader;
	private List<uint> mapIds = new List<uint>();
	private List<uint> overrideMapIds;
	private bool randomMap;
	private uint interruptionMapId;
	private bool _isFinishedLoadMap = true;

	private IEnumerable<CharacterUnit> emUnits;

	// 今のマップの敵
	private List<Wave> waves = new List<Wave>();
	private List<CharacterUnit> field = new List<CharacterUnit>();
	/// <summary>
	/// A set, so a boss reported dead twice counts once, and resurrection takes it out again.
	/// </summary>
	private HashSet<CharacterUnit> defeatedBosses = new HashSet<CharacterUnit>();
	private int bossTotal;
	private int turnCount;

	public bool isFinishedLoadMap { get { return _isFinishedLoadMap && (loader == null || loader.isFinished); } }

	public void Setup(GameManager gm, ExternalData ed, ResourceManager rm, ABRManager abrm, MapObjSpriteCreate mosc)
	{
		this.gm = gm;
		this.ed = ed;
		this.rm = rm;
		this.abrm = abrm;
		this.mosc = mosc;
		loader = new MapLoader(new GameManager.MapLoaderAdaptor(gm));
	}

	/// <summary>場の敵（生きているもの）の一覧を受け取る</summary>
	public void SetDeck(IEnumerable<CharacterUnit> myUnits, IEnumerable<CharacterUnit> emUnits)
	{
		this.emUnits = emUnits;
	}

	/// <summary>コラボミッションの時にラベルの頭に付ける文字（無ければ空）</summary>
	public string GetPrefixCollaboLabel()
	{
		string key = "collabo_prefix_" + ed.userInfo.missionId;
		string label = ed.GetLanguageData(key);
		// The lookup counts as no label when it returns empty or the key itself, so missions
		// without a collabo entry get an empty prefix.
		return string.IsNullOrEmpty(label) || label == key ? string.Empty : label;
	}

	/// <summary>リーグ戦のマップ（候補から一つ選ぶ）</summary>
	public void SetLeagueMap(LeagueLeagueData league)
	{
		if(league == null || string.IsNullOrEmpty(league.mapList)) { return; }
		var ids = new List<uint>();
		// Entries may be split by '/' or ','. Blanks and non-numbers are skipped, so "101/ 102,x"
		// yields 101 and 102.
		foreach(string s in league.mapList.Split('/', ',')) {
			uint id;
			if(uint.TryParse(s.Trim(), out id)) { ids.Add(id); }
		}
		if(ids.Count == 0) { return; }
		// One map is drawn with the current seed, so the same seed picks the same league map.
		// StartMap then uses only that map instead of the mission list.
		overrideMapIds = new List<uint> { ids[new System.Random(seed).Next(ids.Count)] };
	}

	/// <summary>ミッションのマップから一つを選んで戦う</summary>
	public void SetRandomMap() { randomMap = true; }

	public void SetMapIndexInterruption(int index) { mapIndex = index; }

	/// <summary>中断した時にボスで切り替わっていたマップ（0なら無し）</summary>
	public void SetBgMapIdInterruption(uint mapId) { interruptionMapId = mapId; }

	//---------------------------------------//
	//                読み込み                //
	//---------------------------------------//
	/// <summary>ミッションのマップと敵編成を読み込み、終わったら startLoad を呼ぶ</summary>
	public IEnumerator StartMap(uint missionId, Action startLoad)
	{
		_isFinishedLoadMap = false;
		missionInfo = ed.GetMissionInfo(missionId) ?? new MissionInfo();

		mapIds = overrideMapIds != null ? new List<uint>(overrideMapIds) : new List<uint>(missionInfo.mapList);
		if(randomMap && 1 < mapIds.Count) {
			mapIds = new List<uint> { mapIds[new System.Random(seed).Next(mapIds.Count)] };
		}

		mapInfos.Clear();
		foreach(uint id in mapIds) {
			MapInfo info = null;
			yield return abrm.LoadMapInfo(id, m => info = m);
			mapInfos.Add(info);
		}
		// Keeps a preset or resumed index inside the loaded maps. With 3 maps an index of 5
		// becomes 2, and with no maps it becomes 0.
		mapIndex = Mathf.Clamp(mapIndex, 0, Mathf.Max(0, mapInfos.Count - 1));

		enemySets = new List<EnemySetData>();
		for(int i = 0; i < mapInfos.Count; ++i) {
			EnemySetData data = null;
			yield return LoadEnemySet(SelectEnemySet(i), d => data = d);
			enemySets.Add(data);
		}

		// A resumed battle goes back to the map a boss had switched to.
		if(interruptionMapId != 0 && mapIndex < mapIds.Count) {
			yield return LoadChangeMap(interruptionMapId);
		}

		// Gathers every distinct non-zero enemy ID across all loaded sets and skips maps without a
		// set.
		cacheAttackerImage = enemySets.Where(s => s != null).SelectMany(s => s.enemySet).Select(w => (uint)w.id).Where(id => id != 0).Distinct().ToList();

		_isFinishedLoadMap = true;
		if(startLoad != null) { startLoad(); }
	}

	/// <summary>マップの敵編成を選ぶ（事前に決まっていればそれ、無ければ出現率で抽選）</summary>
	private int SelectEnemySet(int index)
	{
		uint[] chosen = ed.userInfo.enemySets;
		// A set fixed in user info for this map index wins over the draw. A zero entry means none
		// was fixed.
		if(chosen != null && index < chosen.Length && chosen[index] != 0) { return (int)chosen[index]; }

		List<EnemySet> list = mapInfos[index].enemySetList;
		if(list.Count == 0) { return 0; }
		// Rates are per mille; an unlucky draw falls back to the last set.
		int r = new System.Random(seed + index).Next(1000);
		foreach(EnemySet s in list) {
			if(r < s.rate) { return s.enemySetId; }
			r -= s.rate;
		}
		return list[list.Count - 1].enemySetId;
	}

	private IEnumerator LoadEnemySet(int enemySetId, Action<EnemySetData> callback)
	{
		if(enemySetId == 0) { callback(null); yield break; }
		EnemySetData data = null;
		yield return abrm.LoadAssetBundleCoroutine(EnemySetData.GetBinPath(enemySetId), EnemySetData.GetBinName(enemySetId), true, true, false, asset => {
			var text = asset as TextAsset;
			data = text != null ? text.text.JsonUtilityToObject<EnemySetData>() : null;
		});
		callback(data);
	}

	/// <summary>今のマップを読み込み始める</summary>
	public void StartLoadMap()
	{
		_isFinishedLoadMap = false;
		gm.StartCoroutine(LoadMap());
	}

	private IEnumerator LoadMap()
	{
		yield return loader.Load();
		_isFinishedLoadMap = true;
	}

	public void GoToNextMap()
	{
		if(ExistNextMap()) { ++mapIndex; }
	}

	public bool ExistNextMap() { return mapIndex + 1 < mapInfos.Count; }

	/// <summary>通常のマップの後に続くおまけのマップか</summary>
	public bool IsBonusMap() { return 0 < missionInfo.mapCount && missionInfo.mapCount <= mapIndex; }

	/// <summary>ボスを倒して別のマップに切り替える</summary>
	public void ChangeLoadMap(uint mapId)
	{
		_isFinishedLoadMap = false;
		gm.StartCoroutine(ChangeMap(mapId));
	}

	private IEnumerator ChangeMap(uint mapId)
	{
		yield return LoadChangeMap(mapId);
		// The wave list is rebuilt only after the new enemy set is stored, because CreateWaveList
		// reads enemySets at mapIndex. The map itself loads afterwards.
		CreateWaveList();
		yield return loader.Load();
		_isFinishedLoadMap = true;
	}

	private IEnumerator LoadChangeMap(uint mapId)
	{
		MapInfo info = null;
		yield return abrm.LoadMapInfo(mapId, m => info = m);
		mapIds[mapIndex] = mapId;
		mapInfos[mapIndex] = info;

		EnemySetData data = null;
		// A switched map always takes its first candidate set, with no rate draw. With no
		// candidates the ID is 0, which gives a null set.
		int setId = info.enemySetList.Count != 0 ? info.enemySetList[0].enemySetId : 0;
		yield return LoadEnemySet(setId, d => data = d);
		enemySets[mapIndex] = data;
	}

	public void DeleteMap()
	{
		if(loader != null) { loader.Clear(); }
		foreach(MapObjSort m in mapObjGimmicks) { if(m) { m.Trash(); } }
		mapObjGimmicks.Clear();
		// Pending waves and the field are dropped, but the defeated bosses and the turn count stay
		// until CreateWaveList resets them.
		waves.Clear();
		field.Clear();
	}

	//---------------------------------------//
	//                 敵の出現               //
	//---------------------------------------//
	/// <summary>今のマップの敵の出現予定を作る</summary>
	public void CreateWaveList()
	{
		waves.Clear();
		field.Clear();
		defeatedBosses.Clear();
		turnCount = 0;

		EnemySetData set = enemySets != null && mapIndex < enemySets.Count ? enemySets[mapIndex] : null;
		if(set != null) {
			// The seed fixes the drops, so a resumed battle draws the same ones.
			UnityEngine.Random.InitState(seed);
			for(int i = 0; i < set.enemySet.Count; ++i) {
				WaveInfo info = set.enemySet[i];
				if(info.id == 0) { continue; }
				// The index is the position in the enemy set and is kept even when zero-ID entries
				// are skipped, so interruption data refers to the set and not to this list.
				waves.Add(new Wave(i, info.Clone()));
			}
		}
		bossTotal = waves.Count(w => w.info.GetEnemyType() == WaveInfo.Type.Boss);
	}

	/// <summary>出番の来た敵を、場の空きの分だけ出す</summary>
	public void CreateEnemyAtTurnStart()
	{
		// i only moves past waves that are still waiting, because RemoveAt shifts the next wave
		// into slot i. Spawning stops at maxTargetAttacker live units, so with 9 alive and two
		// waves due, only the first spawns.
		for(int i = 0; i < waves.Count && GetTargetAttackerCount() < maxTargetAttacker; ) {
			Wave wave = waves[i];
			if(turnCount < wave.info.turn) { ++i; continue; }
			waves.RemoveAt(i);
			// The position is drawn from the random state seeded in CreateWaveList before the unit
			// is made, so the same seed and call order repeat the same positions.
			Vector2 position = EnterPosition(wave.info);
			// A boss on a map that draws its boss as a map object becomes that object's body.
			bool body = wave.info.GetEnemyType() == WaveInfo.Type.Boss && GetBossMapObjSort(BossBase.Camp.Foe) != null;
			CharacterUnit unit = gm.CreateWaveUnit((uint)wave.info.id, wave.info.level, wave.info.GetEnemyType(), e => {
				e.wave = wave;
				e.mapPosition = position;
				e.dir = Vector2.left;
				if(body) { e.bossParts = BossBase.Parts.Body; }
			}, null);
			field.Add(unit);
		}
	}

	/// <summary>敵のターンが終わり、次のターンの出番を進める</summary>
	public void CreateEnemyAtTurnEnd()
	{
		// Each call makes waves whose turn equals the new count due at the next turn start. A wave
		// with turn 2 spawns after two calls.
		++turnCount;
	}

	private Vector2 EnterPosition(WaveInfo info)
	{
		Map map = gm.container.map;
		// A positive enter value picks that group's positions. A value of zero or less, or a group
		// with no positions, falls back to all map enters, and a map with none uses a fixed cell.
		List<IVector2> enters = 0 < info.enter ? map.GetEnterPositions(info.enter) : map.enters;
		if(enters.Count == 0) { enters = map.enters; }
		if(enters.Count == 0) { return Map.ToPosition(new IVector2(5, 2)); }
		return Map.ToPosition(enters[UnityEngine.Random.Range(0, enters.Count)]);
	}

	public int GetTargetAttackerCount() { return field.Count(u => u && u.isAlive); }

	/// <summary>出番待ちも含めて全ての敵を倒したか</summary>
	public bool CheckAllAttackerDestroy()
	{
		// All three must hold: no wave waiting, no live unit on the field, and an empty or null
		// list from SetDeck.
		return waves.Count == 0 && GetTargetAttackerCount() == 0 && (emUnits == null || !emUnits.Any());
	}

	public void ReceiveEnemyIsDead(CharacterUnit unit)
	{
		if(unit.isBoss) { defeatedBosses.Add(unit); }
	}

	public void ReceiveEnemyIsChange(CharacterUnit unit) { AddField(unit); }
	public void ReceiveEnemyIsCreate(CharacterUnit unit) { AddField(unit); }

	public void ReceiveEnemyIsResurrect(CharacterUnit unit)
	{
		defeatedBosses.Remove(unit);
		AddField(unit);
	}

	private void AddField(CharacterUnit unit)
	{
		if(unit && !field.Contains(unit)) { field.Add(unit); }
	}

	//---------------------------------------//
	//                 ボス                  //
	//---------------------------------------//
	/// <summary>まだ倒していないボス（出番待ちを含む）の数</summary>
	public int GetActiveBossCount() { return Mathf.Max(0, bossTotal - defeatedBosses.Count); }
	/// <summary>
	/// This is the total from the wave list. GetActiveBossCount subtracts the defeated ones and
	/// floors at zero, so 2 bosses with 1 defeated gives 1, and IsLastBoss holds at 1 or fewer on
	/// the final map.
	/// </summary>
	public int GetBossCount() { return bossTotal; }
	public bool IsFirstBoss() { return defeatedBosses.Count == 0; }
	/// <summary>ミッション最後のボスか</summary>
	public bool IsLastBoss() { return GetActiveBossCount() <= 1 && !ExistNextMap(); }

	public MapObjSort GetBossMapObjSort(BossBase.Camp camp)
	{
		if(mapObjSorts == null) { return null; }
		MapObj.Layer layer = camp == BossBase.Camp.Foe ? MapObj.Layer.FoeBoss : MapObj.Layer.FriendBoss;
		return mapObjSorts.Find(m => m && m.layer == layer);
	}

	//---------------------------------------//
	//                 中断                  //
	//---------------------------------------//
	/// <summary>中断データ用：まだ出ていない敵（敵編成の何番目か）、経過ターン、倒したボスの数</summary>
	public void GetInterruption(out int[] waitWaves, out int turn, out int deadBossCount)
	{
		waitWaves = waves.Select(w => w.index).ToArray();
		turn = turnCount;
		deadBossCount = defeatedBosses.Count;
	}

	/// <summary>同じ seed で CreateWaveList した出現予定に中断データを重ねる（出た敵は中断データから作り直す）</summary>
	public void SetInterruption(int[] waitWaves, int turn, int deadBossCount)
	{
		// Keeps only the waves whose index was saved as waiting and drops the ones already
		// spawned. Rebuilding those spawned units is left to the caller.
		waves.RemoveAll(w => Array.IndexOf(waitWaves, w.index) < 0);
		turnCount = turn;
		// The defeated set is empty after a resume, so killed bosses come off the total instead.
		// With 3 bosses and 1 dead, 2 remain and GetActiveBossCount stays right.
		bossTotal = Mathf.Max(0, bossTotal - deadBossCount);
	}
}
