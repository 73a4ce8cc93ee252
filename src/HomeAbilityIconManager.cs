/*
 * Adds touch handling for the home screen's ability icon row, using one collider that covers the
 * whole row. On press, it picks the icon under the touch by dividing the touch's offset from this
 * object, in virtual-resolution space, by the grid cell size. It then plays a select sound and
 * sends the chosen icon to an event target. While dragging, it re-picks as the touch crosses cells
 * and treats leaving the row as a release. The grid arrangement decides which axis is used, and a
 * popup created in Awake serves as a description window shown through its alpha.
 */
using UnityEngine;
using System;

/// <summary>
/// Homeシーンで表示するアイコン管理
/// </summary>
public class HomeAbilityIconManager : AbilityIconManager
{
	/// <summary>
	/// Collider最小サイズ
	/// </summary>
	const float MINIMUM_SIZE = 88f;

	/// <summary>
	/// 指定ポインではない場合
	/// </summary>
	const int INDEX_OUT_OF_RANDE = -1;

	public enum Direction
	{
		None = 0,
		UpDown = 1,
		LeftRight = 2,
	}

	[SerializeField]
	GameObject m_EventTarget;

	[SerializeField]
	VirtualResolution m_VR;

	/// <summary>
	/// アイコンを長押しした時
	/// </summary>
	[SerializeField]
	string m_OnPressFunction;

	/// <summary>
	/// アイコンから離した時
	/// </summary>
	[SerializeField]
	string m_OnReleaseFunction;

	[SerializeField]
	UIGrid m_Grid;

	[SerializeField]
	BoxCollider m_Collider;

	Popup m_AbilityWindow;

	/// <summary>
	/// Stays None unless the grid is horizontal or vertical; then the collider keeps its size, a
	/// grab keeps the previous SelectIndex, and drags report index 0.
	/// </summary>
	Direction m_Direction;

	/// <summary>
	/// Index of the icon under the touch, or -1 after a drag leaves the row.
	/// </summary>
	int SelectIndex { get; set; }

	void Awake()
	{
		//能力吹き出し
		GameObject prefab = Resources.Load( "Prefabs/Common/Popup" ) as GameObject;
		//VirtualResolution設定
		if ( m_VR == null )
		{
			if ( SingleObject<CommonManager>.instance != null )
			{
				// Falls back to the common manager's resolution layer only when none was assigned
				// in the inspector.
				m_VR = SingleObject<CommonManager>.instance.LastLayer_UniversalResolution;
			}
		}
		//アビリティウィンドウの作成
		m_AbilityWindow = ( GameObject.Instantiate( prefab ) as GameObject ).GetComponent<Popup>();
		m_AbilityWindow.transform.SetParent( transform );
		m_AbilityWindow.transform.localPosition = Vector3.zero;
		m_AbilityWindow.transform.localScale = Vector3.one;
		// Starts with the popup hidden by setting its panel alpha to 0.
		OnReleaseAbilityIcon();

		switch( m_Grid.arrangement )
		{
		case UIGrid.Arrangement.Horizontal:
			m_Direction = Direction.LeftRight;
			break;
		case UIGrid.Arrangement.Vertical:
			m_Direction = Direction.UpDown;
			break;
		}
	}

	/// <summary>
	/// コライダーの動作設定
	/// </summary>
	/// <param name="isEnable"></param>
	public void SetCollider( bool isEnable )
	{
		//falseの場合はそのまま切る
		if ( !isEnable )
		{
			// A false request switches the collider off whatever the icon count.
			m_Collider.enabled = isEnable;
			return;
		}

		//アイテムがなければ切る
		if ( AbilityCount == 0 )
		{
			// With no abilities, the size calculation would read icon -1, so the collider is
			// switched off instead.
			m_Collider.enabled = false;
			return;
		}

		//配置に応じてCollider設定
		m_Collider.enabled = true;
		switch( m_Direction )
		{
		case Direction.LeftRight:
			SetColliderSizeLR();
			break;
		case Direction.UpDown:
			SetColliderSizeUD();
			break;
		}
	}
	
