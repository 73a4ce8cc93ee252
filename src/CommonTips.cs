/*
 * Shows the current screen's name in the top notice. SetTipsValue records the mode, looks up its
 * label asset and language text, writes the text, and plays the slide tween forward or in reverse.
 * A missing text manager, asset or language id leaves the text empty, which always slides the
 * notice out.
 */
using UnityEngine;

/// <summary>
/// 画面上部の通知: 画面の文言を出してスライドイン、スライドアウトする
/// </summary>
public class CommonTips : MonoBehaviour
{
	/// <summary>通知の文言</summary>
	public UILabel tipsLabel;
	/// <summary>スライドの演出 (順再生でイン、逆再生でアウト)</summary>
	public TweenPosition slideTween;

	/// <summary>表示中の遷移モード</summary>
	public TransitMode transitMode { get; private set; }

	/// <summary>
	/// True only when slide-in was requested and a non-empty name was found.
	/// </summary>
	public bool isSlideIn { get; private set; }

	/// <summary>
	/// 遷移モードの画面名を通知に出し、_isSlideIn ならスライドイン、でなければスライドアウトする。
	/// 画面名が無いモードは出さない。
	/// </summary>
	public void SetTipsValue(TransitMode _transitMode, bool _isSlideIn)
	{
		transitMode = _transitMode;
		string text = string.Empty;
		if (SingleObject<SystemTextManager>.isInstance && SingleObject<SystemTextManager>.instance.stpm != null)
		{
			SceneLabelContentsAsset asset = SingleObject<SystemTextManager>.instance.stpm.GetLabelContentsData(_transitMode);
			if (asset != null && !string.IsNullOrEmpty(asset.langId))
			{
				text = SingleObject<ExternalData>.instance.GetLanguageData(asset.langId);
			}
		}
		if (tipsLabel != null)
		{
			tipsLabel.text = text;
		}

		// Example: a slide-in request for a mode whose asset has no langId gives empty text, so
		// isSlideIn is false and the tween plays in reverse.
		isSlideIn = _isSlideIn && !string.IsNullOrEmpty(text);
		if (slideTween != null)
		{
			slideTween.Play(isSlideIn);
		}
	}
}
