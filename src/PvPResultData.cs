using System;

/// <summary>
/// アリーナ戦の結果画面に渡す情報
/// </summary>
[Serializable]
public class PvPResultData
{
}
