/*
 * Shows one ability as a sprite on this icon. SetAbility looks up the sprite name from the skill's
 * icon type through ExternalData and tints the sprite by learned state. Eject clears the stored
 * skill and hides the sprite. The stored skill backs GetName and Ability, and IsEnable reports
 * whether the sprite is currently shown. A flash effect is built by adding a fresh TweenColor
 * component running from the not-learned color to the learned one; ResetAnimation removes it
 * again, and OnSelect replays a serialized position tween.
 */
using UnityEngine;

/// <summary>
/// アビリティアイコン
/// </summary>
public class AbilityIcon : MonoBehaviour
{
	/// <summary>
	/// アイコン
	/// </summary>
	[SerializeField]
	UISprite m_Icon;

	/// <summary>
	/// アビリティの場合、selectを使わず直接アニメーションさせる
	/// </summary>
	[SerializeField]
	TweenPosition m_Tween;

	[SerializeField]
	TweenColor m_ColorAnim;

	/// <summary>
	/// Null after Eject, and GetName returns an empty string in that state.
	/// </summary>
	AbilitySkill m_AbilitySkill;

	/// <summary>
	/// アイコンをイジェクトする
	/// </summary>
	public void Eject()
	{
		ResetAbility();
	}

	/// <summary>
	/// フラッシュアニメーション
	/// </summary>
	/// <param name="enable"></param>
	public void SetFlashAnimation( bool enable )
	{
		// The 0.8 becomes the tween duration, so one pass from the not-learned color to the
		// learned color takes 0.8 seconds.
		SetColorAnimation( enable , ExternalData.COLOR_ABILITY_NOT_LEARN , ExternalData.COLOR_ABILITY_LEARN , 0.8f );
	}

	void SetColorAnimation( bool enable , Color from , Color to , float speed )
	{
		// Removes any earlier color tween first, so repeated calls do not stack TweenColor
		// components on the object.
		DestroyColorAnimation();

		m_ColorAnim = gameObject.AddComponent<TweenColor>();
		m_ColorAnim.from = from;
		m_ColorAnim.to = to;
		m_ColorAnim.duration = speed;
		// Restarts the new tween from its from color.
		m_ColorAnim.ResetToBeginning();
	}

	void DestroyColorAnimation()
	{
		if ( m_ColorAnim != null )
		{
			Destroy( m_ColorAnim );
		}
	}
	
	/// <summary>
	/// アビリティを設定する
	/// </summary>
	/// <param name="abilitySkill"></param>
	/// <param name="isLearn"></param>
	public virtual void SetAbility( AbilitySkill abilitySkill , bool isLearn )
	{
		SetAbility( abilitySkill );
		SetLearn( isLearn );
	}

	/// <summary>
	/// アビリティを破棄する
	/// </summary>
	protected virtual void ResetAbility()
	{
		m_AbilitySkill = null;
		ResetIcon();
	}

	/// <summary>
	/// アイコンを設定
	/// </summary>
	/// <param name="abilitySkill"></param>
	void SetAbility( AbilitySkill abilitySkill )
	{
		m_AbilitySkill = abilitySkill;

		// abilitySkill must not be null here, because its iconType is read directly.
		string iconName = SingleObject<ExternalData>.instance.GetAbilityIconName( abilitySkill.iconType );
		SetIcon( iconName );
	}

	/// <summary>
	/// アビリティの習得状態をセットする
	/// </summary>
	/// <param name="isLearn"></param>
	void SetLearn( bool isLearn )
	{
		//習得状況に応じて明るさを変える
		m_Icon.color = ( isLearn ? ExternalData.COLOR_ABILITY_LEARN : ExternalData.COLOR_ABILITY_NOT_LEARN );
	}

	/// <summary>
	/// アイコンのリセット
	/// </summary>
	void ResetIcon()
	{
		// Hiding the sprite is what makes IsEnable report false.
		m_Icon.enabled = false;
	}

	void SetIcon( string spriteName )
	{
		m_Icon.enabled = true;
		m_Icon.spriteName = spriteName;
	}

	/// <summary>
	/// 名前の取得
	/// </summary>
	/// <returns></returns>
	public string GetName()
	{
		if ( m_AbilitySkill == null ) return string.Empty;

		return m_AbilitySkill.nameLangId;
	}

	#region アニメーション系
	/// <summary>
	/// 選択時のアニメーション開始
	/// </summary>
	public void OnSelect()
	{
		if ( m_Tween != null )
		{
			//ResetTweenは、Playだと１度目の再生でDurationが初期値に戻らないので、Play前に呼び出しておく
			m_Tween.ResetToBeginning();
			m_Tween.Play( true );
		}
	}

	/// <summary>
	/// 非選択時のアニメーション開始
	/// </summary>
	public void OnUnSelect()
	{
	}
	
	public void ResetAnimation()
	{
		DestroyColorAnimation();
	}
	#endregion

	/*----------------------------------------------------*/
	
	public bool IsEnable
	{
		get
		{
			return m_Icon.enabled;
		}
	}

	/*-----------------------------------------------*/
	
	public Vector3 LocalPosition
	{
		get
		{
			return transform.localPosition;
		}
	}

	public Vector3 Scale
	{
		get
		{
			return m_Icon.transform.localScale;
		}
	}

	public float IconWidth
	{
		get
		{
			return m_Icon.width;
		}
	}

	public float IconHeight
	{
		get
		{
			return m_Icon.height;
		}
	}

	public AbilitySkill Ability
	{
		get
		{
			return m_AbilitySkill;
		}
	}
}
