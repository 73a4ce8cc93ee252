/// <summary>
/// 魔法石使用上限用インターフェース
/// </summary>
public interface IGemLimitedData
{
	/// <summary>
	/// 名前取得
	/// </summary>
	/// <returns>名称</returns>
	string GetNameLangId();

	/// <summary>
	/// アイコンID取得
	/// </summary>
	/// <returns>アイコンID</returns>
	uint GetIconId();
}
