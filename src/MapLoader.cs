/*
 * Loads a map's background and sets up its tiles, writing everything it builds into the
 * destination given by an IDestinationAdaptor. Load is a coroutine: when the background id
 * changed, or nothing is built yet, it loads that background's data, clears the old objects, and
 * builds the map objects and environment effects. It then hands the tile data, background info and
 * enemy set to the Map. isFinished turns false when Load starts and true only when it reaches its
 * end. Clear throws away what was built and empties the lists.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using AssetBundleResource;

/// <summary>
/// マップの読み込み
/// 背景（マップオブジェクト・環境エフェクト）を読み込んで並べ、マップのマス情報を設定する
/// 読み込み先はアダプタが教える
/// </summary>
public class MapLoader
{
	/// <summary>読み込みを頼んだ所</summary>
	public enum CallerType
	{
		Battle,		//!< バトル（敵編成はマップマネージャーが持つ）
		InGameFlow,	//!< 編成をマップに持たせる流れ
	}

	/// <summary>読み込み先</summary>
	public interface IDestinationAdaptor
	{
		CallerType callerType { get; }
		GameReferenceContainer grc { get; }
		ExternalData ed { get; }
		ResourceManager rm { get; }
		ABRManager abrm { get; }
		MapObjSpriteCreate mosc { get; }
		uint mapId { get; }
		MapInfo mapInfo { get; }
		EnemySetData enemySetData { get; }
		Map map { get; }
		uint prevMapBgId { get; set; }
		Transform mapInCharaRoot { get; }
		GameObject mapObjSortTexturePrefab { get; }
		GameObject mapObjSortSpriteStudioPrefab { get; }
		List<EnvEffect> mapEffects { get; set; }
		List<MapObjSort> mapObjSorts { get; set; }
		List<MapObjSort> mapObjBacks { get; set; }
		Transform mapEffectBackRoot { get; }
		Transform mapEffectFloorRoot { get; }
		Transform mapEffectFrontRoot { get; }
		GameObject mapEffectPrefab { get; }
	}

	private const string cMapBgPath = "mapbg/";
	private const string cMapObjTexturePath = "mapobj/";

	private IDestinationAdaptor dst;
	private MapBgInfo bgInfo = new MapBgInfo();
	private bool _isFinished = true;

	public bool isFinished { get { return _isFinished; } }

	public MapLoader(IDestinationAdaptor dst)
	{
		this.dst = dst;
	}

	/// <summary>今のマップを読み込む（背景が変わらなければ背景はそのまま）</summary>
	public IEnumerator Load()
	{
		_isFinished = false;
		MapInfo info = dst.mapInfo;

		// A null mapObjSorts means nothing is built, as on the first load or after Clear;
		// otherwise an unchanged background id keeps the objects and the bgInfo from the last
		// load.
		if(info.mapBgId != dst.prevMapBgId || dst.mapObjSorts == null) {
			yield return LoadBg(info.mapBgId);
			yield return CreateBg();
			dst.prevMapBgId = info.mapBgId;
		}

		Map map = dst.map;
		map.mapId = dst.mapId;
		// A background that changes map chips overrides the tile data in the map info.
		map.SetMapChip(bgInfo.isChangeMapChip ? bgInfo.changeMaps : info.map);
		// Runs after the background is ready, since it receives bgInfo.
		map.Init(info, bgInfo, dst.enemySetData, dst.callerType);
		_isFinished = true;
	}

	private IEnumerator LoadBg(uint mapBgId)
	{
		string name = MapBgInfo.GetAssetName(mapBgId);
		MapBgInfo loaded = null;
		// The callback only records the result; if the asset, its MapBgData or its info is
		// missing, loaded stays null.
		yield return dst.abrm.LoadAssetBundleCoroutine(cMapBgPath + name, name, true, true, false, asset => {
			var go = asset as GameObject;
			MapBgData data = go ? go.GetComponent<MapBgData>() : null;
			loaded = data ? data.mapBgInfo : null;
		});
		// A missing background still gives an empty map to fight on.
		bgInfo = loaded ?? new MapBgInfo();
	}

	/// <summary>前の背景を捨て、背景のオブジェクトとエフェクトを作る</summary>
	private IEnumerator CreateBg()
	{
		Clear();

		// SpriteStudio objects are loaded together before any is made.
		foreach(MapObj o in bgInfo.mapObjList) {
			if(o.isSpriteStudio) { dst.mosc.AddLoadList(o.mapObjId); }
		}
		// Yielding on this makes object creation below wait for the batch load.
		yield return dst.mosc.LoadMapObj(() => { });

		var sorts = new List<MapObjSort>();
		var backs = new List<MapObjSort>();
		foreach(MapObj o in bgInfo.mapObjList) {
			MapObjSort mos = CreateMapObj(o);
			if(!mos) { continue; }
			// The back and floor layers never sort with units.
			if(mos.layer == MapObj.Layer.Back || mos.layer == MapObj.Layer.Floor) { backs.Add(mos); }
			else { sorts.Add(mos); }
			if(mos.format == MapObj.Format.Texture) {
				// The texture arrives after the object exists, so the callback checks that the
				// object and its UITexture are still alive before sizing to the texture.
				yield return dst.abrm.LoadTextureCoroutine(cMapObjTexturePath + o.mapObjId + ".png", tex => {
					if(mos && mos.objTexture) {
						mos.objTexture.mainTexture = tex;
						mos.objTexture.MakePixelPerfect();
					}
				});
			}
		}
		dst.mapObjSorts = sorts;
		dst.mapObjBacks = backs;

		var effects = new List<EnvEffect>();
		foreach(EnvEff e in bgInfo.envEffList) {
			// Layers other than Back and Floor all go to the front root.
			Transform root = e.layer == (int)EnvEff.Layer.Back ? dst.mapEffectBackRoot : e.layer == (int)EnvEff.Layer.Floor ? dst.mapEffectFloorRoot : dst.mapEffectFrontRoot;
			EnvEffect env = dst.mapEffectPrefab.Instantiate<EnvEffect>(root);
			if(!env) { continue; }
			env.Setup(e);
			effects.Add(env);
		}
		dst.mapEffects = effects;
	}

	private MapObjSort CreateMapObj(MapObj o)
	{
		GameObject prefab = o.isSpriteStudio ? dst.mapObjSortSpriteStudioPrefab : dst.mapObjSortTexturePrefab;
		MapObjSort mos = prefab.Instantiate<MapObjSort>(dst.mapInCharaRoot);
		if(!mos) { return null; }

		mos.layer = (MapObj.Layer)o.layer;
		mos.format = o.isSpriteStudio ? MapObj.Format.SpriteStudio : MapObj.Format.Texture;
		mos.mapGimmickId = o.mapGimmickId;
		mos.isBackObj = o.isBackMapObj;
		mos.baseLine = o.baseLine;
		mos.mapPosition = new Vector2(o.x, o.y);
		mos.map = Map.ToIntPosition(mos.mapPosition);
		// Sorted objects draw by their foot line, so lower objects come to the front.
		mos.cachedTransform.localPosition = new Vector3(o.x, -o.y, (o.y + o.baseLine) * 0.01f);
		// A flipped object is mirrored by a negative x scale.
		mos.cachedTransform.localScale = new Vector3(o.isFlip ? -1.0f : 1.0f, 1.0f, 1.0f);

		if(o.isSpriteStudio) {
			mos.spriteController = dst.mosc.CreateMapObj(o.mapObjId);
			if(mos.spriteController) {
				GameBattle.GameUtility.SetTransIdentity(mos.spriteController.cachedTransform, mos.cachedTransform);
				mos.spriteController.PlayEffect(o.action, string.Empty, true);
			}
		}
		return mos;
	}

	/// <summary>作った背景を全て捨てる</summary>
	public void Clear()
	{
		Trash(dst.mapObjSorts);
		Trash(dst.mapObjBacks);
		if(dst.mapEffects != null) {
			foreach(EnvEffect e in dst.mapEffects) { if(e) { Object.Destroy(e.gameObject); } }
		}
		// Nulling mapObjSorts is what makes the next Load rebuild the background.
		dst.mapObjSorts = null;
		dst.mapObjBacks = null;
		dst.mapEffects = null;
	}

	private static void Trash(List<MapObjSort> list)
	{
		// Null lists and destroyed entries are skipped.
		if(list == null) { return; }
		foreach(MapObjSort m in list) { if(m) { m.Trash(); } }
	}
}
