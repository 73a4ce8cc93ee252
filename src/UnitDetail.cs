/*
 * Drives the detail screen for one character. Initialize creates the card object once, looks up
 * the unit for the current param mode, switches the battle-only controls and the drop-bonus note,
 * and either loads the card texture or applies a given one. It then calls OnChangeUnitDetailParam,
 * which rebuilds every part that can change with the tab or param mode: status, passive and skill
 * panels, ability icons, favorite button, tabs and awakening labels. A request counter shared by
 * Initialize and DeleteUnitDetailCard lets a late texture callback see that it is stale and do
 * nothing.
 */
using UnityEngine;
using System.Collections.Generic;
using Net;

public class UnitDetail : MonoBehaviour
{
	#region Param定数.
	public const float DETAIL_RARE_POSX = 27.5f;
	public const float DETAIL_ABILITY_POSX = 49f;
	#endregion

	public GameObject favoriteButton = null;
	public UISprite favorite = null;
	public Transform abilityContents = null;
	public Transform unitCardParent = null;
	public Transform createCharaTypePopUp = null;
	public GameObject charaTypePopUpPrefab = null;
	public GameObject unitCardBasePrefab = null;
	public UnitDetailStatus status = null;
	public UnitDetailPassiveInfo passive = null;
	public UnitDetailSkillInfoEx skill = null;
	public UnitDetailTab statusTab = null;
	public UnitDetailTab passiveTab = null;
	public UnitDetailTab skillTab = null;
	public GameObject statusInfo = null;
	public GameObject passiveInfo = null;
	public GameObject skillInfo = null;
	public GameObject MissionStatus = null;
	public GameObject NinkaiStatus = null;
	public GameObject CostRoot = null;
	public UISprite UnitDetaillBg = null;
	public UISprite ChangeDetailButton = null;
	public UISprite ChangeDetailButtonIcon = null;
	public BoxCollider ChangeDetailButton_bc = null;
	public UILabel ChangeDetailButtonLabel = null;
	public GameObject ChangeDetailButton_obj = null;
	public GameObject ConnectSkillButton = null;
	public GameObject ConnectSkillBg = null;
	public GameObject CharaType = null;
	public GameObject PlusSpObj = null;
	public UILabel plusSpLabel = null;
	public Texture2D loadTexture = null;
	public UISprite CharatypeIconSprite = null;
	public GameObject CharatypeIconPrefab	= null;
	public GameObject exAwakeInfoObject = null;
	public GameObject[] exAwakeInfos = null;
    public HomeAbilityIconManager abilityIconMgr = null;

	public UIGrid CharaTypeIcon_grid = null;

	#region Variable.
	public List<UISprite> abilityList = new List<UISprite>();

    /// <summary>
    /// Depths given to the tab widgets by SetTabActive; the selected tab gets tabDepthFront so it
    /// draws over the other two.
    /// </summary>
    public int tabDepthFront = 35;
    public int tabDepthCenter = 30;
    public int tabDepthBack = 25;

	/// <summary>
	/// Copied from the unit's CanBattle in OnChangeUnitDetailParam and passed to SetTabActive by
	/// the TabEnable methods, so the passive and skill tabs stay hidden for units that cannot
	/// battle.
	/// </summary>
	private bool isCanBattle = true;

    /// <summary>
    /// Set once the type pop-up is built. OnClickCreateCharatypePopUp builds nothing while it is
    /// set, and only NotOnClickActiveState_CharatypePopUp clears it.
    /// </summary>
    private bool charaTypePopUpCreateState = false;

    bool _isLoadComplete = false;

    /// <summary>
    /// Incremented by each Initialize and by DeleteUnitDetailCard; a texture callback compares the
    /// value it captured with this one to drop the result of a superseded request.
    /// </summary>
    int texLoadRequest = 0;

    public UnitCardBase unitCardBase { get; private set; }
    #endregion

    #region Property.
    /// <summary>
    /// Reading true also resets the flag, so a poller sees each finished load only once. Only the
    /// asynchronous texture path sets it to true; when Initialize receives a ready texture the flag
    /// is left untouched.
    /// </summary>
    public bool isLoadComplete {
        get {
            // テクスチャをよみ終わったら
            if (_isLoadComplete) {
                _isLoadComplete = false;
                return true;
            }

            return false;
        }

        private set {
            _isLoadComplete = value;
        }
    }

    /// <summary>
    /// The character last passed to Initialize and its unit for ed.paramMode;
    /// OnChangeUnitDetailParam looks the unit up again, so a change of param mode shows up on
    /// refresh.
    /// </summary>
    Net.CharaData charaData;
    Unit unitData;
	
