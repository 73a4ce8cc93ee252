/// <summary>
/// 忍務カテゴリの1行: カテゴリ名・達成数・新着マークを出し、押されたらそのカテゴリの未達成一覧へ。
/// プレイヤーランクが足りないカテゴリは鍵を出して押せない
/// </summary>
public class InfiniteScrollAchievementsCategoryListItem : InfiniteScrollCommonListItemBase
{
	/// <summary>カテゴリ1つ分</summary>
	[System.Serializable]
	public class AchievementsCategory : CommonListItemDataBase
	{
		public AchievementsCategoryRankData categoryData;

		public AchievementsCategory(int _listNo, AchievementsCategoryRankData _categoryData) : base(_listNo)
		{
			categoryData = _categoryData;
		}
	}

	public UILabel categoryName;
	public UILabel completeNum;		// 達成数/全数
	public UnityEngine.GameObject newMark;
	public UnityEngine.GameObject lockObject;

	bool isLock;

	public override void UpdateItem(CommonListItemDataBase _itemData, float _cellPitch)
	{
		base.UpdateItem(_itemData, _cellPitch);
		AchievementsCategoryRankData categoryData = ((AchievementsCategory)_itemData).categoryData;
		categoryName.text = ed.GetLanguageData(categoryData.categoryLangID);
		int[] compValues = ed.GetAchievementsComplete(categoryData.category);
		// compValues[1] is shown over compValues[0], so {10, 4} prints 4/10; null shows nothing.
		completeNum.text = compValues != null ? string.Format("{0}/{1}", compValues[1], compValues[0]) : string.Empty;
		// Locked only when the category rank exceeds the player rank, e.g. rank 20 at player rank
		// 15; equal ranks unlock.
		isLock = categoryData.rank > ed.getPlayerRank;
		lockObject.SetActive(isLock);
		// Locked rows never show the new mark.
		newMark.SetActive(!isLock && ed.ExistNewAchievementInCategory(categoryData.category));
	}

	void OnClick()
	{
		// Clicks on locked rows are ignored, with no sound.
		if (isLock)
		{
			return;
		}
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, ed.getSEVolume);
		// The chosen category is stored in ExternalData before the transition starts.
		ed.achieveCategory = ((AchievementsCategory)itemData).categoryData.category;
		SingleObject<SceneManager>.instance.TransitTo(TransitMode.Achievements_PageListNotAchieved);
	}
}
