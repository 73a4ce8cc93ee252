public class PvPResultData { }
