public class ShinobiAchievementsAsset { }