	/// <summary>
	/// コライダーのサイズを設定(LRタイプ)
	/// </summary>
	void SetColliderSizeLR()
	{
		// Worked example: icons at x 0, 100 and 200 with scale 60 give a span of 200, center 100,
		// width 200 + max(88, 60) = 288 and height 88.
		try
		{
			//アイコンのサイズ
			Vector3 iScale = this[0].Scale;
			//コライダーの横幅のサイズを求める
			float size_x = this[AbilityCount-1].LocalPosition.x - this[0].LocalPosition.x;
			{
				//中心が求まったら、サイズの追加
				float center_x = size_x * 0.5f;
				//アイコン最小値を幅として追加処理
				size_x += Mathf.Max( MINIMUM_SIZE , iScale.x );

				//データ格納
				m_Collider.center = m_Collider.center.SetX( center_x );
				// Height is the larger of the icon scale and 88; depth is 1.
				m_Collider.size = new Vector3( size_x , Mathf.Max( MINIMUM_SIZE , iScale.y ) , 1f );
			}
		}
		catch( Exception e )
		{
			// Failures such as an out-of-range icon index are only logged.
			Debug.Log( e.ToString() );
		}
	}

	/// <summary>
	/// コライダーのサイズを設定(UDタイプ)
	/// </summary>
	void SetColliderSizeUD()
	{
		// Here the span is made positive with Abs before the minimum is added, while the center
		// keeps its sign: icons at y 0, -100 and -200 with scale up to 88 give center -100 and
		// height 200 + 88 = 288.
		try
		{
			//アイコンのサイズ
			Vector3 iScale = this[0].Scale;
			//コライダーの横幅のサイズを求める
			float size_y = this[AbilityCount-1].LocalPosition.y - this[0].LocalPosition.y;
			{
				//中心が求まったら、サイズの追加
				float center_y = size_y * 0.5f;
				//アイコン最小値を幅として追加処理
				size_y = Mathf.Abs( size_y ) + Mathf.Max( MINIMUM_SIZE , iScale.y );

				//データ格納
				m_Collider.center = m_Collider.center.SetY( center_y );
				m_Collider.size = new Vector3( Mathf.Max( MINIMUM_SIZE , iScale.x ) , size_y , 1f );
			}
		}
		catch( Exception e )
		{
			Debug.Log( e.ToString() );
		}
	}

	/// <summary>
	/// 選択アイコンの変更
	/// </summary>
	/// <param name="icon"></param>
	void OnChangeSelectItem( AbilityIcon icon )
	{
		// The sent icon is this[SelectIndex], not the argument; callers pass that same icon, so
		// the two agree.
		try
		{
			//アビリティ選択時の動作
			icon.OnSelect();
			// The select sound plays on every change of selection.
			SingleObject<AudioManager>.instance.SEPlay( "SE_1_menu_slct" );

			//情報を送る
			m_EventTarget.SendMessage( m_OnPressFunction , this[SelectIndex] );
		}
		catch( Exception e )
		{
			Debug.Log( e.ToString() );
		}
	}

	/// <summary>
	/// 任意のアイコンをつかんだ時の動作
	/// </summary>
	void OnGrab()
	{
		try
		{
			////左右と上下で動作を変える
			switch( m_Direction )
			{
			case Direction.LeftRight:
				OnGrabLR();
				break;
			case Direction.UpDown:
				OnGrabUD();
				break;
			}

			// SelectIndex was just set by the axis-specific grab, so the icon under the touch is
			// selected.
			OnChangeSelectItem( this[SelectIndex] );
		}
		catch( Exception e )
		{
			Debug.Log( e.ToString() );
		}

	}

