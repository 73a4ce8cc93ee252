namespace Net { public class BattleInterruptedData { } }
