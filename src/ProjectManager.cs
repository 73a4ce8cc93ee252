/*
 * Sets up the application as a persistent scene singleton. On Awake it sets a 60 fps target, turns
 * off multitouch, loads the version info, saves the screen size, and creates four shared
 * singletons if they are missing. Create returns an existing ProjectManager or instantiates one
 * from a resource prefab. The Create methods instantiate manager prefabs and register them as
 * singletons, mostly only when none is registered. DestroyManagers tears down the registered
 * managers, clears ExternalData's info, and then frees cached textures and unused assets.
 */
using UnityEngine;
using ExitGames.Client.MultiplayCode;

/// <summary>
/// Scene常駐プロジェクトマネージャー。アプリケーション上は、Project が立ち上がってから
/// 全許可 / プレバトル >>> コモン >>> タイトル >>> スプラッシュ と立ち上がるこれがプロジェクトの topmost です
/// [担当範囲] アプリケーション起動、BackGround＆ForeGround
/// </summary>
public class ProjectManager : SingleObject<ProjectManager>
{
	/// <summary>
	/// Prefabs assigned in the inspector and instantiated by the matching Create methods.
	/// </summary>
	[SerializeField] public GameObject preCommonManagerPrefab;

	[SerializeField] public GameObject commonManagerPrefab;
	[SerializeField] public GameObject systemTextManagerPrefab;

	[SerializeField] public GameObject tutorialManagerPrefab;
	[SerializeField] public GameObject purchaseManagerPrefab;
	[SerializeField] public GameObject webviewManagerPrefab;
	[SerializeField] public GameObject criAudioManagerPrefab;
	[SerializeField] public GameObject frameCameraObject;

	/// <summary>
	/// Loaded once in Awake; other code can read it but not replace it.
	/// </summary>
	public VersionInfo versionInfo { get; private set; }

	/// <summary>
	/// The isInstance checks mean a singleton that already exists is kept, not replaced.
	/// </summary>
	protected void Awake()
	{
		// アプリケーションに対して、デフォルトのフレームレートを設定
		Application.targetFrameRate = 60;
		// マルチタッチを無効にする
		Input.multiTouchEnabled = false;
		// versionInfoを認識しておく
		versionInfo = VersionInfo.Load();

		ScreenUtility.SaveScreenSize();

		// AudioManagerのインスタンス化
		if (!SingleObject<AudioManager>.isInstance)
		{
			AudioManager.Create();
		}

		// ExternalDataのインスタンス化
		if (!SingleObject<ExternalData>.isInstance)
		{
			SingleObject<ExternalData>.SetInstance();
		}

		// ResourceManagerのインスタンス化
		if (!SingleObject<ResourceManager>.isInstance)
		{
			SingleObject<ResourceManager>.SetInstance();
		}

		// MultiplayManagerのインスタンス化
		if (!SingleObject<MultiplayManager>.isInstance)
		{
			SingleObject<MultiplayManager>.SetInstance();
		}
	}

	// Sceneの先頭から読めるスクリプト上で実行イベント生成
	public static ProjectManager Create()
	{
		// present check
		ProjectManager prm = GameObject.FindObjectOfType<ProjectManager>();
		// An existing ProjectManager in the scene is returned as it is, without loading the
		// prefab.
		if(prm) { return prm; }

		// The result is the registered singleton rather than prm, so it relies on the new object
		// becoming the SingleObject instance.
		prm = ResourceManager.CreateObject<ProjectManager>("Prefabs/Manager/ProjectManager");
		prm.name = "ProjectManager";
		return SingleObject<ProjectManager>.instance;
	}

	/// <summary>
	/// Instantiates the prefab on every call, with no isInstance check, and then registers it.
	/// </summary>
	public void CreatePreCommonManager()
	{
		ResourceManager.CreateObject<PreCommonManager>(preCommonManagerPrefab);
		SingleObject<PreCommonManager>.SetInstance();
	}

