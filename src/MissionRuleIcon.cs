/*
 * Creates a mission rule icon from a prefab under a given parent and shows a text texture on it,
 * chosen by file name. Generate and Start both cache the UITexture and TextureString components
 * and set the draw depth. SetEnable calls Start first, so the components are fetched even if Unity
 * has not run Start yet, and the flag makes later Start calls return at once.
 */
using UnityEngine;

[RequireComponent( typeof(UITexture) )]
[RequireComponent( typeof(TextureString) )]
public class MissionRuleIcon : TS.DataObjectPool
{
    public const string PATH_MISSION_ICON   = "Prefabs/Mission/MissionRule";
    private const int   DEPTH               = 20;

    private bool            m_IsInitialize  = false;
    private UITexture       m_IconTexture;
    private TextureString   m_StringTexture;

    public MissionRuleIcon()
    {
    }

    public static MissionRuleIcon Generate( Transform root )
    {
        MissionRuleIcon prefab = Resources.Load<MissionRuleIcon>( PATH_MISSION_ICON );
        MissionRuleIcon icon_obj = Instantiate( prefab );

        // Parenting comes before resetting local position and scale, so the icon sits at the
        // root's origin at unit size.
        icon_obj.transform.parent        = root;
        icon_obj.transform.localPosition = Vector3.zero;
        icon_obj.transform.localScale    = Vector3.one;

        icon_obj.m_IconTexture           = icon_obj.GetComponent<UITexture>();
        icon_obj.m_IconTexture.depth     = DEPTH;

        icon_obj.m_StringTexture         = icon_obj.GetComponent<TextureString>();

	    return icon_obj;
    }

	private void Start() {
        if ( m_IsInitialize == true ) return;

	    m_IconTexture           = GetComponent<UITexture>();
        m_IconTexture.depth     = DEPTH;

        m_StringTexture         = GetComponent<TextureString>();

        m_IsInitialize          = true;
    }

    public void SetEnable( string spriteName ) {
        // コンポーネント取得
        Start();

        // 文字ファイル名記録
        m_StringTexture.fileName = spriteName;

        // 文字テクスチャ作成
        m_StringTexture.SetTexture( ResourceManager.ShaderFormat.RGBA );

        // 表示
	    enabled = true;
    }

    public void SetDisable() {
	    enabled = false;
    }
}
