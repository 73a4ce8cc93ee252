/*
 * Holds a large boss drawn as a map object and plays two effects on it from Update: an additive
 * flash that fades out and a sideways shake that dies down. Setup must run first, because it
 * records the object's local position as the rest point that every shake frame is offset from.
 * Flash and SafeShakeRight only load counters, and Update spends one frame of each counter per
 * call.
 */
using UnityEngine;

/// <summary>
/// マップオブジェクトとして描かれる大型ボスの基底クラス
/// 点滅と揺れの演出を受け持つ
/// </summary>
public abstract class BossBase : MonoBehaviour
{
	/// <summary>ボスの陣営</summary>
	public enum Camp
	{
		Foe,		//!< 敵側
		Friend,		//!< 味方側
	}

	/// <summary>ボスを構成するユニットの部位</summary>
	public enum Parts
	{
		Invalid,		//!< ボスの部位ではない
		Body,			//!< 本体（倒すとボス撃破）
		Destructible,	//!< 破壊可能な部位（本体撃破で一緒に消える）
	}

	protected MapObjSort mapObj;
	protected CharacterUnit body;
	protected Camp camp;

	private Vector3 basePosition;
	private Color flashColor;
	private int flashFrame;
	private int flashLength;
	private float shakePower;
	private int shakeCount;
	private int shakeFrame;
	private int shakeLength;

	public Camp getCamp { get { return camp; } }
	public CharacterUnit getBody { get { return body; } }

	public virtual void Setup( Camp camp, MapObjSort mapObj, CharacterUnit body )
	{
		this.camp = camp;
		this.mapObj = mapObj;
		this.body = body;
		// Without a map object the rest point stays at its default, and Update returns early
		// anyway.
		if( mapObj ) basePosition = mapObj.cachedTransform.localPosition;
	}

	/// <summary>指定フレームの間、加算色で点滅させる（色は段々と抜ける）</summary>
	public void Flash( Color color, int frame )
	{
		flashColor = color;
		// Clamping to at least 1 keeps the divisor in Update nonzero, so a frame of 0 still
		// flashes once.
		flashFrame = flashLength = Mathf.Max( 1, frame );
	}

	/// <summary>横方向に揺らす。揺れ幅は時間と共に小さくなる</summary>
	/// <param name="power">揺れ幅</param>
	/// <param name="count">往復の回数</param>
	/// <param name="frame">揺れるフレーム数</param>
	public void SafeShakeRight( float power, int count, int frame )
	{
		shakePower = power;
		shakeCount = Mathf.Max( 1, count );
		shakeFrame = shakeLength = Mathf.Max( 1, frame );
	}

	protected virtual void Update()
	{
		if( !mapObj ) return;

		if( 0 < flashFrame ) {
			--flashFrame;
			float t = (float)flashFrame / flashLength;
			// With frame 4, the count goes 3, 2, 1, 0, so the colour is scaled by 0.75, 0.5 and
			// 0.25, and the last frame clears it with null.
			mapObj.addColor = 0 < flashFrame ? (Color?)(flashColor * t) : null;
		}

		if( 0 < shakeFrame ) {
			--shakeFrame;
			// On the last frame shakeFrame is 0, so t is 1 and x is 0, which puts the object back
			// on basePosition.
			float t = 1.0f - (float)shakeFrame / shakeLength;
			// A sine wave of count round trips whose width fades to zero at the end.
			float x = Mathf.Sin( t * shakeCount * 2.0f * Mathf.PI ) * shakePower * ( 1.0f - t );
			mapObj.localPosition = basePosition + Vector3.right * x;
		}
	}
}
