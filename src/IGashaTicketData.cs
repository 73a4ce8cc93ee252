/// <summary>
/// ガチャチケット情報
/// </summary>
public interface IGashaTicketData
{
	/// <summary>
	/// 名前ローカライズID取得
	/// </summary>
	/// <returns>名前ローカライズID</returns>
	string GetNameLangId();

	/// <summary>
	/// アイコンID取得
	/// </summary>
	/// <returns>アイコンID</returns>
	int GetIconId();
}
