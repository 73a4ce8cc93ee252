public class CombinedOnDemandMissionData { }