	/// <summary>
	/// Also clears SceneManager's isPreCommonPage flag, but only when a PreCommonManager was
	/// registered.
	/// </summary>
	public void DestroyPreCommonManager()
	{
		if(SingleObject<PreCommonManager>.isInstance)
		{
			GameObject.DestroyObject(SingleObject<PreCommonManager>.instance.gameObject);
			SingleObject<SceneManager>.instance.isPreCommonPage = false;
		}
	}

	/// <summary>
	/// Each Create method follows the same order: instantiate the prefab, then register it with
	/// SetInstance.
	/// </summary>
	public void CreateCommonManager()
	{
		if(!SingleObject<CommonManager>.isInstance)
		{
			ResourceManager.CreateObject<CommonManager>(commonManagerPrefab);
			SingleObject<CommonManager>.SetInstance();
		}
	}

	public void CreateSystemTextManager()
	{
		if(!SingleObject<SystemTextManager>.isInstance)
		{
			ResourceManager.CreateObject<SystemTextManager>(systemTextManagerPrefab);
			SingleObject<SystemTextManager>.SetInstance();
		}
	}

	public void CreatePurchaseManager()
	{
		if(!SingleObject<PurchaseManager>.isInstance)
		{
			ResourceManager.CreateObject<PurchaseManager>(purchaseManagerPrefab);
			SingleObject<PurchaseManager>.SetInstance();
		}
	}

	public void CreateTutorialManager()
	{
		if(!SingleObject<TutorialManager>.isInstance)
		{
			ResourceManager.CreateObject<TutorialManager>(tutorialManagerPrefab);
			SingleObject<TutorialManager>.SetInstance();
		}
	}

	public void CreateCriAudioManager()
	{
		if(!SingleObject<CriAudioManager>.isInstance)
		{
			ResourceManager.CreateObject<CriAudioManager>(criAudioManagerPrefab);
			SingleObject<CriAudioManager>.SetInstance();
		}
	}

	public void CreateWebviewManager()
	{
		if(!SingleObject<WebViewManager>.isInstance)
		{
			ResourceManager.CreateObject<CommonManager>(webviewManagerPrefab);
			SingleObject<WebViewManager>.SetInstance();
		}
	}
	/// <summary>
	/// Each manager is destroyed only if registered. AudioManager, ResourceManager,
	/// MultiplayManager and PreCommonManager are not touched here, and ExternalData keeps its
	/// object but has its info cleared.
	/// </summary>
	public void DestroyManagers()
	{
		if(SingleObject<CommonManager>.isInstance)
        {
        	GameObject.DestroyObject(SingleObject<CommonManager>.instance.gameObject);
        }

		if(SingleObject<SystemTextManager>.isInstance)
        {
        	GameObject.DestroyObject(SingleObject<SystemTextManager>.instance.gameObject);
        }

		if(SingleObject<TutorialManager>.isInstance)
        {
        	GameObject.DestroyObject(SingleObject<TutorialManager>.instance.gameObject);
        }

		if(SingleObject<PurchaseManager>.isInstance)
        {
        	GameObject.DestroyObject(SingleObject<PurchaseManager>.instance.gameObject);
        }

        if(SingleObject<TutorialManager>.isInstance)
        {
        	GameObject.DestroyObject(SingleObject<TutorialManager>.instance.gameObject);
        }

		if(SingleObject<CriAudioManager>.isInstance)
        {
        	GameObject.DestroyObject(SingleObject<CriAudioManager>.instance.gameObject);
        }

		if(SingleObject<WebViewManager>.isInstance)
        {
        	GameObject.DestroyObject(SingleObject<WebViewManager>.instance.gameObject);
        }

        if (SingleObject<ExternalData>.isInstance)
		{
			SingleObject<ExternalData>.instance.DestroyExternalDataInfo();
		}

		// Runs after the destroy calls, so the texture cache and unused assets are released last.
		TextureString.FreeCache();
		Resources.UnloadUnusedAssets();
	}
}
