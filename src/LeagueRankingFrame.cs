/*
 * Styles a ranking entry frame by id. The frame sprite name is built from the id, and two lookup
 * tables pick the rank background and decoration sprites. A null entry means the base background
 * is used instead, or the decorations are hidden.
 */
using UnityEngine;

[System.Serializable]
public class LeagueRankingFrame
{
    /// <summary>
    /// Indexed by frame id 0 to 5; id 0 has no rank background, so the plain base background stays
    /// visible.
    /// </summary>
    private static readonly string[] bgSpriteName = new string[] 
    {
        null,
        "common_info_list_inner_bg_01",
        "common_info_list_inner_bg_02",
        "common_info_list_inner_bg_03",
        "common_info_list_inner_bg_04",
        "common_info_list_inner_bg_05"
    };
    /// <summary>
    /// Only ids 3 to 5 carry side decorations.
    /// </summary>
    private static readonly string[] decorationSpriteName = new string[] 
    {
        null,
        null,
        null,
        "common_info_list_inner_decoration_03",
        "common_info_list_inner_decoration_04",
        "common_info_list_inner_decoration_05"
    };

    public UISprite frame = null;
    public UISprite baseBg = null;
    public UISprite rankBgLeft = null;
    public UISprite rankbgRight = null;
    public UISprite rankDecorationLeft = null;
    public UISprite rankDecorationRight = null;
    public UISprite managementSupportBg = null;

    public void SetFrame(uint _frameId = 0)
    {
        // D2 pads the id to two digits, so id 4 gives userinfo_list_frame_04; ids above 5 run past
        // both tables and throw an index error.
        frame.spriteName = string.Format("userinfo_list_frame_{0:D2}", _frameId);

        // Both rank background sides share one sprite name, and either they or the base background
        // is shown, never both.
        if (bgSpriteName[_frameId] == null)
        {
            baseBg.enabled = true;
            rankBgLeft.enabled = rankbgRight.enabled = false;
        }
        else
        {
            baseBg.enabled = false;
            rankBgLeft.enabled = rankbgRight.enabled = true;
            rankBgLeft.spriteName = rankbgRight.spriteName = bgSpriteName[_frameId];
        }

        if (decorationSpriteName[_frameId] == null)
        {
            rankDecorationLeft.enabled = rankDecorationRight.enabled = false;
        }
        else
        {
            rankDecorationLeft.enabled = rankDecorationRight.enabled = true;
            rankDecorationLeft.spriteName = rankDecorationRight.spriteName = decorationSpriteName[_frameId];
        }
    }
}
