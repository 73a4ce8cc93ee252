using UnityEngine;
using System.Collections.Generic;
using System;
/// <summary>
/// イベント情報アドバイザー画像横スクロールVer.
/// </summary>
public class MultiStampRollListAdviser : RollListAdviser {
	/// <summary>
	/// ページ表示ラベル.
	/// </summary>
	public UILabel pageLabel;
	/// <summary>
	/// アドバイザー画像.
	/// </summary>
	public List<UISprite>	images;

	/// <summary>
	/// 左矢印.
	/// </summary>
	public GameObject leftArrow;
	/// <summary>
	/// 右矢印.
	/// </summary>
	public GameObject rightArrow;
	/// <summary>
	/// スクロールビュー.
	/// </summary>
	public UIScrollView scroller;
	/// <summary>
	/// 縦スクロールかのフラグ.
	/// </summary>
	bool scrollFlagV;
	/// <summary>
	/// 横スクロールかのフラグ.
	/// </summary>
	bool scrollFlagH;
	/// <summary>
	/// 初期化済みフラグ.
	/// </summary>
	bool isInit;

	/// <summary>
	/// The default height.
	/// </summary>
	public float defaultHeight { get; private set; }
	/// <summary>
	/// ギミック項目の初期化.
	/// </summary>
	public override void Awake()
	{
		// The base class must run first so that scrollView exists before its starting y position
		// is stored.
		base.Awake();
		// This is the scroll view's y position when the component woke, kept so callers can
		// compare against or restore it.
		defaultHeight = scrollView.localPosition.y;
		// Create the shared InputManager only when none exists, so a second adviser never creates
		// a duplicate.
		if (InputManager.getInstance == null)
			InputManager.Create();
	}
	/// <summary>
	/// Resets the label.
	/// </summary>
	/// <param name="_current">Current.</param>
	public void ResetLabel( int _current )
	{
		// The text is one-based for display. For example, index 0 with max 4 shows "1/4".
		var builder = TS.Utility.getBuilderInstance();
		builder.Append( _current + 1 );
		builder.Append("/");
		builder.Append( max );
		pageLabel.text = builder.ToString();
	}
	/// <summary>
	/// Initialize the specified _setIndex.
	/// </summary>
	/// <param name="_setIndex">Set index.</param>
	public override void Initialize(int _setIndex = 0)
	{
		// This runs only once. _setIndex is ignored, and the list always starts at page 0.
		if(isInit==false)
		{
			// Start is called here by hand, so the base setup is done before Initialize and the
			// first label are set.
			base.Start();
			base.Initialize(0);
			ResetLabel(0);
			isInit = true;
		}
	}
	/// <summary>
	/// Update this instance.
	/// </summary>
	public void Update()
	{
		if( isInit == false )
			return;
		// The page is only worked out again while the spring panel is active, which means while
		// the list is moving or settling.
		if( springPanel.isActiveAndEnabled==true )
		{
			double result;
			var pos = scrollView.localPosition;
			// The offset in items is rounded to one decimal and then cut to an int. For example, x
			// = -250 with itemSize 100 gives -2.5, and that becomes page -2.
			result = System.Math.Round( pos.x / itemSize , 1 ) ;
			int ultPage = (int)result;
			// The modulo keeps the sign of ultPage. Both signs are then mapped into 0..max-1. For
			// example, with max 3, -2 becomes 2 and +1 becomes |1-3| = 2. This needs max > 0.
			int current = ultPage % max;
			target = Mathf.Abs(current > 0 ? current - max : current);
			ResetLabel( target );
		}
	}
	/// <summary>
	/// Images the move.
	/// </summary>
	/// <param name="_dir">ディレクション</param>
	public void ImageMove( int _dir )
	{
		// Stepping past either end wraps around. For example, with max 3, moving -1 from 0 goes to
		// 2, and moving +1 from 2 goes to 0.
		int current = target;
		current += _dir;
		if (current >= max)
			current = 0;
		else if( current < 0 )
			current = max-1;
		SetCenterChild( current );
	}
	public void OnDrag(Vector2 delta)
	{
		// Without an outer scroller, drags stay with this panel only.
		if (scroller != null)
		{
			/// ドラッグ開始時.
			if (!scrollFlagH)
			{
				// 縦スクロールの可能性.
				if (Mathf.Abs(UICamera.currentTouch.totalDelta.y) > 32)
				{
					scrollFlagV = true;
					// Turning off the inner scroll view stops it moving sideways while the outer
					// view scrolls. The spring panel is turned on so the inner list settles back
					// on a page.
					scrollViewScript.enabled = false;
					springPanel.enabled = true;
				}
				
				if (scrollFlagV)
				{
					// 縦スクロールを行う.
					scroller.Drag();
				}
			}
			
			// A horizontal claim is only made if the gesture was not already vertical. Whichever
			// direction passes 32 first keeps the gesture until the next press.
			if (!scrollFlagV && Mathf.Abs(UICamera.currentTouch.totalDelta.x) > 32)
			{
				// 横スクロールの可能性.
				scrollFlagH = true;
			}
			 
		}
	}
	
	public void OnPress(bool isDown)
	{
		// With one page or none, the flags are not reset, the inner scroll view is not turned back
		// on, and the press is not passed to the outer scroller.
		if( max >1 )
		{
			// Every press starts a new gesture with no direction, and the inner scroll view is
			// turned back on in case a vertical drag turned it off.
			scrollFlagV = false;
			scrollFlagH = false;
			scrollViewScript.enabled = true;
			if (scroller != null) scroller.Press(isDown);
		}
	}
}
