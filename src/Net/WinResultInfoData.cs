/*
 * Groups the ranking-point, title-point and jewel breakdowns earned by a league win, each read
 * from the server dictionary as a nested object.
 */
using System;
using System.Collections.Generic;

namespace Net
{
	/// <summary>
	/// リーグ勝利時の獲得内訳
	/// </summary>
	[Serializable]
	public class WinResultInfoData
	{
		public RankPtWinData ranking_pt;
		public TitlePtWinData title_pt;
		public JewelSpecialWinData jewel_special;

		public WinResultInfoData()
		{
			Initialize();
		}

		/// <summary>サーバーから届いた辞書の各キーを読む</summary>
		public WinResultInfoData(object _value)
		{
			Initialize();
			Dictionary<string, object> dic = _value as Dictionary<string, object>;
			// Each part is read through HttpConnect.DeserializeObjectToSingle only when its key is
			// present. Otherwise the empty object Initialize created stays, so a missing key
			// leaves a zeroed breakdown rather than null.
			if (dic != null && dic.ContainsKey("ranking_pt")) { ranking_pt = HttpConnect.DeserializeObjectToSingle<RankPtWinData>( dic, "ranking_pt" ); }
			if (dic != null && dic.ContainsKey("title_pt")) { title_pt = HttpConnect.DeserializeObjectToSingle<TitlePtWinData>( dic, "title_pt" ); }
			if (dic != null && dic.ContainsKey("jewel_special")) { jewel_special = HttpConnect.DeserializeObjectToSingle<JewelSpecialWinData>( dic, "jewel_special" ); }
		}

		/// <summary>メンバの初期化</summary>
		public void Initialize()
		{
			ranking_pt = new RankPtWinData();
			title_pt = new TitlePtWinData();
			jewel_special = new JewelSpecialWinData();
		}
	}
}
