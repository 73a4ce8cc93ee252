/*
 * A MonoBehaviour that only carries the achievement master list; the category numbers skip 6 to 8,
 * going from Daily 5 straight to Limited 9.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 忍務（アチーブメント）のマスターデータを持つアセット
/// </summary>
[System.Serializable]
public class ShinobiAchievementsAsset : MonoBehaviour
{
	/// <summary>忍務のカテゴリ（ShinobiAchievementsData.category）</summary>
	public enum AchievementsCategory
	{
		None		= 0,
		Tutorial	= 1,	// 初心者（ランク達成）
		RankC		= 2,
		RankB		= 3,
		RankA		= 4,
		Daily		= 5,
		Limited		= 9,
	}

	public List<ShinobiAchievementsData> achievementsDatas = new List<ShinobiAchievementsData>();
}
