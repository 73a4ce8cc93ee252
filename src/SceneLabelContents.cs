/*
 * Drives the screen header. For a transit mode it looks up a label asset, then sets the title from
 * external language data, tints the band and shows or hides the back button. If the asset is
 * missing or has no language ID, the title is cleared instead. currentLangId records what is
 * shown, so callers can use IsChangeHeaderText to decide whether the header needs redrawing.
 */
using UnityEngine;

/// <summary>
/// システムテキストのヘッダー: 画面名のラベル、その色、戻るボタン、ヘルプボタン。
/// 表示内容は遷移モードごとに SceneLabelContentsData が返す SceneLabelContentsAsset で決まる。
/// </summary>
public class SceneLabelContents : MonoBehaviour
{
	/// <summary>画面名</summary>
	public UILabel sceneLabel;
	/// <summary>画面名の帯 (色を付ける)</summary>
	public UIWidget labelBg;
	public GameObject backButton;
	public GameObject helpButton;
	/// <summary>ヘルプボタンの文字画像</summary>
	public TextureString helpTextureString;

	/// <summary>遷移モードごとのラベル設定の表</summary>
	public SceneLabelContentsData labelContentsData;

	/// <summary>表示中の文言キー (null なら何も表示していない)</summary>
	public string currentLangId { get; private set; }

	/// <summary>
	/// Each access goes through the shared ExternalData instance.
	/// </summary>
	public ExternalData ed { get { return SingleObject<ExternalData>.instance; } }

	public SceneLabelContentsAsset GetLabelContentsData(TransitMode _mode)
	{
		// With no table assigned, every mode counts as missing, so SetSceneLabel clears the
		// header.
		if (labelContentsData == null)
		{
			return null;
		}
		return labelContentsData.GetData(_mode);
	}

	/// <summary>
	/// 遷移モードのラベルを表示する
	/// </summary>
	public void SetSceneLabel(TransitMode _mode)
	{
		SceneLabelContentsAsset asset = GetLabelContentsData(_mode);
		if (asset == null || IsDisableHeader(asset))
		{
			// Clearing also nulls currentLangId, so the next mode with text reports a change.
			ResetLabelText();
			return;
		}
		currentLangId = asset.langId;
		sceneLabel.text = ed.GetLanguageData(asset.langId);
		// labelBg and backButton are optional, but sceneLabel is used without a null check and
		// must be assigned.
		if (labelBg != null)
		{
			labelBg.color = GetLabelColor(asset.color);
		}
		if (backButton != null)
		{
			backButton.SetActive(asset.isBackButton);
		}
	}

	/// <summary>
	/// 表示中のラベルを消す (次の SetSceneLabel で出し直す)
	/// </summary>
	public void ResetLabelText()
	{
		currentLangId = null;
		sceneLabel.text = string.Empty;
	}

	/// <summary>
	/// 文言の無い画面はヘッダーを出さない
	/// </summary>
	public bool IsDisableHeader(SceneLabelContentsAsset _asset)
	{
		return string.IsNullOrEmpty(_asset.langId);
	}

	/// <summary>
	/// 表示中の文言と違うか (ヘッダーを出し直す必要があるか)
	/// </summary>
	public bool IsChangeHeaderText(SceneLabelContentsAsset _asset)
	{
		// After ResetLabelText, currentLangId is null, so any asset with a language ID reports a
		// change.
		return currentLangId != _asset.langId;
	}

	static Color GetLabelColor(SceneLabelContentsAsset.LabelColor _color)
	{
		switch (_color)
		{
		case SceneLabelContentsAsset.LabelColor.Blue:   return new Color32(0x3C, 0x8C, 0xE6, 0xFF);
		case SceneLabelContentsAsset.LabelColor.Red:    return new Color32(0xE6, 0x46, 0x3C, 0xFF);
		case SceneLabelContentsAsset.LabelColor.Yellow: return new Color32(0xF0, 0xC8, 0x32, 0xFF);
		case SceneLabelContentsAsset.LabelColor.Violet: return new Color32(0x96, 0x5A, 0xDC, 0xFF);
		// Any colour other than the four listed leaves the band white.
		default:                                        return Color.white;
		}
	}
}
