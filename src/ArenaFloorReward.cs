public class ArenaFloorReward { }