	public ExternalData ed {get{return SingleObject<ExternalData>.instance;}}
	public CommonManager cm {get{return SingleObject<CommonManager>.instance;}}
    #endregion

    /// <summary>
    /// Returns false when the data is null or chara_id is below 1. The card is still created and
    /// charaData still stored in that case; a later OnChangeUnitDetailParam then returns early as
    /// well.
    /// </summary>
    public bool Initialize(Net.CharaData _charaData, Texture2D texture, System.Action texLoadCallback = null) {
		// The card is created only on the first call; later calls reuse it and only swap its
		// texture.
		if (unitCardBase == null) {
			unitCardBase = ResourceManager.CreateObject<UnitCardBase>(unitCardBasePrefab, unitCardParent);

            GameObject clip=unitCardBase.CreateTrimmingStructure();

		}
        charaData = _charaData;
        if (charaData == null || charaData.chara_id < 1) {
			return false;
		}

        unitData = ed.GetUnit(charaData.chara_id, ed.paramMode);

        //戦闘選択可否
        bool isBattle = unitData.CanBattle;
        ChangeDetailButton.enabled = isBattle;
        ChangeDetailButtonLabel.enabled = isBattle;
        ChangeDetailButtonIcon.enabled = isBattle;
        ChangeDetailButton_bc.enabled = isBattle;
        ConnectSkillButton.SetActive(isBattle);
        ConnectSkillBg.SetActive(isBattle);
        // Only units that cannot battle show the bonus note, and only the first positive bonus in
        // the order sp, a, s. For example, dropPlus_sp 0 and dropPlus_a 3 format system_877 with
        // 3.
        if (!isBattle && unitData.dropPlus_sp > 0)
        {
            PlusSpObj.SetActive(true);
            ed.GetLanguageData("ticker_90");
            plusSpLabel.text = string.Format(ed.GetLanguageData("system_870"), unitData.dropPlus_sp);

        }else if (!isBattle && unitData.dropPlus_a > 0)
        {
            PlusSpObj.SetActive(true);
            ed.GetLanguageData("ticker_90");
            plusSpLabel.text = string.Format(ed.GetLanguageData("system_877"), unitData.dropPlus_a);

        }else if (!isBattle && unitData.dropPlus_s > 0)
        {
            PlusSpObj.SetActive(true);
            ed.GetLanguageData("ticker_90");
            plusSpLabel.text = string.Format(ed.GetLanguageData("system_878"), unitData.dropPlus_s);
        }else
        {
            PlusSpObj.SetActive(false);
        }

        // Captures this request's number. If Initialize or DeleteUnitDetailCard runs before the
        // coroutine finishes, the counter moves on and the callback returns without touching the
        // card or the texture field.
        int request = ++texLoadRequest;
        if (texture == null) {
            isLoadComplete = false;
            StartCoroutine(ed.abrm.LoadUnitCardTextureCoroutine(unitData.cardImageId, (tex) => {           
                if (request != texLoadRequest || unitCardBase == null) { return; }
                loadTexture = tex;
				unitCardBase.Initialize(tex);
				unitCardBase.MakePixelPerfect();
                isLoadComplete = true;
            }));
		} else {
            // A texture passed in is applied at once, with no coroutine.
            loadTexture = texture;
			unitCardBase.Initialize(texture);
			unitCardBase.MakePixelPerfect();
		}

        // タブ送りでパラメータが変わり得る項目をリセット
        OnChangeUnitDetailParam();
        ChangeUnitDetailUIEnabled(ed.paramMode == GameConfig.BattleMode.League);

        CreateCharaTypeIcon(unitData);
        NGUITools.DestroyChildren(createCharaTypePopUp);

		return true;
	}

    /// <summary>
    /// Hands the unit and its owned ability count to the icon manager and turns its colliders on so
    /// the icons take taps.
    /// </summary>
    private void SetAbilityIconEnable(Unit unit, uint abilityCount) {
        abilityIconMgr.SetMember(unit, abilityCount);
        abilityIconMgr.SetCollider(true);
    }

	/// <summary>
	/// Sets the chara favorite.
	/// </summary>
	/// <param name="_isFavorite">If set to <c>true</c> is favorite.</param>
	public void SetCharaFavorite(bool _isFavorite) {
		favorite.spriteName = ed.GetFavoriteIconName(_isFavorite);
	}

