public class ArenaRankingReward { }
