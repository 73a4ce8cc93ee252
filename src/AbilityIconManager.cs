/*
 * Fills a fixed array of AbilityIcon children from a Unit. The first abilityCount icons get the
 * skills whose IDs the unit lists, icons whose index is below the ability level are tinted as
 * learned, and the remaining icons are ejected. The three-argument SetMember also flashes the
 * icons gained between a current level and a later level. If the unit has more abilities than
 * there are icons, no icon is touched and an error is logged.
 */
using UnityEngine;

/// <summary>
/// アイコン管理クラス
/// </summary>
public class AbilityIconManager : MonoBehaviour
{
	/// <summary>
	/// 子に表示しているアイコンの配列
	/// </summary>
	[SerializeField]
	protected AbilityIcon[] m_AbilityIcons;

	/// <summary>
	/// 所持しているアビリティ個数
	/// </summary>
	protected int AbilityCount { get; set; }

	#region 設定関数
	
	public void SetMember( Unit memberInfo , uint abilityLevel )
	{
		OnUpdate( memberInfo , abilityLevel );
	}

	public void SetMember( Unit memberInfo , uint curAbilityLevel , uint afterAbilityLevel )
	{
		if( OnUpdate( memberInfo , curAbilityLevel ) )
		{
			//限界突破状況に応じて、最大開放可能アビリティまでにとどめる
			afterAbilityLevel = (uint)Mathf.Min( afterAbilityLevel , AbilityCount );

			//パラメータの更新
			//animationを入れるのは、アップグレード後に強化したアビリティだけでいいので、開始はcur、終了after
			for ( int i = (int)curAbilityLevel ; i < (int)afterAbilityLevel ; ++i )
			{
				this[i].SetFlashAnimation( true );
			}
		}
	}
	#endregion

	/// <summary>
	/// データ更新
	/// </summary>
	/// <param name="memberInfo"></param>
	/// <param name="abilityLevel"></param>
	/// <returns></returns>
	bool OnUpdate( Unit memberInfo , uint abilityLevel )
	{
		// Stored before the overflow check, so AbilityCount reflects the unit even when false is
		// returned.
		AbilityCount = (int)memberInfo.abilityCount;

		//アイコン数と一致するかどうか
		if ( AbilityCount <= IconCount )
		{
			//リセット
			for ( int i = 0 ; i < AbilityCount ; ++i )
			{
				ExternalData exData = SingleObject<ExternalData>.instance;
				AbilitySkill skillData = exData.GetAbilitySkill( memberInfo.abilityID[i] );
				// Clears any flash left from a previous member before the new state is applied.
				this[i].ResetAnimation();
				// Index i counts as learned while i < abilityLevel; with level 2, icons 0 and 1
				// are lit and the rest are dimmed.
				this[i].SetAbility( skillData , ( i < abilityLevel ) );
			}

			//余っているアイコンは閉じておく
			for ( int i = AbilityCount ; i < IconCount ; ++i )
			{
				this[i].Eject();
			}

			return true;
		}

		TS.DebugUtility.LogError( GetType() , "Ability Count Is Overflow" , TS.DebugUtility.ERROR_TYPE.OutOfException );
		// On false the icons keep whatever they showed before.
		return false;

	}

	/// <summary>
	/// 表示しているアイコン数
	/// </summary>
	protected int IconCount
	{
		get
		{
			return m_AbilityIcons.Length;
		}
	}

	/// <summary>
	/// アイコンクラス取得
	/// </summary>
	/// <param name="indexer"></param>
	/// <returns></returns>
	protected AbilityIcon this[ int indexer ]
	{
		get
		{
			return m_AbilityIcons[indexer];
		}
	}
}
