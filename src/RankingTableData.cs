public class RankingTableData { }
