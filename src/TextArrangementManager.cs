/// <summary>
/// 規約などの文をプラットフォームごとに並べて管理する
/// </summary>
public class TextArrangementManager : SingleObject<TextArrangementManager>
{
	/// <summary>
	/// 文の向き先のプラットフォーム (RulesDataParam.Platform と同じ並び)
	/// </summary>
	public enum TextPlatform
	{
		ANDROID,
		IOS,
	}
}
