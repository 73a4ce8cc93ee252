public class ShinobiAchievementsReward { }
