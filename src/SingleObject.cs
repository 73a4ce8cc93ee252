/*
 * Gives each MonoBehaviour subclass a single shared static instance per type. The instance
 * property and the static SetInstance find an existing component or create a new GameObject
 * carrying one. The protected SetInstance lets a component register itself if none is set, and
 * OnDestroy clears the reference so the next access looks again.
 */
using UnityEngine;

/// <summary>
/// シングルトン オブジェクト
/// </summary>
/// <typeparam name="T">シングルトンクラスの型</typeparam>
public abstract class SingleObject<T> : MonoBehaviour where T : SingleObject<T>
{
    /// <summary>
    /// There is one field per closed generic type, so each subclass T keeps its own instance.
    /// </summary>
    private static T _instance;

    // トランスフォーム
    private Transform m_transform;

    // ゲームオブジェクト
    private GameObject m_gameObject;

    /// <summary>
    /// インスタンスの取得
    /// </summary>
    /// <returns>インスタンス</returns>
    public static T instance
    {
        get
        {
            // Unity's null check is also true for a destroyed object, so a destroyed instance gets
            // replaced here.
            if ( _instance == null )
            {
                // すでにオブジェクトが存在するならそれを返す
                _instance = FindObjectOfType<T>();

                // Singletonのインスタンスが存在しない場合
                if ( _instance == null )
                {
                    // GameObjectを生成し、インスタンスを生成する
                    _instance = new GameObject( typeof(T).ToString() , typeof(T) ).GetComponent<T>();
                }
            }

            return _instance;
        }
    }


    /// <summary>
    /// Runs the same lookup as the instance getter, for callers that want the instance set up
    /// without reading it.
    /// </summary>
    public static void SetInstance()
    {
        if (_instance == null) {
            // すでにオブジェクトが存在するならそれを返す
            _instance = FindObjectOfType<T> ();
            
            // Singletonのインスタンスが存在しない場合
            if (_instance == null) {
                // GameObjectを生成し、インスタンスを生成する
                _instance = new GameObject (typeof(T).ToString (), typeof(T)).GetComponent<T> ();
            }
        }

    }

    /// <summary>
    /// インスタンスを持っているかを返す
    /// </summary>
    public static bool isInstance
    {
        get { return ( _instance != null ); }
    }

    /// <summary>
    /// インスタンスの取得
    /// 従来instanceで取得していたインスタンスとは異なる場合（コンポーネントの誤作動など）があった為追加
    /// </summary>
    /// <returns></returns>
    public Transform GetTransform()
    {
        // Caches the transform after the first call.
        if ( m_transform == null ) { m_transform = transform; }
        return m_transform;
    }

    /// <summary>
    /// インスタンスの取得
    /// 従来instanceで取得していたインスタンスとは異なる場合（コンポーネントの誤作動など）があった為追加
    /// </summary>
    /// <returns></returns>
    public GameObject GetGameObject()
    {
        if ( m_gameObject == null ) { m_gameObject = gameObject; }
        return m_gameObject;
    }

    // Singletonのオブジェクト生成処理
    protected bool SetInstance( T base_instance )
    {
        // Returns false and keeps the first instance if one is already set.
        if ( _instance == null )
        {
            _instance = base_instance;
            return true;
        }

        return false;
    }

    // Singletonのオブジェクト破棄処理
    private void OnDestroy()
    {
        // Runs for any destroyed copy, not only the registered one, so destroying a duplicate also
        // clears the reference until the next lookup.
        _instance = null;
    }

}
