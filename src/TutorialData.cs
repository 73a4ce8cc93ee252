/*
 * One serialized tutorial step as read from the asset. It holds the progress value it belongs to,
 * its category, and the navigation text, mask and focus rectangles, cursor motion and footer
 * highlight to show. Most int fields hold TutorialDataAsset enum values or 0/1 flags instead of
 * bools.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// チュートリアル 1 手順分のデータ（アセットから読む）
/// </summary>
[Serializable]
public class TutorialData
{
	/// <summary>category のうち、チュートリアルの始まりと終わりの手順</summary>
	public enum Status
	{
		/// <summary>
		/// These values are tied to category numbers, so a category can be compared with them
		/// through a cast.
		/// </summary>
		START	= (int)TutorialDataAsset.Categorys.StartEvent,
		END		= (int)TutorialDataAsset.Categorys.EndEvent,
	}

	public int progress;					// この手順を出すチュートリアル進行度
	public int category;					// TutorialDataAsset.Categorys

	// ナビ
	public int naviEntry;					// TutorialDataAsset.TutorialNaviEntry
	public string navigateLangId = string.Empty;
	public string naviNameLangId = string.Empty;
	public string navigateImage = string.Empty;

	// マスク・フォーカス
	public int isMask;
	public int isFocus;
	/// <summary>
	/// Defaults to 128, so it is not a 0–1 alpha.
	/// </summary>
	public float focusMaskAlpha = 128.0f;
	public int focusPivot;					// TutorialDataAsset.FocusPivot
	public float focusPosX;
	public float focusPosY;
	public float focusWidth;
	public float focusHeight;
	/// <summary>
	/// Extra focus rectangles beside the single one described by the fields above.
	/// </summary>
	public List<FocusDataParam> focusList = new List<FocusDataParam>();

	// カーソル
	public int isCursor;
	public int cursorPos;					// TutorialDataAsset.CursorPosition
	public float cursorFromX;
	public float cursorFromY;
	public float cursorToX;
	public float cursorToY;

	public int footerIcon;					// 色を付けるフッターアイコン（ビット）
}
