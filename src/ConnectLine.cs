/*
 * Animates one rising beam and removes it. SetStartPosition places the beam and restarts its
 * clock. Update grows it over cGrowTime, narrowing from startWidth to endWidth while the height
 * rises from 0 to length, then fades the alpha to zero over cFadeTime and destroys the GameObject.
 */
using UnityEngine;

/// <summary>
/// 連携（共鳴）した時に立ち上る光の帯
/// 伸びきったら消えて自分を破棄する
/// </summary>
public class ConnectLine : MonoBehaviour
{
	/// <summary>伸びる時間と消える時間（秒）</summary>
	private const float cGrowTime = 0.3f;
	/// <summary>
	/// The whole effect lasts cGrowTime plus cFadeTime, 0.7 seconds.
	/// </summary>
	private const float cFadeTime = 0.4f;

	public Texture2D lineTexture;
	public UITexture line;
	public float startWidth = 20.0f;
	public float endWidth = 4.0f;
	public float length = 300.0f;

	[System.NonSerialized] public int renderQueue;

	private float time;

	private Transform _cacheTransform;
	public Transform cacheTransform { get { if(_cacheTransform == null) { _cacheTransform = transform; } return _cacheTransform; } }

	public void FreeTexture()
	{
		if(lineTexture) { Resources.UnloadAsset(lineTexture); }
	}

	public void SetStartPosition(Vector2 position)
	{
		cacheTransform.localPosition = position;
		time = 0.0f;
	}

	void Update()
	{
		time += Time.deltaTime;
		// Example with the defaults: at 0.15 s grow is 0.5, giving width round(lerp(20, 4, 0.5)) =
		// 12 and height 150.
		float grow = Mathf.Clamp01(time / cGrowTime);
		// Negative during growth and clamped to 0; at 0.5 s fade is (0.5 - 0.3) / 0.4 = 0.5, so
		// the alpha is 0.5.
		float fade = Mathf.Clamp01((time - cGrowTime) / cFadeTime);
		if(line) {
			// The beam narrows from the start width to the end width as it rises.
			line.SetDimensions(Mathf.Max(line.minWidth, Mathf.RoundToInt(Mathf.Lerp(startWidth, endWidth, grow))), Mathf.Max(line.minHeight, Mathf.RoundToInt(length * grow)));
			line.alpha = 1.0f - fade;
		}
		// Once fade reaches 1, at 0.7 s, the object destroys itself.
		if(1.0f <= fade) { Destroy(gameObject); }
	}
}
