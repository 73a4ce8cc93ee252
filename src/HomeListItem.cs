/*
 * Base for the home roll list's entries: it holds the item's type and display references, and
 * Initialize stores the owning roll list and HomeManager and sets isInitialize. Subclasses can
 * override both members.
 */
using UnityEngine;

/// <summary>
/// ホームの回転リストの項目 (ストーリー・試練・リーグ・アリーナ・修練場) の基底
/// </summary>
public class HomeListItem : MonoBehaviour
{
	/// <summary>項目の種類</summary>
	public enum ItemType
	{
		Story,
		Trial,
		League,
		Arena,
		Tower,
	}

	/// <summary>項目の種類 (種類ごとのクラスを持たない項目はここで決める)</summary>
	public ItemType itemType;
	/// <summary>背景</summary>
	public UISprite bg;
	/// <summary>項目名の画像文字</summary>
	public TextureString textureString;

	/// <summary>リストの中の番号</summary>
	[System.NonSerialized] public int index;
	/// <summary>この項目を持つ回転リスト</summary>
	[System.NonSerialized] public HomeRollListAdviser rollListAdviser;
	/// <summary>チュートリアルで案内している項目か (シーンで案内先の項目に付ける。チュートリアル中はこの項目だけ押せる)</summary>
	public bool isOn;

	/// <summary>ホームのマネージャー</summary>
	protected HomeManager hm;

	/// <summary>Initialize 済みか</summary>
	public bool isInitialize { get; private set; }

	/// <summary>
	/// Subclasses may report their own type here instead of the serialized field.
	/// </summary>
	public virtual ItemType GetItemType()
	{
		return itemType;
	}

	public virtual void Initialize(HomeRollListAdviser _rollListAdviser, HomeManager _hm)
	{
		rollListAdviser = _rollListAdviser;
		hm = _hm;
		isInitialize = true;
	}
}
