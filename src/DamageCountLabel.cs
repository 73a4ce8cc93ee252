/*
 * Number label for damage and healing. SetType colors it by damage type, SetCount shows a value
 * interpolated between two numbers, and SetText shows any text. Every setter does nothing when no
 * label is assigned.
 */
using UnityEngine;

/// <summary>
/// ダメージ・回復の数値を表示するラベル
/// 数値は from から to へ数え上げて表示する
/// </summary>
public class DamageCountLabel : MonoBehaviour
{
	public enum DamageType
	{
		Damage,		//!< ダメージ
		Critical,	//!< 会心
		Sub,		//!< 副属性
		Heal,		//!< 回復
	}

	/// <summary>
	/// Indexed by DamageType's int value, so the order must stay Damage, Critical, Sub, Heal.
	/// </summary>
	private static readonly Color[] cTypeColors = {
		Color.white,
		new Color(1.0f, 0.85f, 0.2f, 1.0f),
		new Color(0.8f, 0.8f, 0.8f, 1.0f),
		new Color(0.4f, 1.0f, 0.4f, 1.0f),
	};

	public UILabel label;
	public Texture2D numberTexture;

	[System.NonSerialized] public int startRenderQueue;

	private Transform _cachedTransform;
	public Transform cachedTransform { get { if(_cachedTransform == null) { _cachedTransform = transform; } return _cachedTransform; } }
	private GameObject _cachedGameObject;
	public GameObject cachedGameObject { get { if(_cachedGameObject == null) { _cachedGameObject = gameObject; } return _cachedGameObject; } }

	/// <summary>
	/// Write-only; setting it without a label does nothing.
	/// </summary>
	public float alpha { set { if(label) { label.alpha = value; } } }

	public void SetType(DamageType type)
	{
		if(label) { label.color = cTypeColors[(int)type]; }
	}

	/// <summary>from から to へ t(0～1) の割合で数え上げた値を表示する</summary>
	public void SetCount(int from, int to, float t)
	{
		// Example: from 100 to 500 at t 0.25 shows "200"; Mathf.Lerp clamps t, so t above 1 shows
		// 500.
		if(label) { label.text = Mathf.RoundToInt(Mathf.Lerp(from, to, t)).ToString(); }
	}

	public void SetText(string text)
	{
		if(label) { label.text = text; }
	}

	/// <summary>数字のテクスチャを開放する</summary>
	public void FreeTexture()
	{
		// Does nothing when no texture is assigned.
		if(numberTexture) { Resources.UnloadAsset(numberTexture); }
	}
}
