/*
 * Serializable container of stages grouped into Stage entries, each tagged with a category.
 * SubCategory counts up from None 0, matching the ints stored in StageData.subCategory.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// ミッションステージの一覧(アセットから読む)
/// </summary>
[Serializable]
public class StageInfo
{
	/// <summary>ステージのサブカテゴリ</summary>
	public enum SubCategory
	{
		None = 0,
		Normal,
		GetCoin,
		GetExp,
		Extras,
		Growth,
		Awake,
		Campaign,
		Boos,
		Event,
		Tutorial,
		Beginner,
		ExLimit,
		LimitedTimes,
	}

	/// <summary>ステージのまとまり(カテゴリごと)</summary>
	[Serializable]
	public class Stage
	{
		public GameConfig.StageCategory category;
		public List<StageData> stageList = new List<StageData>();
	}

	public List<Stage> stages = new List<Stage>();
}
