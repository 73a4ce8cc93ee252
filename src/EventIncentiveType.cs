/// <summary>
/// 獲得物(Net.EventInfoData.type)の種類
/// </summary>
public enum EventIncentiveType : uint
{
	/// <summary>キャラクター</summary>
	EVENT_INCENTIVE_CHARACTER = 1,
}