    /// <summary>
    /// Walks the evolution chain from unit through evoId until a unit has the requested kind of
    /// skill, stopping when evoId is 0. If one is found, that unit fills the panel, and the S-skill
    /// detail is grayed when the unit differs from the one shown. Example: A lacks an S skill and
    /// evolves into B, which has one; the panel then shows B's S skill grayed. If none is found,
    /// the panel is hidden, and for S skills SetInfoInNoSSkill fills the space.
    /// </summary>
    public void SetSkillData(Unit unit, bool isSSkill) {
        // スキルが無いRareの場合、進化後のSkill情報取得
        Unit viewUnit = unit;
        uint unitId = unit.id;
        int evoCount = (isSSkill) ? 1 : 0;

        while (unitId != 0) {
            viewUnit = ed.GetUnit(unitId, ed.paramMode);
            if ((!isSSkill && viewUnit.IsUseSkill()) || (isSSkill && viewUnit.IsUseSSkill()))
                break;
            unitId = viewUnit.evoId;
        }

        // The check is repeated because the loop also ends when the chain runs out, leaving
        // viewUnit at the last unit looked at, which may lack the skill.
        if ((!isSSkill && viewUnit.IsUseSkill()) || (isSSkill && viewUnit.IsUseSSkill())) {
            if (isSSkill) skill.sSkillDetail.SetActive(true);
            else skill.skillDetail.SetActive(true);
            skill.Initialize(viewUnit, isSSkill);
            skill.sSkillDetail.GrayOut((viewUnit.id != unit.id));
        } else {
            if (isSSkill) {
                skill.sSkillDetail.SetActive(false);
                skill.SetInfoInNoSSkill();
            } else {
                skill.skillDetail.SetActive(false);
            }
        }
    }



	/// <summary>
	/// The three entry points each select one tab and reuse the battle flag from the last refresh.
	/// </summary>
	public void TabEnableStatus(Unit _unit) {
		SetTabActive(_unit, true, false, false, isCanBattle);
	}

	public void TabEnablePassive(Unit _unit) {
		SetTabActive(_unit, false, true, false, isCanBattle);
	}

	public void TabEnableSkill(Unit _unit) {
		SetTabActive(_unit, false, false, true, isCanBattle);
	}

	/// <summary>
	/// Hides the passive and skill tab buttons entirely when the unit cannot battle, then shows
	/// only the selected tab's state and content, and sets depths so the selected tab is in front.
	/// With passive selected, both other tabs get the center depth.
	/// </summary>
	private void SetTabActive(Unit _unit, bool _isStatus, bool _isPassive, bool _isSkill, bool _isCanBattleChara) {
		passiveTab.gameObject.SetActive(_isCanBattleChara);
		skillTab.gameObject.SetActive(_isCanBattleChara);
		
		statusTab.SetActive(_isStatus);
		statusInfo.SetActive(_isStatus);

		passiveTab.SetActive(_isPassive);
		passiveInfo.SetActive(_isPassive);

		skillTab.SetActive(_isSkill);
		skillInfo.SetActive(_isSkill);

        if (_isStatus) {
            statusTab.Depth(tabDepthFront);
            passiveTab.Depth(tabDepthCenter);
            skillTab.Depth(tabDepthBack);
        } else if (_isPassive) {
            statusTab.Depth(tabDepthCenter);
            passiveTab.Depth(tabDepthFront);
            skillTab.Depth(tabDepthCenter);
        } else if (_isSkill) {
            statusTab.Depth(tabDepthBack);
            passiveTab.Depth(tabDepthCenter);
            skillTab.Depth(tabDepthFront);
        }
	}

    /// <summary>
    /// Units detail card削除.
    /// </summary>
    public void DeleteUnitDetailCard() {
        // Destroys the card, unloads the texture it showed, and advances texLoadRequest so that a
        // load still running is ignored when it completes; the next Initialize creates a new card.
        if (unitCardBase != null)
        {
            DestroyObject(unitCardBase.gameObject);
            unitCardBase = null;
        }

        if (loadTexture)
        {
            Resources.UnloadAsset(loadTexture);
        }
        loadTexture = null;
        ++texLoadRequest;
    }

	/// <summary>
	/// Opens the unit connect skill detail.//詳細ウインドウ上のおまじない詳細を開く.
	/// </summary>
	/// <param name="unit">Unit.</param>
	public void OpenUnitConnectSkillDetail(Unit unit) {

		// The nested window gets the unit as its argument; its callback only closes the dialog.
		// The mission and league status windows below work the same way with the character data.
		cm.OpenNested1Window(CommonManager.CommonNestedWindowType.UnitConnectSkillDetail, (closeDialog)=>{
			closeDialog();
		}, unit);
	}

