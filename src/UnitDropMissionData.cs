public class UnitDropMissionData { }
