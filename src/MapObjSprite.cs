/*
 * Represents a map object as a sprite controller, an optional effect and an optional texture, and
 * creates those sprites by name. MapObjSort passes colour, position, visibility and pause changes
 * to whichever parts are present. When the object is lost, it fades those parts out over one
 * second, and Trash destroys them together with itself. MapObjSpriteCreate, a singleton, turns an
 * id into a six-digit name, finds a source controller in the sprite resource manager or a static
 * list, and instantiates a copy wrapped in a MapObjSpriteController. AddLoadList queues names with
 * the resource manager, and LoadMapObj runs its load.
 */
using UnityEngine;

using System;
using System.Collections;
using System.Collections.Generic;

//=============================================================================
/**
*   客户端 - Map对象替他物件 / Sprite版
*/
//=============================================================================
[System.Serializable]
public class MapObjSort : MonoBehaviour
	, GameManager.ILostData
{
	public int mapGimmickId;
	public MapObj.Layer layer;
	public MapObj.Format format;

	public MapObjSpriteController spriteController;
	public UITexture objTexture;

	public Vector2 mapPosition;
	public IVector2 map;
	public float baseLine;
	
	public bool isBackObj;

	public Gimmick.IGimmick gimmickLink;


	private SpriteEffectController _effect;

	/// <summary>
	/// 反映対象の SSEffect
	/// </summary>
	public SpriteEffectController effect {
		get {
			return _effect;
		}
		set {
			_effect = value;
		}
	}

	private Transform _cachedTransform;

	public Transform cachedTransform {
		get {
			if( _cachedTransform == null ) {
				_cachedTransform = transform;
			}
			return _cachedTransform;
		}
	}

	private GameObject _cachedGameObject;

	/// <summary>
	/// 対象の CachedGameObject.
	/// </summary>
	public GameObject cachedGameObject {
		get {
			if( _cachedGameObject == null ) {
				_cachedGameObject = gameObject;
			}
			return _cachedGameObject;
		}
	}
	
	/// <summary>
	/// 色情報の変更用インターフェイス.
	/// </summary>
	public Nullable<Color> addColor {
		// Either part may be missing; the same value, null included, goes to each part that
		// exists.
		set {
			if( effect ) {
				effect.addColor = value;
			}
			if( spriteController ) {
				spriteController.addColor = value;
			}
		}
	}

	public Nullable<Color> mulColor {
		set {
			if( effect ) {
				effect.mulColor = value;
			}
			if( spriteController ) {
				spriteController.mulColor = value;
			}
		}
	}
	/// <summary>
	/// ローカル座標.
	/// </summary>
	public Vector3 localPosition {
		set {
			if( effect ) {
				effect.cachedTransform.localPosition = value;
			}
			if( spriteController ) {
				spriteController.cachedTransform.localPosition = value;
			}
		}
	}

	/// <summary>
	/// 表示フラグ
	/// Get は すでに表示されていれば true
	/// </summary>
	public bool show {
		// When a sprite controller exists, its flag alone decides the result, even if the effect
		// is shown. The effect is checked only when there is no sprite controller.
		get {
			if( spriteController ) {
				return spriteController.show;
			}
			if( effect && effect.show ) {
				return true;
			}
			return false;
		}
		set {
			if( spriteController ) {
				spriteController.show = value;
			}
			if( effect ) {
				effect.show = value;
			}
		}
	}

	/// <summary>
	/// 一時停止
	/// </summary>
	/// <param name="pause">True にして中断 / False なら再開.</param>
	public void Pause( bool pause )
	{
		if( spriteController != null ) {
			spriteController.Pause( pause );
		}
		if( effect != null ) {
			effect.Pause( pause );
		}
	}


	//------------------------------------------------------------------------
	// implement GameManager.ILostData


	public void UpdateReset() {
	}

	public bool LostUpdate()
	{
		// Returns true once lostTime is used up, so the caller can stop calling. lostTime starts
		// at 1 and only this method lowers it, so the fade lasts one second of frames: after 0.25
		// s alpha is 0.75, and Max clamps the last step to 0.
		if( lostTime <= 0 ) {
			return true;
		}

		//　徐々に透明に.
		lostTime = Mathf.Max( 0, lostTime - Time.deltaTime );
		// White with only alpha changed fades the parts without tinting them under multiplication.
		// Because the parts are written directly, this also replaces any mulColor set through the
		// property.
		Color color = Color.white;
		color.a = lostTime;
		// 設定.
		if( spriteController ) {
			spriteController.mulColor = color;
		}
		if( objTexture ) {
			objTexture.color = color;
		}
		if( _effect ) {
			_effect.mulColor = color;
		}

		return false;
	}

	// ロスト時間.
	private float lostTime = 1;


	/// <summary>
	/// Each part's GameObject is destroyed on its own, so the parts are removed even when they are
	/// not children of this object.
	/// </summary>
	public void Trash()
	{
		if( spriteController ) {
			GameObject.Destroy( spriteController.cachedGameObject );
		}
		if( objTexture ) {
			GameObject.Destroy( objTexture.cachedGameObject );
		}
		if( _effect ) {
			GameObject.Destroy( _effect.cachedGameObject );
		}

		GameObject.Destroy( gameObject );
	}

}


/// <summary>
/// マップのマップオブジェクトに適用するスプライト用コントローラ
/// </summary>
public class MapObjSpriteController : SpriteEffectController {
	protected override void OnDestroy() {
		SetNoCache();
		base.OnDestroy();
	}
}



