/*
 * Fills a battle character-detail panel with a unit icon, names, stats, luck color, buff statuses
 * and skill texts spread over three tabs. Awake builds the icon, its texture and a connect-skill
 * scroll list once. SetCharaData reads the unit, stores the skill texts in private strings and
 * fills the list, then shows the Skill tab. The tab click handlers call SetSkill, which toggles
 * the three panels, copies the stored strings into the labels and restacks the tab depths. The
 * speed label is filled only after SetSpeInstance has supplied one.
 */
using UnityEngine;
using System.Collections.Generic;

public class BattleCharaDetail : MonoBehaviour
{

	/// <summary>Unitアイコンのプレハブ</summary>
	public GameObject unitIconPrefab;
	/// <summary>Unitアイコンのテクスチャプレハブ</summary>
	public GameObject unitIconTextruePrefab;
	/// <summary>Unitアイコンの親</summary>
	public Transform unitIconParent;

	/// <summary>使用キャラ名</summary>
	public UILabel charaName;

	public UILabel charaName2;

	/// <summary>キャラLV</summary>
	public UILabel charaLevel;

	/// <summary>体力</summary>
	public UILabel charaHp;
	
	/// <summary>攻撃</summary>
	public UILabel charaAtk;

	/// <summary>レンジ</summary>
	public UILabel charaRange;
	
	/// <summary>コスト</summary>
	public UILabel charaCost;
	
	/// <summary>幸運値</summary>
	public UILabel charaLuck;

	/// <summary>使用スキル名</summary>
	public UILabel skillName;

	/// <summary>スキル情報</summary>
	public UILabel skillBody;

	/// <summary>Ｓ使用スキル名</summary>
	public UILabel sSkillName;

	/// <summary> Ｓスキル情報</summary>
	public UILabel sSkillBody;

	/// <summary>常設スキル情報</summary>
	public UILabel fSkillBody;

	/// <summary>相棒スキル情報</summary>
	public UILabel bSkillBody;

	/// <summary>Sスキル情報ラベル(枠も)</summary>
	public GameObject SSkillSpace;

	/// <summary>
	/// Parent under which Awake instantiates the connect-skill list.
	/// </summary>
	public Transform cSkillSpace;

	//コネクトスキルアイテムプレハブ（ゲーム中で使用する用）
	public InfiniteScrollBattleCharaDetailList infiniteScrollCommonListPrefab;

	//コネクトスキルアイテムプレハブ（自身で管理する用）
	private InfiniteScrollBattleCharaDetailList infiniteScrollCommonConnectSkillList;

	/// <summary>スキルボタン</summary>
	public TabItemBattle fieldSkill;

	public TabItemBattle buddySkill;

	/// <summary>使用キャラ画像(static)</summary>
	private UnitIconBase unitIcon;

	/// <summary>所持アビ移動</summary>
	[SerializeField]
	private HomeAbilityIconManager abilityManager;

	/// <summary>
	/// Receives a unit's buff statuses through SetBuffStatus and is forwarded LeagueUpdate.
	/// </summary>
	[SerializeField]
	private BattleEffectStatusManager effectStatusManager;

	//タブ用情報===============================================
	
	/// <summary>スキル情報タブ</summary>
	public TabItemBattle skillTab;
	
	/// <summary>常設・相棒スキル情報タブ</summary>
	public TabItemBattle fbSkillTab;

	public TabItemBattle cSkillTab;

	/// <summary>スキル情報</summary>
	public GameObject skillStatus;

	/// <summary> 常設・相棒スキル情報</summary>
	public GameObject fbSkillStatus;
	
	/// <summary> コネクトスキル情報</summary>
	public GameObject cSkillStatus;

	//オープンタイム用
	private CharacterUnit openUnit;
	
	//表示キャラクスキル文章保存(タブ切り替え用)
	private string skillNameText = string.Empty;
	/// <summary>
	/// Text caches written by SetCharaData and copied into the labels by SetSkill, so switching
	/// tabs only reassigns strings; an empty string means the unit has no such skill.
	/// </summary>
	private string sskillNameText = string.Empty;
	private string skillBodyText = string.Empty;
	private string sskillBodyText = string.Empty;
	private string fSkillText = string.Empty;					//常設スキル
	private string bSkillText = string.Empty;					//相棒スキル

