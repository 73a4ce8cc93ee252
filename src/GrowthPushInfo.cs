public class GrowthPushInfo { }
