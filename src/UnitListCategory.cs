/// <summary>
/// ユニット一覧に並べるものの種類
/// </summary>
public enum UnitListCategory
{
	/// <summary>キャラ</summary>
	Chara,
}
