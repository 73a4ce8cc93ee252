/*
 * Defines the category buttons of a left-side navigation. The base class instantiates a button
 * prefab, points its UIButtonMessage at a handler named after the category, sets its sprites and
 * tween colors, and moves the button between an active root and a cache transform. Each subclass
 * fixes its sprite name in its constructor and supplies its validity, effect color and bit ID.
 * SetSpriteName must run before SetButton, since the handler and sprite names are built from
 * CategorySpriteName.
 */
using UnityEngine;
using System;

/// <summary>
/// カテゴリーボタンのベースクラス
/// </summary>
public abstract class CategoryButtonBase
{
	private const string PREFIX_FUNCTION_NAME = "OnClickButton";

	private const string PREFIX_CATEGORY_NAME = "Category";
	private const string SUFFIX_CATEGORY_FONT = "_font";
	
	private const string CATEGORY_BASE_NAME   = "_base";

	/// <summary>
	/// 判定用インデックス
	/// </summary>
	[Flags]
	protected enum InternalId
	{
		/// <summary>
		/// Each value is a distinct bit, so the IDs of several buttons can be OR'd into one mask
		/// and compared.
		/// </summary>
		Menu			= 1 << 0,
		StoryMission	= 1 << 1,
		EventMission	= 1 << 2,
		Arena			= 1 << 3
	}

	/// <summary>
	/// カテゴリーのスプライト種類
	/// </summary>
	protected enum SpriteType
	{
		/// <summary>
		/// These names become strings through Enum.GetName and form the sprite and handler names.
		/// </summary>
		Menu,
		StoryMission,
		EventMission,
		Arena
	}

	/// <summary>
	/// Positional index of a category; CategoryManager uses EventMission as its default page.
	/// </summary>
	public enum Index
	{
		Menu,
		StoryMission,
		EventMission,
		Arena
	}

	/// <summary>
	/// 継承側
	/// </summary>
	/// <returns></returns>
	public abstract bool CheckValid();
	public abstract Color EffectColor();
	public abstract int Id { get; }

	/// <summary>
	/// Transform情報をキャッシュする
	/// </summary>
	/// <param name="cacheTransform"></param>
	public CategoryButtonBase( Transform cacheTransform )
	{
		CacheRoot = cacheTransform;
	}

	protected CategoryButtonBase()
	{
	}

	/// <summary>
	/// ボタンの初期化
	/// </summary>
	/// <param name="eventTarget"></param>
	/// <param name="buttonPrefab"></param>
	public void SetButton( GameObject eventTarget , GameObject buttonPrefab )
	{
		// The button is created under CacheRoot, so CacheRoot must already be set when this runs.
		ButtonMessage = buttonPrefab.Instantiate<UIButtonMessage>( CacheRoot );
		ButtonMessage.target = eventTarget;
		// For the Menu type this becomes the handler name OnClickButtonMenu, sent to eventTarget
		// on click.
		ButtonMessage.functionName = PREFIX_FUNCTION_NAME + CategorySpriteName;

		UISprite [] sprites = ButtonMessage.GetComponentsInChildren<UISprite>();
		// Element 0 of the child sprites is left as is; elements 1 and 2 get, for Menu,
		// CategoryMenu and CategoryMenu_font, so the prefab needs at least three UISprite
		// components.
		sprites[1].spriteName = PREFIX_CATEGORY_NAME + CategorySpriteName;
		sprites[2].spriteName = PREFIX_CATEGORY_NAME + CategorySpriteName + SUFFIX_CATEGORY_FONT;

		TweenColor [] tweenColors = ButtonMessage.GetComponentsInChildren<TweenColor>();
		foreach( TweenColor tween in tweenColors )
		{
			// Every TweenColor under the button ends at the subclass color.
			tween.to = EffectColor();
		}
	}
	
	/// <summary>
	/// スプライト情報を保存する
	/// </summary>
	/// <param name="type"></param>
	protected void SetSpriteName( SpriteType type )
	{
		// For SpriteType.StoryMission this stores the string StoryMission.
		CategorySpriteName = Enum.GetName( typeof( SpriteType ) , type );
	}

