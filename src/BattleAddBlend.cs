/*
 * Lays a grey additive overlay over each listed UISprite. Start creates one UITexture child per
 * sprite, using the given or a default shader, and stores the sprites' colours. Update switches
 * all pairs together whenever the public blend flag changes. Blending sets the sprite to white and
 * shows the overlay at its alpha; clearing it restores the colour and hides the overlay.
 */
using UnityEngine;

/// <summary>
/// UISpriteにグレイ加算処理を追加する
/// </summary>
public class BattleAddBlend : MonoBehaviour {

    [SerializeField] private Shader shader = null;

    private int left;
    [SerializeField] private UISprite[]   sprites = new UISprite[0];
    private UITexture[]  blends;
    private Color[] baseColors;
    [SerializeField] private System.Collections.Generic.List<float> addAlphas = new System.Collections.Generic.List<float>();
    public float blendAlpha = 0.5f;

    public bool blend;
    bool _blend;

    void Start() {
        if (shader == null) {
            shader = Shader.Find("Custom/NT/MinusAddBlend Colored");
        }

        left = sprites.Length;

        if (left == 0) {
            // With nothing to blend, only this component is removed; the GameObject stays.
            Destroy(this);
            return;
        }

        blends = new UITexture[left];
        baseColors = new Color[left];

        // Pads the per-sprite alpha list with blendAlpha so every sprite index has an entry;
        // entries already set in the inspector are kept.
        for( var i=addAlphas.Count; i<left; i++ ) {
            addAlphas.Add( blendAlpha );
        }

        for (int n = left - 1; 0 <= n; n--) {
            var s = sprites[n];
            // Null slots leave blends[n] null too, which Update checks before touching either
            // array.
            if (!s)
                continue;

            var tex = blends[n] = new GameObject("add", typeof(UITexture)).GetComponent<UITexture>();

            // transformの初期化、描画順序の調整、マテリアル生成、スプライト情報更新
            GameBattle.GameUtility.SetAddTextureChild(s, tex, shader);

            ref var color = ref baseColors[n];
            color = s.color;
        }
    }



    void Update() {
        // _blend starts false, so nothing is applied until blend differs from the last applied
        // state. After that, work happens only on changes.
        if (_blend == blend)
            return;

        _blend = blend;

        for (int n = left - 1; 0 <= n; n--) {
            if (!sprites[n] || !blends[n])
                continue;
            //Sprite
            sprites[n].color = blend ? Color.white : baseColors[n];
            //Texture
            blends[n].alpha = blend ? addAlphas[n] : 0;
        }
    }
}
