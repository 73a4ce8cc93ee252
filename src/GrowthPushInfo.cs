using System;

/// <summary>
/// 通知 ID の一覧（デバッグ・リリース、日本・グローバルで分ける）
/// </summary>
[Serializable]
public class GrowthPushInfo
{
}
