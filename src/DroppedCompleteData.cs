public class DroppedCompleteData { }
