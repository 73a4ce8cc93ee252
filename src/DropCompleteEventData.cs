public class DropCompleteEventData { }
