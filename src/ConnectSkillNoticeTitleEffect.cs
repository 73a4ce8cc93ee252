using UnityEngine;

/// <summary>
///特定コネクトスキル時に表示するお知らせ大元のタイトル用 エフェクトコンポーネントクラス
/// </summary>
public class ConnectSkillNoticeTitleEffect : MonoBehaviour{
    // Use this for initialization
    void Start()
    {
 
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void Destroy()
    {
        // This destroys the whole GameObject, not just this component.
        Destroy(this.gameObject);
    }

}
