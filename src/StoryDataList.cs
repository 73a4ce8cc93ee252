public class StoryDataList { }