	/// <summary>
	/// スキル情報タブの種類
	/// </summary>
	public enum BattleCharaDetailSkillTabType
	{
		/// <summary>
		/// The values index the tab array built in SetSkillTab, so their order must match skillTab,
		/// fbSkillTab, cSkillTab; MAX is the tab count, 3.
		/// </summary>
		Skill
	,	FBSkill
	,	CSkill
	,	MAX
	}
	//=========================================================

	

	public ExternalData ed
	{
		// Shortcut to the shared ExternalData instance used for language, circle and skill text
		// lookups.
		get
		{
			return SingleObject<ExternalData>.instance;
		}
	}

	/// <summary>
	/// Depth of the selected tab; every other tab and label steps DepthInterval below it, see
	/// SetSkillTabInfo.
	/// </summary>
	public const int TopTabDepth = 50;
	public const int DepthInterval = 3;
	private const float cBuffIconSpace = 61.3f;
	
	private void Awake()
	{
		// The texture is spawned and attached only if the icon spawned; when unitIcon is null,
		// SetCharaData does nothing but the tab reset.
		unitIcon = ResourceManager.CreateObject<UnitIconBase>(unitIconPrefab,unitIconParent);
		if( unitIcon != null )
		{
			//テクスチャプレハブを生成とInstanceセット
			unitIcon.iconTexture = ResourceManager.CreateObject<UITexture>(unitIconTextruePrefab, unitIconParent);
		}

		// The list is instantiated under cSkillSpace only if none exists yet, and is initialized
		// before SetCharaData hands it data.
		if (!infiniteScrollCommonConnectSkillList)
		{
			infiniteScrollCommonConnectSkillList = GameObjectExtension.Instantiate<InfiniteScrollBattleCharaDetailList>(infiniteScrollCommonListPrefab.gameObject, cSkillSpace);
		}

		if (infiniteScrollCommonConnectSkillList != null)
		{
			infiniteScrollCommonConnectSkillList.Initialize();
		}
	}

	//InfiniteScrollの子要素のAlphaを配列定義する
	public void AddAlphaList(BattlePageManager bpm_)
	{
		// Collects every UIWidget under each current list item, inactive ones included, and
		// registers it with the Tween on the page's detail root so that tween's alpha also reaches
		// the connect-skill entries; items added after this call are not collected here.
		List<InfiniteScrollBattleCharaDetailListItemBase> childinfobjects = infiniteScrollCommonConnectSkillList.infiniteScrollCommonConnectSkillList.GetItems();

		int childinfobjectsCount = childinfobjects.Count;
		for(int i = 0;i < childinfobjectsCount;++i){
			UIWidget[] tempuiWidget = childinfobjects[i].GetComponentsInChildren<UIWidget>(true);
			int tempuiWidgetCount = tempuiWidget.GetLength(0);
			for (int j = 0; j < tempuiWidgetCount; ++j)
			{
				bpm_.rootPageBattleCharaDetail.GetComponent<Tween>().AddAlphaList(tempuiWidget[j]);
			}
		}
	}


	/// <summary>
	/// Sets the skill.
	/// </summary>
	public void SetSkill( BattleCharaDetailSkillTabType skillTabType )
	{
		// Restacks the tab depths first, then shows only the chosen tab's panel; the CSkill panel
		// gets no text here because its content is the scroll list filled by SetCharaData.
		SetSkillTab( skillTabType );
		switch ( skillTabType )
		{
		case BattleCharaDetailSkillTabType.Skill:
		{
			skillStatus.SetActive( true );
			fbSkillStatus.SetActive( false );
			cSkillStatus.SetActive( false );

			skillName.text = skillNameText;
			skillBody.text = skillBodyText;
			sSkillName.text = sskillNameText;
			sSkillBody.text = sskillBodyText;
			TS.Utility.ChangeExpandLabel(skillBody,4);
			TS.Utility.ChangeExpandLabel(sSkillBody,4);
		}
		break;

		case BattleCharaDetailSkillTabType.FBSkill:
		{
			skillStatus.SetActive( false );
			fbSkillStatus.SetActive( true );
			cSkillStatus.SetActive( false );
			fSkillBody.text = fSkillText;
			bSkillBody.text = bSkillText;
		}
		break;

		case BattleCharaDetailSkillTabType.CSkill:
		{
			skillStatus.SetActive( false );
			fbSkillStatus.SetActive( false );
			cSkillStatus.SetActive( true );
		}
		break;
		}
	}

