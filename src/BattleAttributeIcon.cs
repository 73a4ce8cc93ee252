/*
 * Animates a UI attribute icon from one attribute to another. Init shows the current attribute and
 * prepares a hidden clone. IconChange loads the target into the clone. IconUpdate cross-fades the
 * two and moves the icon by toVec scaled by an eased curve of t. IconEnd copies the target onto
 * the original and restores the position. Calls are expected in that order, with t running 0 to 1
 * in between.
 */
using System;
using UnityEngine;

public class BattleAttributeIcon : MonoBehaviour {
    Transform _cachedTransform;
    GameObject _cachedGameObject;

    public Transform cachedTransform { get { if (!_cachedTransform) _cachedTransform = transform; return _cachedTransform; } }
    public GameObject cachedGameObject { get { if (!_cachedGameObject) _cachedGameObject = gameObject; return _cachedGameObject; } }

    [SerializeField] UISprite icon;
    UISprite icon2  ;
    [SerializeField] UISprite frame;
    float fromFrameAlpha;
    float toFrameAlpha  ;
    [SerializeField] Vector3 toVec;
    Vector3 fromP ;

    public void Init(int attribute) {

        // True only for attributes 1 to 5. For example, 0 clamps to 1 and fails the test, so the
        // icon is blanked and the frame hidden.
        if (attribute == Mathf.Clamp(attribute, 1, 5)) {
            icon.spriteName = GameConfig.mainAttrIconLargeNameList[attribute];
            frame.alpha = fromFrameAlpha = toFrameAlpha = 1;
        }
        else {
            icon.spriteName = string.Empty;
            frame.alpha = fromFrameAlpha = toFrameAlpha = 0;
        }

        //切り替え用
        icon2 = icon2 ?? UnityEngine.Object.Instantiate(icon);
        var tcf = icon.cachedTransform;
        var tcf2 = icon2.cachedTransform;
        tcf2.parent           = tcf.parent;
        tcf2.localPosition    = tcf.localPosition;
        tcf2.localScale       = tcf.localScale;
        icon2.cachedGameObject.SetActive(false);
        icon2.spriteName      = icon.spriteName;
        // One depth above the original so the incoming icon draws on top during the fade.
        icon2.depth++;
        fromP = cachedTransform.localPosition;
    }

    public void IconChange(int attribute) {

        //切り替え用
        if (attribute == UnityEngine.Mathf.Clamp(attribute, 1, 5)) {
            icon2.spriteName = GameConfig.mainAttrIconLargeNameList[attribute];
            toFrameAlpha = 1;
        }
        else {
            icon2.spriteName = string.Empty;
            toFrameAlpha = 0;
        }
        icon2.cachedGameObject.SetActive(true);
        icon2.alpha = 0;
    }


    public void IconUpdate(float t) {

        icon.alpha  = 1 - t;
        icon2.alpha = t;
        // The frame fades only when the presence of an attribute changes. Going from attribute 2
        // to 4 keeps both ends at 1.
        frame.alpha = Mathf.Lerp(fromFrameAlpha, toFrameAlpha, t);
        cachedTransform.localPosition = fromP + (toVec * GameBattle.GameUtility.EaseQuadRoundTrip(t));
    }

    public void IconEnd() {
        icon.spriteName = icon2.spriteName;
        icon.alpha      = 1;
        icon2.cachedGameObject.SetActive(false);
        cachedTransform.localPosition = fromP;
        // Making the target alpha the new start means the next change fades from the frame's
        // current state.
        frame.alpha = fromFrameAlpha = toFrameAlpha;
    }
}