/// <summary>
/// マップオブジェクトのスプライト生成
/// </summary>
public class MapObjSpriteCreate : SingleObject<MapObjSpriteCreate>
{
	//------------------------------------------------------------------------------

	/// <summary>
	/// リソース生成に使用するスプライトマネージャ
	/// </summary>
	SpriteResourceManager _srm;
	SpriteResourceManager srm {
		get {
			// Looks up the singleton on first use and reuses it afterwards; Unity's
			// destroyed-object check also makes it look up again if the cached manager was
			// destroyed.
			if( !_srm ) {
				_srm = SingleObject<SpriteResourceManager>.instance;
			}
			return _srm;
		}
	}


	/// <summary>
	/// 起動時処理
	/// </summary>
	void Awake()
	{
		// 自動的に GameManager の子になります）
		if( GameManager.instance ) {
			// Parents itself under GameManager when one exists.
			transform.parent = GameManager.instance.transform;
		}
		// すでにRSM があるなら終了
		if( SingleObject<MapObjSpriteCreate>.instance ) {
			return;
		}
	}
	
	
	/// <summary>
	/// 初回更新前処理
	/// </summary>
	void Start()
	{
		GetGameObject().SetActive( false );
	}
	
	
	/// <summary>
	/// マップオブジェクト名を取得
	/// </summary>
	/// <returns>オブジェクトID</returns>
	public string GetMapObjName(int mapObjId) {
		// Zero-pads to six digits, for example 42 becomes 000042; this is the name both lookups
		// match against.
		return string.Format("{0:D6}", mapObjId);
	}
	
	
	//------------------------------------------------------------------------------
	// 生成リクエスト

	/// <summary>
	/// マップオブジェクト生成.
	/// </summary>
	/// <param name="mapObjId">対象のマップオブジェクトID</param>
	/// <returns>生成されたマップオブジェクト : 生成に失敗したならnull</returns>
	/// 通常の MapObjSpriteController では事前ロード指示が必要かもしれません。
	/// 通常の MapObjSprite がある前提です。
	public MapObjSpriteController CreateMapObj(int mapObjId) {
		return (CreateMapObj(GetMapObjName(mapObjId)));
	}
	

	/// <summary>
	/// マップオブジェクト生成.
	/// </summary>
	/// <param name="mapObjName">対象のマップオブジェクト名</param>
	/// <returns>生成されたマップオブジェクト : 生成に失敗したならnull</returns>
	public MapObjSpriteController CreateMapObj(string mapObjName) {

		// The resource manager is tried first. The static list is searched only when that returns
		// null, and the first entry with exactly this name is used.
		SpriteStudioForUnity.SSController ssc = srm.GetBg( mapObjName );
		if( ssc == null ) {
			foreach( SpriteStudioForUnity.SSController source in resourceMapObjList ) {
				if( source.name == mapObjName ) {
					ssc = source;
					break;
				}
			}
		}
		if( ssc == null ) {
			return null;
		}
		
		// The source is copied, so the returned controller can be changed or destroyed without
		// touching the original. Instantiate appends (Clone) to the name, and it is stripped so
		// the copy keeps the map object name.
		ssc = Instantiate( ssc );
		ssc.name = ssc.name.Replace( "(Clone)" , "" );

		return SpriteResourceManager.CreateControllerObject<MapObjSpriteController>(ssc);
	}
	
	/// <summary>
	/// マップオブジェクト名が存在するかを取得
	/// </summary>
	/// <param name="mapObjName">対象のマップオブジェクト名</param>
	/// <returns>存在するならTRUE</returns>
	public bool IsMapObj( string mapObjName) {
		// Checks the same two places as CreateMapObj, in the same order. Null or empty names
		// return false before either one is consulted.
		if( string.IsNullOrEmpty( mapObjName ) ) {
			return false;
		}
		if(! srm.IsBg( mapObjName )) {
			foreach( SpriteStudioForUnity.SSController source in resourceMapObjList ) {
				if( source.name == mapObjName ) {
					return true;
				}
			}
			return false;
		}
		return true;
	}
	
	/// <summary>
	/// マップオブジェクト生成の事前ロード指示
	/// </summary>
	/// <param name="mapObjId">対象のマップオブジェクトID</param>
	public void AddLoadList(int mapObjId) {
		AddLoadList(GetMapObjName(mapObjId));
	}
	
	/// <summary>
	/// マップオブジェクト生成の事前ロード指示
	/// </summary>
	/// <param name="mapObjName">対象のマップオブジェクト名</param>
	public void AddLoadList(string mapObjName) {
		srm.Add_Bg( mapObjName );
	}
	
	
	/// <summary>
	/// テスト用:すべてロード
	/// </summary>
	/// <param name="callback">Callback.</param>
	public IEnumerator LoadMapObj( System.Action callback )
	{
		IEnumerator routine = null;

		routine = srm.Load_Bg();
		// Steps the resource manager's load routine by hand and yields each value it yields, so a
		// coroutine running this waits for the whole load before the callback runs.
		while( routine.MoveNext() ) { yield return routine.Current; }

		callback();
	}



	//-----------------------------------------------------


	private static List<SpriteStudioForUnity.SSController> resourceMapObjList
		= new List<SpriteStudioForUnity.SSController>();

}
