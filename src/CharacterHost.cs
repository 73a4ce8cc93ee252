/// <summary>
/// リーグ戦でホスト側（左側・守備側）に並ぶユニット
/// </summary>
public class CharacterHost : CharacterPvP
{
}
