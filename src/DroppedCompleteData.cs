using System;

/// <summary>
/// ドロップコンプリートの進み具合（ミッション 1 つ分）
/// </summary>
[Serializable]
public class DroppedCompleteData
{
}
