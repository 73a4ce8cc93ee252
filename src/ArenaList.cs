using System;

/// <summary>
/// アリーナ 1 つ分のデータ（アセットから読む）
/// </summary>
[Serializable]
public class ArenaList
{
}
