public class ShinobiAchievementsData { }
