/*
 * Holds the tutorial step list and the enums that the steps' int fields refer to. It also maps a
 * cursor direction to its sway axis and to the rotation of the sprite.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// チュートリアルの手順データを持つアセット
/// </summary>
[System.Serializable]
public class TutorialDataAsset : MonoBehaviour
{
	/// <summary>手順の種類（TutorialData.category）</summary>
	public enum Categorys
	{
		/// <summary>
		/// Stored as ints in TutorialData.category, so changing a number changes the meaning of
		/// existing steps.
		/// </summary>
		None		= 0,
		StartEvent	= 1,	// チュートリアル開始タイミングイベント
		FocusEvent	= 2,	// 単なるフォーカス（画面のどこをタッチしても進む）
		TouchEvent	= 3,	// フォーカス＆タッチで進捗（フォーカスの中だけタッチできる）
		Wait		= 4,	// チュートリアル操作停止
		EndEvent	= 5,	// チュートリアル終了タイミングイベント
		Connect		= 6,	// チュートリアル終了後画面
	}

	/// <summary>ナビウィンドウの出る位置</summary>
	public enum TutorialNaviEntry
	{
		None,
		Top,
		Center,
		Bottom,
	}

	/// <summary>フォーカスの X 座標の基準</summary>
	public enum FocusPivot
	{
		Center,
		Left,	// 画面の左端から
		Right,	// 画面の右端から
	}

	/// <summary>フォーカス枠の強調</summary>
	public enum FocusEmphasis
	{
		None,
		Flashing,	// 輝度変化
		Scaling,	// 拡縮
	}

	/// <summary>カーソルの指す向き（TutorialData.cursorPos）</summary>
	public enum CursorPosition
	{
		Down,
		Up,
		Left,
		Right,
	}

	public List<TutorialData> tutorialDatas = new List<TutorialData>();

	/// <summary>カーソルの揺れる向きの X（-1, 0, 1）</summary>
	public static float CursorDirectionX(int cursorPos)
	{
		// Down, Up and any value outside the enum give 0 on this axis.
		switch ((CursorPosition)cursorPos) {
		case CursorPosition.Left:	return -1f;
		case CursorPosition.Right:	return 1f;
		}
		return 0f;
	}

	/// <summary>カーソルの揺れる向きの Y（-1, 0, 1）</summary>
	public static float CursorDirectionY(int cursorPos)
	{
		switch ((CursorPosition)cursorPos) {
		case CursorPosition.Down:	return -1f;
		case CursorPosition.Up:		return 1f;
		}
		return 0f;
	}

	/// <summary>カーソル画像の回転（度）。下向きの画像を指す向きへ回す。</summary>
	public static float CursorRotation(int cursorPos)
	{
		switch ((CursorPosition)cursorPos) {
		// The cursor image points down, so Down needs no turn. For example, cursorPos 2 (Left)
		// gives X -1, Y 0 and -90 degrees.
		case CursorPosition.Up:		return 180f;
		case CursorPosition.Left:	return -90f;
		case CursorPosition.Right:	return 90f;
		}
		return 0f;
	}
}
