/*
 * Moves a finger sprite back and forth between two points. SetCursor adds the sprite once, sets it
 * up, puts it at the start point and restarts the timer. Update then moves it with a ping-pong, so
 * it reaches the far point every MoveTime seconds.
 */
using UnityEngine;

/// <summary>
/// チュートリアルの指カーソル
/// from と to の間を MoveTime 秒で行って戻る(from と to が同じなら止まったまま)。
/// 向きは TutorialManager がこのオブジェクトの回転で付ける。
/// </summary>
public class TutorialCursor : MonoBehaviour
{
	public const string CursorSpriteName = "tutorial_cursor";
	public const float MoveTime = 0.5f;

	private UISprite sprite;

	private Vector2 from;
	private Vector2 to;
	private float startTime;

	// Cursor設定
	public void SetCursor( Vector2 _from, Vector2 _to, UIAtlas atlas )
	{
		if( sprite == null ) {
			sprite = gameObject.AddComponent<UISprite>();
		}
		sprite.atlas = atlas;
		sprite.spriteName = CursorSpriteName;
		// Sizes the sprite to its pixel size in the atlas.
		sprite.MakePixelPerfect();
		// フォーカス枠より手前に出す
		sprite.depth = 2;

		from = _from;
		to = _to;
		startTime = Time.time;

		transform.localPosition = new Vector3( from.x, from.y );
	}

	void Update()
	{
		// rate goes from 0 to 1 over MoveTime, then back. 0.75 s after start gives 0.5, halfway on
		// the way back.
		float rate = Mathf.PingPong( Time.time - startTime, MoveTime ) / MoveTime;
		Vector2 position = Vector2.Lerp( from, to, rate );

		transform.localPosition = new Vector3( position.x, position.y );
	}
}
