using System;

/// <summary>
/// アリーナのランキング表 1 段分（アセットから読む）
/// </summary>
[Serializable]
public class RankingTableData
{
}