	private void SetSkillTab( BattleCharaDetailSkillTabType skillTabType )
	{
		// Depths are assigned outward from the selected tab: the first loop walks from it down to
		// index 0, the second from the next index up to MAX-1 with depthCnt restarted at 2. With
		// Skill (0) selected: Skill 50/label 47, FBSkill 44/41, CSkill 38/35; with FBSkill
		// selected, both Skill and CSkill get 44/41.
		TabItemBattle[] tabs = new TabItemBattle[]{ skillTab , fbSkillTab, cSkillTab };
		int i = (int)skillTabType;
		int depthCnt = 0;
		// 選択の上にあるタブ
		for( ; i >= (int)BattleCharaDetailSkillTabType.Skill; --i )
		{
			SetSkillTabInfo( tabs , i , skillTabType , ref depthCnt );
		}
		// 選択の下にあるタブ
		i = (int)skillTabType + 1;
		depthCnt = (int)BattleCharaDetailSkillTabType.MAX - 1;
		for( ; i < (int)BattleCharaDetailSkillTabType.MAX; ++i )
		{
			SetSkillTabInfo( tabs , i , skillTabType , ref depthCnt );
		}
	}

	private void SetSkillTabInfo( TabItemBattle[] tabs , int tabNo , BattleCharaDetailSkillTabType skillTabType , ref int depthCnt )
	{
		// The selected tab always takes TopTabDepth with its label 3 below, and still advances
		// depthCnt by 2 so the next tab in the same loop starts a step further down; an unselected
		// tab at depthCnt n gets 50-3n and its label 50-3(n+1).
		bool isSelect = tabNo == (int)skillTabType;
		int tabDepth = 0;
		int labelDepth = 0;
		if( !isSelect )
		{
			tabDepth = TopTabDepth - ( depthCnt * DepthInterval );
			depthCnt++;

			labelDepth = TopTabDepth - ( depthCnt * DepthInterval );
			depthCnt++;
		}
		else
		{
			tabDepth = TopTabDepth;
			labelDepth = TopTabDepth - 3;

			depthCnt += 2;
		}
		tabs[tabNo].SetActive( isSelect , tabDepth , labelDepth );
	}