	/// <summary>
	/// Opens the mission status window.
	/// </summary>
	/// <param name="charaData">Chara data.</param>
	public void OpenMissionStatusWindow(CharaData charaData) {
		cm.OpenNested1Window(CommonManager.CommonNestedWindowType.MissionStatus, (closeDialog) => {
			closeDialog();
		}, charaData);
	}

	/// <summary>
	/// Opens the league status window.
	/// </summary>
	/// <param name="charaData">Chara data.</param>
	public void OpenLeagueStatusWindow(CharaData charaData) {
		cm.OpenNested1Window(CommonManager.CommonNestedWindowType.LeagueStatus, (closeDialog) => {
			closeDialog();
		}, charaData);
	}

    public void OnChangeUnitDetailParam(bool _isTabReset = true) {
        // Returns early without a valid character. Otherwise the card from Initialize must already
        // exist, since its parent transform is read below.
        if (charaData == null || charaData.chara_id < 1) { return; }
        unitData = ed.GetUnit(charaData.chara_id, ed.paramMode);

		// UnitCardの位置、サイズ、回転をもどす.
		Transform unitCardTr = this.unitCardBase.transform.parent;//表示オブジェクトは1階層下にあるので.
		// Puts the card's parent back to the detail screen's default position and scale.
		unitCardTr.transform.localPosition = GameConfig.UNIT_DETAIL_POSITION;
		unitCardTr.transform.localScale = GameConfig.UNIT_DETAIL_SCALE;

		// Param設定.
		status.Initialize(charaData, ()=>{
		});

		// 特性タブ設定.
		passive.Initialize(unitData.fieldSkillId, unitData.buddySkillId, ()=>{
		});

		// The normal skill is set before the S skill; each may fall back to an evolved unit's
		// skill.
		SetSkillData(unitData, false);
        SetSkillData(unitData, true);

        SetAbilityIconEnable(unitData, charaData.ability_count);

        // 開いた詳細のタイプに合ったボタンにする
        // お気に入りへ登録ボタン
        TransitMode mode = (TransitMode)ed.transitParam.to;
        // Status views show the favorite button only if the player owns the character, and set its
        // icon from favorite_flag. Preview transitions, such as gacha or evolve results, hide it.
        // Other modes leave it as it was.
        switch (mode) {
            case TransitMode.UnitDetail_Status:
            case TransitMode.UnitDetail_StatusPageJump:
                favorite.transform.parent.gameObject.SetActive(ed.IsExsistCharaData(charaData.chara_no));
                SetCharaFavorite(charaData.favorite_flag != 0);
                break;

            case TransitMode.UnitDetail_RevertEvolve_UXView:
            case TransitMode.UnitDetail_BlazingEvolve_UXView:
            case TransitMode.UnitDetail_ExceedLimit_UXView:
            case TransitMode.UnitDetail_Evolve_UXView:
            case TransitMode.UnitDetail_Mix_UXView:
            case TransitMode.UnitDetail_Status_GetFirst:
            case TransitMode.UnitDetail_Status_Mix:
            case TransitMode.UnitDetail_Status_Evolve:
            case TransitMode.UnitDetail_Status_Gasha:
                favorite.transform.parent.gameObject.SetActive(false);
                break;
        }

        // タブはじめはステータス.
        // 戦闘不可の場合は表示変更
        this.isCanBattle = unitData.CanBattle;
        // Callers pass false to keep the current tab while the data is refreshed.
        if (_isTabReset) {
            TabEnableStatus(unitData);
        }

        // EX進化で不可になった機能アイコンは表示しない
        int i;
        // Every awakening slot is hidden first, then filled from index 0 in the order limit break,
        // blazing awaken, reversion, so enabled features pack with no gaps. Example: only
        // reversion enabled puts it in slot 0. The length check stops at the slot count.
        for (i = 0; i < exAwakeInfos.Length; ++i) {
            exAwakeInfos[i].SetActive(false);
        }

        i = 0;
        if (unitData.IsExLimitEnabled(charaData) && i < exAwakeInfos.Length) {
            SetExAwakeString(exAwakeInfos[i++], "charadetail_limit_break_txt");
        }

        if (unitData.IsEvo2MixEnabled && i < exAwakeInfos.Length) {
            SetExAwakeString(exAwakeInfos[i++], "charadetail_blazing_awaken_txt");
        }

        if (unitData.IsDegMixEnabled && i < exAwakeInfos.Length) {
            SetExAwakeString(exAwakeInfos[i++], "charadetail_reversion_txt");
        }
        
        ChangeUnitDetailUIEnabled(ed.paramMode == GameConfig.BattleMode.League);
    }

