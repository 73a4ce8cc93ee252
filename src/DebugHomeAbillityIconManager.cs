/// <summary>
/// デバッグAPI画面(キャラ追加)で表示する戦技アイコン管理
/// Homeシーンのアイコン管理と同じ並べ方・長押しの吹き出しを使う。
/// </summary>
public class DebugHomeAbillityIconManager : HomeAbilityIconManager
{
}