	public void SetBuffStatus(CharacterUnit unit)
	{
		effectStatusManager.SetAllEffectStatuses(unit);
	}
	/// <summary>
	/// Sets the chara data.
	/// </summary>
	/// <param name='_charaData'>Unitデータ.</param>
	/// <param name='unitObj'>Info.</param>
	/// <param name='skill'>スキルデータ.</param>
	/// <param name='sskill'>Sスキルデータ.</param>
	public void SetCharaData( Net.CharaData _charaData, CharacterUnit unitObj, Skill skill, Skill sskill)
	{

		// Everything below needs the icon created in Awake; without it the previously cached texts
		// stay and only SetSkill runs.
		if( unitIcon != null )
		{
			//UnitAbilityをセット
			openUnit = unitObj;
			unitIcon.EditUnitData(false,
			                      false,
			                      false,
			                      _charaData,
			                      false,
			                      true,
			                      InfiniteScrollItemBase.SortType.None);

			Unit tempUnit = unitObj.unitInfo;

			charaName.text = ed.GetLanguageData(tempUnit.langId);

			charaName2.text = ed.GetLanguageData(tempUnit.langId2);
			abilityManager.SetMember(tempUnit, _charaData.ability_count);
			abilityManager.SetCollider(true);
			
			charaHp.text = unitObj.baseHp.ToString();
			charaAtk.text = unitObj.viewAtk.ToString();
			// Speed is written only when SetSpeInstance has supplied a label.
			if(charaSpe) charaSpe.text = unitObj.viewSpd.ToString();
			ed.SetUnitCost( charaCost, tempUnit, (Net.CharaUnitData)_charaData );
			charaLuck.text = _charaData.luck.ToString();
			ColorChangeStatus(_charaData,_charaData.chara_level,tempUnit);


			{
				//レンジサークル更新
				CircleData circleData = ed.GetCircleData(tempUnit.circleNormalId);
				// The range label shows the language text of the unit's normal circle.
				charaRange.text =  ed.GetLanguageData(circleData.langId);
				
				//スキル設定
				if(skill == null
				|| skill.id <= 0)
				{
					// A missing skill or an id of 0 or below leaves both name and body empty.
					skillNameText = string.Empty;
					skillBodyText = string.Empty;
				}
				else
				{
					skillNameText = ed.GetLanguageData(skill.langNameID);
					skillBodyText = ed.GetSkillInfoText(skill);
				}
				if(sskill == null
				   || sskill.id <= 0)
				{
					// Without an S skill the whole S-skill block with its frame is hidden, not
					// just blanked.
					SSkillSpace.SetActive(false);
					sskillNameText = string.Empty;
					sskillBodyText = string.Empty;
				}
				else
				{
					SSkillSpace.SetActive(true);
					sskillNameText = ed.GetLanguageData(sskill.langNameID);
					sskillBodyText = ed.GetSkillInfoText(sskill);
				}

				//コネクトスキル設定
				if(infiniteScrollCommonConnectSkillList != null)
				{
					// The list gets a one-element array holding the unit info.
					infiniteScrollCommonConnectSkillList.scrollList.SetListData(new object[] {unitObj.unitInfo});
				}

				// The ids are unsigned, so < 1u means an id of 0, shown as an empty text.
				if( tempUnit.fieldSkillId < 1u)
				{
					fSkillText = string.Empty;
				}
				else
				{
					fSkillText = ed.GetFieldSkillInfoText(tempUnit.fieldSkillId);
				}

				if( tempUnit.buddySkillId < 1u)
				{
					bSkillText = string.Empty;
				}
				else
				{
					bSkillText = ed.GetBuddySkillInfoText(tempUnit.buddySkillId);
				}

				SetBuffStatus(unitObj);
			}
		}

		// Runs even when unitIcon is null, so the panel always reopens on the Skill tab.
		SetSkill( BattleCharaDetailSkillTabType.Skill );
	}

	public void ColorChangeStatus(Net.CharaData _charaData, uint _afterLavel, Unit _unit)
	{
		{	//幸運値
			// Luck takes the level-max color only when its text equals the text of the configured
			// luck value for the unit's rarity; any other value resets it to white.
			if(_charaData.luck.ToString() == GameConfig.rareLuckValues[_unit.rare].ToString()){
				charaLuck.color = UnitDetailStatus.levelMax_Color; 
			}else{
				charaLuck.color = Color.white;
			}
		}

	}

	public void BattleUpdate()
	{

	}

	public void LeagueUpdate()
	{
		effectStatusManager.LeagueUpdate();
	}

	/// <summary>
	/// Each tab handler switches the panel and then plays the tab-choice sound at the configured SE
	/// volume.
	/// </summary>
	public void OnClickSkillTab()
	{
		SetSkill( BattleCharaDetailSkillTabType.Skill );
		// 選択音再生
		SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_TAB_CHOICE , SingleObject<ExternalData>.instance.getSEVolume , false );
	}

	/// <summary>
	/// フィールド・スキルブタンを押したとき
	/// </summary>
	public void OnClickFieldSkillTab()
	{
		SetSkill( BattleCharaDetailSkillTabType.FBSkill );
		// 選択音再生
		SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_TAB_CHOICE , SingleObject<ExternalData>.instance.getSEVolume , false );
	}

	public void OnClickCSkillTab()
	{
		SetSkill( BattleCharaDetailSkillTabType.CSkill );
		// 選択音再生
		SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_TAB_CHOICE , SingleObject<ExternalData>.instance.getSEVolume , false );
	}

	/// <summary>
	/// Optional speed label; stays null until SetSpeInstance, and Unity's null check then skips it
	/// in SetCharaData.
	/// </summary>
	UILabel charaSpe;
	public void SetSpeInstance(UILabel num)
	{
		charaSpe = num;
	}
	public static readonly Color levelMaxColor = new Color32(255,239,55,255);
	public static readonly Color PlusvalueNotMaxColor = new Color32(0,255,255,255);
}
