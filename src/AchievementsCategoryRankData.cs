public class AchievementsCategoryRankData { }