	/// <summary>
	/// 押したときの処理(LRタイプ)
	/// </summary>
	void OnGrabLR()
	{
		// With cellWidth 100, a touch 140 to the right of this object rounds to column 1; a touch
		// left of it clamps to 0, and one past the last icon clamps to AbilityCount-1.
		try
		{
			//起点から操作対象の場所
			Vector3 center = this.m_VR.TransformToVirtual( transform.position );
			// Both points are in virtual-resolution coordinates, so their difference is in grid
			// units.
			Vector3 touchPosition = m_VR.GetMousePosition( Input.mousePosition );
			
			//相対座標取得
			float diff = touchPosition.x - center.x;
			//列数に置き換え
			SelectIndex = Mathf.Clamp( Mathf.RoundToInt( diff / m_Grid.cellWidth ) , 0 , AbilityCount-1 );
		}
		catch( Exception e )
		{
			Debug.Log( e.ToString() );
		}
	}

	/// <summary>
	/// 押した時の処理(UDタイプ)
	/// </summary>
	void OnGrabUD()
	{
		// Y is negated because rows count downward from this object: a touch 210 below with
		// cellHeight 100 becomes +210 and rounds to row 2.
		try
		{
			//起点から操作対象の場所
			Vector3 center = this.m_VR.TransformToVirtual( transform.position );
			Vector3 touchPosition = m_VR.GetMousePosition( Input.mousePosition );

			//相対座標取得
			float diff = ( touchPosition.y - center.y ) * -1;
			//列数に置き換え
			SelectIndex = Mathf.Clamp( Mathf.RoundToInt( diff / m_Grid.cellHeight ) , 0 , AbilityCount-1 );
		}
		catch( Exception e )
		{
			Debug.Log( e.ToString() );
		}

	}

	/// <summary>
	/// アイコン全体からドロップした時の動作
	/// </summary>
	void OnDrop()
	{
		// Sends the release message with no argument.
		m_EventTarget.SendMessage( m_OnReleaseFunction );
	}

	/// <summary>
	/// ドラッグ動作
	/// </summary>
	/// <param name="delta"></param>
	void OnDrag( Vector2 delta )
	{
		// Acts only when the touch enters a different cell, so holding still on one icon does not
		// resend the message or replay the sound.
		try
		{
			//現在のコライダーにいるかどうか
			int nowIndex = CheckInCollider();

			//状態に変化なければスキップ
			if ( nowIndex == SelectIndex ) return;

			//アイテムリスト外に出た場合はドラッグ終了
			SelectIndex = nowIndex;
			// -1 means the drag left the row, which is handled as a release.
			if ( SelectIndex == INDEX_OUT_OF_RANDE )
			{
				OnDrop();
				return;
			}

			OnChangeSelectItem( this[SelectIndex] );
		}
		catch( Exception e )
		{
			Debug.Log( e.ToString() );
		}
	}
	
	/// <summary>
	/// インスタンスが現在のCollider内にいるか
	/// </summary>
	/// <returns></returns>
	int CheckInCollider()
	{
		Vector3 center = this.m_VR.TransformToVirtual( transform.position );
		Vector3 touchPosition = m_VR.GetMousePosition( Input.mousePosition );
		
		//バーの方向に応じて動作を分ける
		switch(m_Direction)
		{
		case Direction.LeftRight:
			return CheckInColliderLR( center , touchPosition );
		case Direction.UpDown:
			return CheckInColliderUD( center , touchPosition );
		}
		// Reached when the direction is None.
		return 0;
	}

