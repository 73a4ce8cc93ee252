using System;

/// <summary>
/// 忍の道の結果画面に渡す情報
/// </summary>
[Serializable]
public class SRoadResultData
{
}
