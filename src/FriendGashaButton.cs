/*
 * Holds the label for a draw's point cost and that draw's id.
 */
using UnityEngine;

public class FriendGashaButton : LanguageUtil
{
    public UILabel usePointLabel;    //	チャレンジポイント

    public uint gashaId;
}
