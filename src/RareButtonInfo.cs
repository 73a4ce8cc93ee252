/// <summary>
/// 絞り込み画面のレア度ボタン1つ分の情報 (ExternalData.filterRareButtonInfos)
/// </summary>
public class RareButtonInfo
{
}
