/*
 * Shows or hides the multi-stamp button during battle and toggles the stamp menu. Start sets the
 * button's initial visibility and registers the close handler on the menu's drag-over trigger.
 * Update then re-checks every frame: it hides the button outside multiplayer or while the stamp
 * menu is open, and it disables the button's collider while a menu window is open. The drag
 * handlers open the menu on a leftward move and close it on a rightward one, and both go through
 * the same toggle.
 */
using UnityEngine;

/// <summary>
/// バトル時の詳細説明Windowと詳細説明ボタン処理クラス
/// </summary>
public class BattleMultiStampMenu : LanguageUtil
{
	public GameObject multiStampButtonObject;				// マルチスタンプボタン
	private BoxCollider stampCollider;						// マルチスタンプボタンのコライダー

	InputManager im;										//入力マネージャ
	GameManager gm;											//ゲームマネージャ

	void Awake()
	{
		im = InputManager.getInstance;
		if (im == null)
		{
			//無い場合は生成を行なう.
			InputManager.Create();
			im = InputManager.getInstance;
		}
		gm = GameManager.instance;
		stampCollider = multiStampButtonObject.GetComponent<BoxCollider>();

	}

	void Start()
	{


		// マルチスタンプのデータリストがあり、かつバトルモードがMultiの時のみ表示
		multiStampButtonObject.SetActive(ed.GetMultiStampDataList(ed.getPlayerRank).Count > 0 && ed.battleMode == GameConfig.BattleMode.Multi);


		// The handler is bound by method name, so renaming OnDragMultiStampOverClose breaks the
		// binding without a compile error.
		EventDelegate del = new EventDelegate(this,"OnDragMultiStampOverClose");
		cm.pageManager.dataPageMultiStamp.multiStampMenuCloseTrigger.onDragOver.Add(del);

	}


	void Update()
	{
		if(gm == null)
			gm = GameManager.instance;
		
		if(gm.battleMode != GameConfig.BattleMode.Multi)
			multiStampButtonObject.SetActive(false);
		else
		{				
			// Only the collider is switched off here, so the button stays visible while a menu
			// window is open.
			stampCollider.enabled = !gm.isOpenMenuWindow;

			multiStampButtonObject.SetActive(!cm.isOpenMultiStampMenu);
		}



	}

	// マルチスタンプメニューが開いているかを取得し
	// 開いていなければ開く
	// 開いていれば閉じる
	public bool IsOpenMultiStampMenu()
	{
		if(!cm.isOpenMultiStampMenu)
			cm.OpenMultiStampMenu();
		else
			cm.CloseMultiStampMenu();

		// Returns the state after toggling, so true means the menu is now open.
		return cm.isOpenMultiStampMenu;
	}

	// ドラッグオーバーで開く用
	public void OnDragMultiStampOver()
	{
		if(im.Move.x < 0)
		{			
			IsOpenMultiStampMenu();
		}
	}

	// ドラッグオーバーで閉じる用
	public void OnDragMultiStampOverClose()
	{
		if(im.Move.x > 0)
		{			
			IsOpenMultiStampMenu();
		}
	}

}