	/// <param name="rootButton">親オブジェクト</param>
	public void Enable( Transform rootButton )
	{
		// SelectScale goes back to 1 each time the button is activated.
		SelectScale = 1.0f;
		SetButtonParent( rootButton );
	}

    public void Disable()
    {
		// Moves the button back under the cache transform, taking it out of the active root.
		ButtonMessage.transform.parent = CacheRoot;
	}

	/// <summary>
	/// ボタンに親オブジェクトを設定する
	/// </summary>
	/// <param name="rootObject"></param>
	void SetButtonParent( Transform rootObject )
	{
		TS.Utility.SetParentIdentity( rootObject.gameObject , ButtonMessage.gameObject );
	}

	/// <summary>
	/// ボタンの座標設定をする
	/// </summary>
	/// <param name="localPosition"></param>
	public void SetButtonPosition( Vector3 localPosition )
	{
		ButtonMessage.transform.localPosition = localPosition;
	}

	public void SetButtonScale( Vector3 localScale )
	{
		ButtonMessage.transform.localScale = localScale;
	}

	public string CategorySpriteName { get; protected set; }

	public string CategoryMarkerName { get; protected set; }

	public UIButtonMessage ButtonMessage { get; protected set; }

	public Transform CacheRoot { get; protected set; }

	public float SelectScale { get; set; }

	/// <summary>
	/// Written by CategoryManager from CheckValid before each reload decision.
	/// </summary>
	public bool IsEnable { get; set; }
}


/// <summary>
/// 左ナビゲーションのメニュー
/// </summary>
public class CategoryButtonMenu : CategoryButtonBase
{
	public CategoryButtonMenu( Transform cacheTransform )
		: base( cacheTransform )
	{
		SetSpriteName( SpriteType.Menu );
	}
	
	public override bool CheckValid()
	{
		return true;
	}
	
	public override Color EffectColor()
	{
		// Blue-leaning tint shared with StoryMission; EventMission and Arena use a red-leaning
		// one.
		return new Color( 0.75f , 0.75f , 1f , 0.8f );
	}
	
	public override int Id
	{
		get { return (int)InternalId.Menu; }
	}
}

/// <summary>
/// 左ナビゲーションのストーリーミッション
/// </summary>
public class CategoryButtonStoryMission : CategoryButtonBase
{
	public CategoryButtonStoryMission( Transform cacheTransform )
		: base( cacheTransform )
	{
		SetSpriteName( SpriteType.StoryMission );
	}
	
	public override bool CheckValid()
	{
		return true;
	}
	
	public override Color EffectColor()
	{
		return new Color( 0.75f , 0.75f , 1f , 0.8f );
	}
	
	public override int Id
	{
		get { return (int)InternalId.StoryMission; }
	}
}

/// <summary>
/// 左ナビゲーションのイベントミッション
/// </summary>
public class CategoryButtonEventMission : CategoryButtonBase
{
	public CategoryButtonEventMission( Transform cacheTransform )
		: base( cacheTransform )
	{
		SetSpriteName( SpriteType.EventMission );
	}
	
	public override bool CheckValid()
	{
		return true;
	}
	
	public override Color EffectColor()
	{
		return new Color( 1f , 0.75f , 0.75f , 0.8f );
	}
	
	public override int Id
	{
		get { return (int)InternalId.EventMission; }
	}
}

/// <summary>
/// 左ナビゲーションのアリーナ
/// </summary>
public class CategoryButtonArena : CategoryButtonBase
{
	public CategoryButtonArena( Transform cacheTransform )
		: base( cacheTransform )
	{
		SetSpriteName( SpriteType.Arena );
	}
	
	public override bool CheckValid()
	{
		// Arena reports invalid, so CategoryManager's reload leaves it disabled.
		return false;
	}
	
	public override Color EffectColor()
	{
		return new Color( 1f , 0.75f , 0.75f , 0.8f );
	}
	
	public override int Id
	{
		get { return (int)InternalId.Arena; }
	}
}
