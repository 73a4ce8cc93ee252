/*
 * Draws a sliced frame sprite around the hole, sized to the hole plus a margin on each side, and
 * can pulse its alpha, its scale or both. SetFocus sizes the frame and restarts the timer. The two
 * Set calls each turn on one effect and also restart the timer. Once an effect is on it stays on
 * for this object.
 */
using UnityEngine;

/// <summary>
/// チュートリアルのフォーカス枠
/// 穴の中心に置かれ、穴を offset だけ広げた枠をアトラスのスプライトで描く。
/// 強調(明滅・拡縮)は PulseTime 秒で行って戻る。
/// </summary>
public class TutorialFocus : MonoBehaviour
{
	public const string FocusSpriteName = "tutorial_focus";
	public const float PulseTime = 0.5f;

	private UISprite sprite;

	private bool isFlashing;
	private float flashAlpha = 1.0f;

	private bool isScaling;
	private Vector3 scaling = Vector3.zero;

	private float startTime;

	// Focus設定
	public void SetFocus( Rect hole, UIAtlas atlas, float offset )
	{
		if( sprite == null ) {
			sprite = gameObject.AddComponent<UISprite>();
		}
		sprite.atlas = atlas;
		sprite.spriteName = FocusSpriteName;
		sprite.type = UIBasicSprite.Type.Sliced;
		// For example, a 200×100 hole with offset 10 gives a 220×120 frame. Fractions are cut off.
		sprite.width = ( int )( hole.width + offset * 2.0f );
		sprite.height = ( int )( hole.height + offset * 2.0f );
		sprite.depth = 1;
		sprite.alpha = 1.0f;

		// Restarting the timer puts an active pulse back at its start.
		startTime = Time.time;
	}

	// 明滅：不透明から _alpha までを往復する
	public void SetFocusAlpha( float _alpha )
	{
		isFlashing = true;
		flashAlpha = _alpha;
		startTime = Time.time;
	}

	// 拡縮：等倍から (1 + _x, 1 + _y) 倍までを往復する
	public void SetFocusScaling( float _x, float _y )
	{
		isScaling = true;
		scaling = new Vector3( _x, _y, 0.0f );
		startTime = Time.time;
	}

	void Update()
	{
		if( !isFlashing && !isScaling ) {
			return;
		}

		// With _alpha 0.3, the alpha goes 1 to 0.3 and back to 1 every second.
		float rate = Mathf.PingPong( Time.time - startTime, PulseTime ) / PulseTime;

		if( isFlashing && sprite != null ) {
			sprite.alpha = Mathf.Lerp( 1.0f, flashAlpha, rate );
		}
		if( isScaling ) {
			// A scaling of (0.1, 0.2) peaks at 1.1 × 1.2. The z scale stays at 1.
			transform.localScale = Vector3.one + scaling * rate;
		}
	}
}
