/*
 * Values naming which side a gimmick's effect applies to; All is zero.
 */
namespace Gimmick
{
    /// <summary>
    /// ギミックが効果を及ぼす陣営
    /// </summary>
    public enum Target
    {
        All = 0,    //!< 敵味方全員
        Attacker,   //!< 攻撃側（敵ユニット）
        Defender,   //!< 防御側（味方ユニット）
    }
}
