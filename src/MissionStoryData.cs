public class MissionStoryData { }
