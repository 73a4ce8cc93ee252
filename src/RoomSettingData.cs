using System;

/// <summary>
/// マルチ部屋を作るときの設定
/// </summary>
[Serializable]
public class RoomSettingData
{
}
