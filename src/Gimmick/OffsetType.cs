/*
 * Center is pinned to 0, so Front is 1 and Back is 2.
 */
namespace Gimmick
{
    /// <summary>
    /// マップ上の表示位置の基準
    /// </summary>
    public enum OffsetType
    {
        Center = 0, //!< 中央
        Front,      //!< 手前
        Back,       //!< 奥
    }
}
