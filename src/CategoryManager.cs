/*
 * Builds the four category buttons and keeps a list of the enabled ones in step with a flick menu
 * and a rolling item controller. Both Reloading overloads first recompute every button's enabled
 * state. A rebuild runs when the OR of enabled IDs differs from that of the current active list,
 * or, in the overload, when a non-default page is requested. It rebuilds the active list,
 * reparents the buttons, renews the flick menu and reloads the rolling items. Update forwards the
 * flick menu's index and display index to the rolling controller.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 左ナビゲーションボタン管理クラス
/// </summary>
public class CategoryManager
{
	FlickMenuBase m_FlickMenu;

	RollingItemControllerTri m_RollingController;

	Transform m_ButtonRoot;

	float[] m_ButtonSelect;

	List<CategoryButtonBase> m_ButtonList = new List<CategoryButtonBase>();

	List<CategoryButtonBase> m_ActiveButtonList = new List<CategoryButtonBase>();

	public static CategoryManager Create( GameObject eventTarget , FlickMenuBase flickMenu , RollingItemControllerTri rollingController , Transform cacheRoot , Transform buttonRoot , GameObject buttonPrefab )
	{
		CategoryManager manager = new CategoryManager();

		//ボタンの作成
		manager.AddButton( new CategoryButtonMenu( cacheRoot ) );
		manager.AddButton( new CategoryButtonStoryMission( cacheRoot ) );
		manager.AddButton( new CategoryButtonEventMission( cacheRoot ) );
		manager.AddButton( new CategoryButtonArena( cacheRoot ) );

		//ボタンの動作設定
		for ( int i = 0 ; i < manager.m_ButtonList.Count ; ++i )
		{
			// SetButton only needs each button's cache root, so it can run before the fields below
			// are assigned.
			manager[i].SetButton( eventTarget , buttonPrefab );
		}

		manager.m_FlickMenu = flickMenu;
		manager.m_ButtonRoot = buttonRoot;
		manager.m_RollingController = rollingController;

		//再ロード処理
		manager.Reloading();

		return manager;
	}

	/// <summary>
	/// 更新処理
	/// </summary>
	public void Update()
	{
		int index = m_FlickMenu.index;
		m_RollingController.OnEmulate( index , m_FlickMenu.dispIndex );
	}

	/// <summary>
	/// カテゴリーボタンを追加する
	/// </summary>
	/// <param name="button"></param>
	void AddButton( CategoryButtonBase button )
	{
		m_ButtonList.Add( button );
	}

	/// <summary>
	/// カテゴリーボタンにアクセスする
	/// </summary>
	/// <param name="index"></param>
	/// <returns></returns>
	public CategoryButtonBase this[int index]
	{
		get
		{
			return m_ButtonList[index];
		}
		set
		{
			m_ButtonList[index] = value;
		}
	}

	/// <summary>
	/// FlickMenuのリセット
	/// </summary>
	/// <param name="pageIndex"></param>
	public void ResetMenu( int pageIndex )
	{
		// Both index fields get the same value, clamped to 0..count-1; with 3 pages, a request for
		// 5 gives 2.
		m_FlickMenu.dispIndex = m_FlickMenu.index
			= Mathf.Clamp( pageIndex , 0 , m_FlickMenu.count-1 );
	}

	/// <summary>
	/// 再ロード処理
	/// </summary>
	public void Reloading( int pageIndex )
	{
		// Passing the default index skips the reload unless the enabled buttons changed.
		if ( !IsReload() && !IsReload( pageIndex ) ) return;
		
		OnReloading( pageIndex );
	}

	/// <summary>
	/// 再ロード処理
	/// </summary>
	public void Reloading()
	{
		if ( !IsReload() ) return;

		OnReloading( DefaultIndex );
	}

	/// <summary>
	/// デフォルトインデックス
	/// </summary>
	/// <returns></returns>
	int DefaultIndex
	{
		get
		{
			// EventMission has value 2, so the third enabled page opens by default.
			const int DEFAULT = (int)CategoryButtonBase.Index.EventMission;
			return DEFAULT;
		}
	}

	/// <summary>
	/// 再ロードの確認
	/// </summary>
	/// <returns></returns>
	bool IsReload()
	{
		//アクティブボタンのIdを取得
		int nowId = 0;

		for ( int i = 0 ; i < m_ActiveButtonList.Count ; ++i )
		{
			nowId |= m_ActiveButtonList[i].Id;
		}

		//ボタンの有効状態からアクティブボタンのIdを取得
		int nextId = 0;

		for ( int i = 0 ; i < m_ButtonList.Count ; ++i )
		{
			// Side effect: every button's IsEnable is refreshed here and OnReloading reads it, so
			// this check must run before a reload.
			m_ButtonList[i].IsEnable = m_ButtonList[i].CheckValid();
			
			if ( m_ButtonList[i].IsEnable )
			{
				nextId |= m_ButtonList[i].Id;
			}
		}
		// Only the set of enabled IDs is compared, not the order of the buttons.
		return ( nowId != nextId );
	}
	
	bool IsReload( int pageIndex )
	{
		return ( DefaultIndex != pageIndex );
	}
	
	void OnReloading( int pageIndex )
	{
		//ボタンのリロード
		m_ActiveButtonList.Clear();
		// Both lists are rebuilt in button order, so active buttons and rolling items keep
		// matching indices.
		m_RollingController.itemList.Clear();
		for( int i = 0 ; i < m_ButtonList.Count ; ++i )
		{
			if ( m_ButtonList[i].IsEnable )
			{
				//ステータスの更新
				m_ActiveButtonList.Add( m_ButtonList[i] );
				m_RollingController.itemList.Add( m_ButtonList[i].ButtonMessage.gameObject );
				m_ButtonList[i].Enable( m_ButtonRoot );
			}
			else
			{
				m_ButtonList[i].Disable();
			}
		}
		
		//メニューを更新する
		m_FlickMenu.Renew( m_ActiveButtonList.Count );
		ResetMenu( pageIndex );
		
		//リロード処理
		m_RollingController.ReloadItemList();
	}
}
