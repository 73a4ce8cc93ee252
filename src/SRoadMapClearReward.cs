public class SRoadMapClearReward { }
