/*
 * Serializable data for one help entry read from an asset: limits on when and where it appears,
 * the screens it belongs to and its pages of language IDs. Callers check the screen with
 * isTransitMode and the rank and league-title requirement with IsSubState.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 画面に入ったときに出す説明（ヘルプ）1 件分のデータ（アセットから読む）
/// </summary>
[Serializable]
public class DescriptionDisplayData
{
	/// <summary>説明 1 ページ分の文言</summary>
	[Serializable]
	public class TextData
	{
		public string titleLangId = string.Empty;
		public string textLangId = string.Empty;
	}

	/// <summary>説明を出す画面</summary>
	[Serializable]
	public class PageData
	{
		public List<TransitMode> transitModeList = new List<TransitMode>();
	}

	public int id;
	public bool enabled;
	public int count;							// 0 は 1 回だけ、正は回数まで、負は何度でも
	public int country;							// 1 は日本版だけ、2 は日本版以外だけ、他はどちらでも
	public string appVersion = string.Empty;	// 出すのに要るアプリのバージョン
	public uint subStateRank;					// 出すのに要るプレイヤーランク
	public uint subStateLeagueTitleId;			// 出すのに要るリーグ称号 ID
	public List<int> withReadedIds = new List<int>();	// 一緒に読んだことにする説明
	public PageData pageData = new PageData();
	public List<TextData> textData = new List<TextData>();

	public bool isTransitMode(TransitMode _mode)
	{
		// A null pageData gives false instead of throwing.
		return pageData != null && pageData.transitModeList.Contains(_mode);
	}

	/// <summary>プレイヤーランクとリーグ称号が出す条件に届いている</summary>
	public bool IsSubState(uint _playerRank, uint _leagueTitleId)
	{
		// Both minimums must be met; with both at zero every player passes, while rank 10 against
		// a required 12 fails whatever the title.
		return _playerRank >= subStateRank && _leagueTitleId >= subStateLeagueTitleId;
	}
}
