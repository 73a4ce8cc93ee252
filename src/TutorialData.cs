public class TutorialData { }
