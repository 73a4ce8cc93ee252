using System;

/// <summary>
/// 忍務（アチーブメント）1 件分のマスターデータ（アセットから読む）
/// </summary>
[Serializable]
public class ShinobiAchievementsData
{
	public int id;
	public int enabled;					// 0 は無効
	public int category;				// ShinobiAchievementsAsset.AchievementsCategory
	public int priority;				// 一覧の並び順（小さい方が先）
	public int state;					// 達成条件の種類
	public int value1;					// 条件の値（目標数など）
	public int value2;					// 条件の値（対象ミッション ID など）
	public int openId;					// 達成後に解放する実績 ID（0 は無し）
	public bool isOverRank;				// 段階表示しない
	public string languageTitleId = string.Empty;
	public string languageId = string.Empty;
	public int pickUpType;				// 一覧で目立たせる報酬（GameConfig.PresentItemType）
	public uint pickUpUnitId;
	public ShinobiAchievementsReward rewardData = new ShinobiAchievementsReward();
}
