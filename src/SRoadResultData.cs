public class SRoadResultData { }
