public class TutorialDataAsset { }
