using System;

/// <summary>
/// ドロップコンプリートで得た報酬 1 つ分
/// </summary>
[Serializable]
public class DropCompleteEventData
{
}
