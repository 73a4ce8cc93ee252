/// <summary>
/// リーグ戦でゲスト側（右側・攻撃側）に並ぶユニット
/// 攻撃側のプレイヤーとして扱うので、攻撃範囲は左右反転される
/// </summary>
public class CharacterGuest : CharacterPvP
{
	/// <summary>
	/// A guest is always the attacker and never the defender.
	/// </summary>
	public override bool isAttacker { get { return true; } }
	public override bool isDefender { get { return false; } }
}