    /// <summary>
    /// League mode tints the background and the switch button, swaps the mission status object for
    /// the league one, changes the button text and hides the cost area; passing false restores each
    /// of these.
    /// </summary>
    public void ChangeUnitDetailUIEnabled(bool _isLeague)
    {
        var color = _isLeague ? GameConfig.LEAGUE_UNIT_DETAIL_BG_COLOR : Color.white;
        UnitDetaillBg.color = color;
        ChangeDetailButton.color = color;

        MissionStatus.SetActive(!_isLeague);
        NinkaiStatus.SetActive(_isLeague);

        ChangeDetailButtonLabel.text = ed.GetLanguageData(_isLeague ? "common_name_633" : "common_name_632");

        CostRoot.SetActive(!_isLeague);
    }

    /// <summary>
    /// 解放済み機能の文字列を設定
    /// </summary>
    void SetExAwakeString(GameObject targetObject, string fileName) {
        // Shows the slot. If it has a TextureString child, that child is pointed at the named
        // texture and loaded as RGBA; otherwise the slot keeps whatever it showed.
        targetObject.SetActive(true);
        var textureString = targetObject.GetComponentInChildren<TextureString>();
        if (textureString != null) {
            textureString.fileName = fileName;
            textureString.SetTexture(ResourceManager.ShaderFormat.RGBA);
        }
    }

    /// <summary>
    /// Creates the type of the chara.
    /// </summary>
    public void CreateCharaTypeIcon(Unit unit)
    {
        // Clears the old icons, then adds one icon at 0.7 scale for each nonzero id in charaTypes,
        // and lets the grid lay them out. Each id's sprite name is written to CharatypeIconSprite
        // before the prefab is instantiated; an id with no type data keeps the previous name.
        NGUITools.DestroyChildren(CharaTypeIcon_grid.transform);

        for (int i = 0; i < unit.charaTypes.Length; ++i) {
            uint charaTypeId = unit.charaTypes[i];
            if (charaTypeId == 0) { continue; }

            UnitTypeData data = ed.GetUnitTypeDataList(charaTypeId);
            if (data != null) {
                CharatypeIconSprite.spriteName = data.typeSpriteName;
            }
            GameObject charaType = (GameObject)Instantiate(CharatypeIconPrefab, CharaTypeIcon_grid.transform.position, Quaternion.identity);
            charaType.transform.parent = CharaTypeIcon_grid.transform;
            charaType.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
        }
        CharaTypeIcon_grid.Reposition();
    }

    public void OnClickCreateCharatypePopUp()
    {
        // The container is cleared and shown on every click, but rebuilt only when the created
        // flag is clear.
        NGUITools.DestroyChildren(createCharaTypePopUp);

        createCharaTypePopUp.gameObject.SetActive(true);

        int gridCellCount = 0;
        int charaTypeCount = 0;

        if (!charaTypePopUpCreateState)
        {
            //TypeId存在するカウント.
            for (int i = 0; i < this.unitData.charaTypes.Length; i++)
            {
                if (unitData.charaTypes[i] == 0) { continue; }
                charaTypeCount++;
                // Counts the nonzero ids after index 0; each one raises the spawn point by one
                // cell. Example: charaTypes {5, 0, 7} gives charaTypeCount 2 and gridCellCount 1,
                // so y rises by 0.065.
                if (i > 0) { gridCellCount++; }
            }

            //CharaTypeがなければPopUpしない.
            if (charaTypeCount == 0) { return; }

            float CELL_LENGTH = 0.065f;//セルの縦幅.

            Vector3 createPosition = new Vector3(createCharaTypePopUp.position.x, createCharaTypePopUp.position.y + (CELL_LENGTH * gridCellCount), createCharaTypePopUp.position.z);

            // 前回の子ジェクトを削除
            NGUITools.DestroyChildren(createCharaTypePopUp);

            //CharatypeIcon生成.
            GameObject charaTypePopUpBase = (GameObject)Instantiate(charaTypePopUpPrefab, createPosition, Quaternion.identity);
            charaTypePopUpBase.transform.parent = createCharaTypePopUp.transform;
            charaTypePopUpBase.transform.localScale = Vector3.one;
            // Passes the same cell height used for the offset, so the pop-up's rows match its
            // spawn position.
            charaTypePopUpBase.GetComponent<CharaTypePopUp>().UnitDataSet(this.unitData, CELL_LENGTH);

            charaTypePopUpCreateState = true;
        }

    }

    /// <summary>
    /// Hides the pop-up container and clears the flag, so the next click builds it again.
    /// </summary>
    public void NotOnClickActiveState_CharatypePopUp()
    {
        createCharaTypePopUp.gameObject.SetActive(false);
        charaTypePopUpCreateState = false;
    }
}
