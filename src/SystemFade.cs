/*
 * Fades a full-screen sprite's alpha toward 1 with In or toward 0 with Out over fadeTime seconds,
 * then calls the given callback once. StartFade only sets the target and shows the sprite. Update
 * moves alpha one step per frame; once the target is reached it hides a transparent sprite and
 * fires the pending callback.
 */
using UnityEngine;

/// <summary>
/// 画面全体のフェード
/// In で fadeSprite を不透明にして画面を隠し、Out で透明に戻す。終わった時にコールバックを呼ぶ。
/// </summary>
public class SystemFade : MonoBehaviour
{
	public UISprite fadeSprite;
	/// <summary>フェードにかける秒数</summary>
	public float fadeTime = 0.3f;

	float alpha = 0f;
	float targetAlpha = 0f;
	System.Action callback = null;

	/// <summary>フェードして画面を隠す</summary>
	public void In(System.Action _callback = null) {
		StartFade(1f, _callback);
	}

	/// <summary>フェードを解いて画面を見せる</summary>
	public void Out(System.Action _callback = null) {
		StartFade(0f, _callback);
	}

	/// <summary>フェード中か</summary>
	public bool InOperation() {
		// Still reports busy on the frame alpha arrives, until Update has run the pending
		// callback.
		return alpha != targetAlpha || callback != null;
	}

	void StartFade(float _target, System.Action _callback) {
		targetAlpha = _target;
		callback = _callback;
		if (fadeSprite != null) {
			fadeSprite.gameObject.SetActive(true);
		}
	}

	void Update() {
		if (alpha != targetAlpha) {
			// A zero or negative fadeTime makes the step 1, so the fade ends in one frame. At 0.3
			// s and 60 fps, alpha moves about 0.056 per frame.
			float step = (fadeTime > 0f) ? Time.deltaTime / fadeTime : 1f;
			alpha = Mathf.MoveTowards(alpha, targetAlpha, step);
			if (fadeSprite != null) {
				fadeSprite.alpha = alpha;
			}
			return;
		}
		// Only a finished fade out deactivates the sprite. After a fade in the sprite stays active
		// and opaque.
		if (fadeSprite != null && alpha <= 0f && fadeSprite.gameObject.activeSelf) {
			fadeSprite.gameObject.SetActive(false);
		}
		if (callback != null) {
			// コールバック内で次のフェードが始まっても良いように先に外す
			System.Action cb = callback;
			callback = null;
			cb();
		}
	}
}
