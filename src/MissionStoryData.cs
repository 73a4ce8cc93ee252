/// <summary>
/// ミッションテーブルから取得したストーリー情報（戦闘前後に流すストーリー）の一時保持用
/// </summary>
public class MissionStoryData
{
	public uint story_id;
}