	int CheckInColliderLR( Vector3 rootPosition , Vector3 touchPosition )
	{
		//Y方向確認
		float diff_y = touchPosition.y - rootPosition.y;
		// The vertical offset must round to 0 cells of 88: with the root at y 0, a touch at y 43
		// stays in the row, while one at 45 leaves it.
		int row_y = Mathf.Abs( Mathf.RoundToInt( diff_y / MINIMUM_SIZE ) );
		if ( row_y != 0 ) return INDEX_OUT_OF_RANDE;
		
		//X方向確認
		float diff = touchPosition.x - rootPosition.x;
		int row = Mathf.RoundToInt( diff / m_Grid.cellWidth );
		// Unlike the grab, nothing is clamped, so positions before the first icon or past the last
		// count as outside.
		if ( row < 0 || row > AbilityCount-1 ) return INDEX_OUT_OF_RANDE;
		
		return row;
	}
	
	int CheckInColliderUD( Vector3 rootPosition , Vector3 touchPosition )
	{
		//X方向確認
		float diff_x = touchPosition.x - rootPosition.x;
		// The sideways offset must round to 0 cells of 88, as in the horizontal check.
		int row_x = Mathf.RoundToInt( diff_x / MINIMUM_SIZE );
		if ( row_x != 0 ) return INDEX_OUT_OF_RANDE;
		
		//Y方向確認
		float diff_y = ( touchPosition.y - rootPosition.y ) * -1;
		int row_y = Mathf.RoundToInt( diff_y / m_Grid.cellHeight );
		// Downward is positive after the negation, so rows 0 through AbilityCount-1 count as
		// inside.
		if ( row_y < 0 || row_y > AbilityCount-1 ) return INDEX_OUT_OF_RANDE;
		
		return row_y;
	}

	/// <summary>
	/// アイコンをプレスした時の動作
	/// </summary>
	/// <param name="isPressed"></param>
	void OnPress( bool isPressed )
	{
		// Without an event target, presses are ignored entirely.
		if ( m_EventTarget == null ) return;

		if ( isPressed )
		{
			// Pressing selects an icon; releasing sends the release message.
			OnGrab();
		}
		else
		{
			OnDrop();
		}
	}

	/// <summary>
	/// アビリティのアイコンを押した時
	/// </summary>
	/// <param name="icon"></param>
	void OnPressAbilityIcon( AbilityIcon icon )
	{
		// Looks up the localized name from the icon's name ID and the description text for its
		// skill, then places the popup according to the row direction.
		ExternalData exData = SingleObject<ExternalData>.instance;
		string name = exData.GetLanguageData( icon.GetName() );
		string exp =  exData.GetAbilitySkillInfoText( icon.Ability );
		
		switch( m_Direction )
		{
		case Direction.UpDown:
			ShowWindowUD( icon , name , exp );
			break;
		case Direction.LeftRight:
			ShowWindowLR( icon , name , exp );
			break;
		}
	}

	void ShowWindowLR( AbilityIcon icon , string name , string exp )
	{
		Vector3 position = icon.transform.localPosition;
		position.y += 40f;
		m_AbilityWindow.panel.alpha = 1.0f;
		m_AbilityWindow.Initialize( name , exp , position , 0f , 0f );
		// The second Initialize uses the background width read after the first and moves the popup
		// right by half the icon width plus half that width; an 80 wide icon and a 300 wide
		// background shift it by 190.
		position.x += ( icon.IconWidth * 0.5f + m_AbilityWindow.Bg.width * 0.5f ) ;
		m_AbilityWindow.Initialize( name , exp , position , 0f , 0f );
	}

	void ShowWindowUD( AbilityIcon icon , string name , string exp )
	{
		Vector3 position = icon.transform.localPosition;
		position.x -= 40f;
		// Drops below the icon by its height, but never higher than -60: an icon at y 0 with
		// height 80 gives -80, and one at y 50 gives -60.
		position.y = Mathf.Min( position.y - icon.IconHeight , -60f );
		m_AbilityWindow.panel.alpha = 1.0f;
		m_AbilityWindow.Initialize( name , exp , position , 0f , 0f );
	}

	private void OnReleaseAbilityIcon()
	{
		// Hides the popup through alpha rather than deactivating it.
		m_AbilityWindow.panel.alpha = 0.0f;
	}
}
