/*
 * Runs the debug API screens of DebugAPIPageManager. Small nested page classes each claim one
 * TransitMode through isOnTransitMode, and the top and chara pages refill their scroll lists from
 * the player's debug data when their page flags change. The outer class's click handlers edit
 * shared state directly: bookList and dataPageModBookParam for album registration,
 * dataPageModCharaParam for the chara edit form, and dataPageAddCharaParam plus the pageAddChara
 * bit masks for the add-chara form. PageAddChara.Start rebuilds the enabled and ex-limit unit
 * lists from the game units, picks the unit to show, resets every input through resetChara and
 * then counts name filter hits. The stat labels and the radar chart parse the text of those
 * inputs, so they rely on that text being numeric.
 */
using Net;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;
using System;

public partial class DebugAPIPageManager : ManagerPageBase
{
    /// <summary>
	/// サブデバッグメニューのページクラス
	/// </summary>
    private class APITopPage : PageBase
    {
        /// <summary>
        /// Read through dapim on every access, so this page always works on the manager's current
        /// data object rather than a copy taken at construction.
        /// </summary>
        private DataPageDebugAPITopMenu pageUnitMenu { get { return dapim.dataPageDebugAPITopMenu; } }
        // コンストラクタ
		public APITopPage(ManagerPageBase mpb, Transform root) : base(mpb, root) {}

        // 初期化・実行処理
		public override void Start() { base.Start(); }
		public override void End() {
			base.End ();
			// The scroll bar is hidden after the base End runs, so it does not stay visible over
			// the next page.
			pageUnitMenu.list.SetActiveScrollBar (false);
		}
		public override void Update() {
			base.Update(); 

			// ページが変更された場合の処理
			if ( isOnChanged && isOn ) {
				// The list setup below runs only when both isOnChanged and isOn hold, not on every
				// Update. Dragging the list is turned off while a tutorial is open.
				pageUnitMenu.list.table.SetMoving ( !mpb.ed.isTutorialOpen );
				// The list is rebuilt from the player's debug API top data each time the block
				// runs. The scroll bar is then shown and the position reset, so the list never
				// keeps an offset from an earlier, different list.
				pageUnitMenu.list.Initialize ( mpb.ed.playerParamInfo.getdebugAPITopDataList );
				pageUnitMenu.list.SetActiveScrollBar ( true );
				pageUnitMenu.list.ResetScrollPosition ();
			}
		}

        // このクラスを使用するとき、表示に使用するページ
		public override bool isOnTransitMode ( TransitMode transitMode ) {
			// This page is shown only for Debug_APITop; every other mode leaves it inactive.
			return transitMode == TransitMode.Debug_APITop;
		}
    }
    /// <summary>
	/// APIトップメニューのページデータ
	/// </summary>
    [System.Serializable]
	public class DataPageDebugAPITopMenu
    {
        // スクロールリスト
		public InfiniteScrollDebugAPITopList list;
    }

    //『アルバム登録』のための処理
    public void OnClickCharaSelectAll()
    {
        // bookList is emptied before the dialog opens. Choosing No therefore still drops any icons
        // toggled earlier.
        bookList.Clear();
        cm.OpenCommonDialog(CommonManager.CommonDialogType.DebugPuctureBookAddAll, (closeDialogYes) =>
        {
            // On Yes, every album unit is queued with flag 0x01, keyed by its id as text. The
            // whole set is then passed to OnClickModBookOk before the dialog closes.
            foreach (var unit in ed.albumUnits.Values)
            {
                var id = unit.id;
                var key = id.ToString();
                bookList.Add(key, new CharaBookData(id, 0x01));
            }
            OnClickModBookOk();
            closeDialogYes();
        }, (closeDialogNo) =>
        {
            closeDialogNo();
        });
    }

    public void OnClickModBookSelectLeft()
    {
        // Steps back one page of iconMax icons. A start below zero wraps to the last page start,
        // found by integer division. For example, with 23 units and iconMax 10, a start of 0
        // becomes -10 and then wraps to (23 / 10) * 10 = 20.
        dataPageModBookParam.iconNo -= dataPageModBookParam.iconMax;
        if (dataPageModBookParam.iconNo < 0)
        {
            dataPageModBookParam.iconNo = (dataPageModBookParam.units.Count / dataPageModBookParam.iconMax) * dataPageModBookParam.iconMax;
        }
        dataPageModBookParam.setPage(dataPageModBookParam.iconNo);
    }

    public void OnClickModBookSelectRight()
    {
        // Steps forward one page. Only a start strictly greater than the unit count wraps to 0.
        // With 23 units and iconMax 10, 20 becomes 30 and then wraps to 0. With exactly 20 units,
        // a start of 10 moves to 20 and stays there.
        dataPageModBookParam.iconNo += dataPageModBookParam.iconMax;
        if (dataPageModBookParam.iconNo > dataPageModBookParam.units.Count)
        {
            dataPageModBookParam.iconNo = 0;
        }
        dataPageModBookParam.setPage(dataPageModBookParam.iconNo);
    }

    public void OnClickModCharaSelectLeft()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
        // Moves to the previous unit and wraps from index 0 to the last index (Count - 1) before
        // setChara shows it.
        dataPageModCharaParam.nowNo--;
        if (dataPageModCharaParam.nowNo < 0)
        {
            dataPageModCharaParam.nowNo = dataPageModCharaParam.units.Count - 1;

        }
        dataPageModCharaParam.setChara(dataPageModCharaParam.nowNo);
    }

    public void OnClickModCharaSelectRight()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
        // Moves to the next unit and wraps past the last index back to 0.
        dataPageModCharaParam.nowNo++;
        if (dataPageModCharaParam.nowNo > dataPageModCharaParam.units.Count - 1)
        {
            dataPageModCharaParam.nowNo = 0;
        }
        dataPageModCharaParam.setChara(dataPageModCharaParam.nowNo);
    }
    public void OnClickModCharaLevelMax(bool SE_OFF = false)
    {
        // SE_OFF lets OnClickModCharaAllMax fill every field while playing the select sound only
        // once. Each Max handler copies one value from charaMaxValue into its input as text.
        if (SE_OFF == false) { SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false); }
        dataPageModCharaParam.inputLevel.value = dataPageModCharaParam.charaMaxValue.chara_level.ToString();
    }
    public void OnClickModCharaAbilityMax(bool SE_OFF = false)
    {
        if (SE_OFF == false) { SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false); }
        dataPageModCharaParam.inputAbility.value = dataPageModCharaParam.charaMaxValue.ability_count.ToString();
    }
    public void OnClickModCharaLuckMax(bool SE_OFF = false)
    {
        if (SE_OFF == false) { SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false); }
        dataPageModCharaParam.inputLuck.value = dataPageModCharaParam.charaMaxValue.luck.ToString();
    }
    public void OnClickModCharaPlusS_Max(bool SE_OFF = false)
    {
        if (SE_OFF == false) { SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false); }
        dataPageModCharaParam.inputPlus_s.value = dataPageModCharaParam.charaMaxValue.plus_s.ToString();
    }
    public void OnClickModCharaPlusA_Max(bool SE_OFF = false)
    {
        if (SE_OFF == false) { SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false); }
        dataPageModCharaParam.inputPlus_a.value = dataPageModCharaParam.charaMaxValue.plus_a.ToString();
    }
    public void OnClickModCharaPlusD_Max(bool SE_OFF = false)
    {
        if (SE_OFF == false) { SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false); }
        dataPageModCharaParam.inputPlus_d.value = dataPageModCharaParam.charaMaxValue.plus_d.ToString();
    }
    public void OnClickModCharaPlusSP_Max(bool SE_OFF = false)
    {
        if (SE_OFF == false) { SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false); }
        dataPageModCharaParam.inputPlus_sp.value = dataPageModCharaParam.charaMaxValue.plus_sp.ToString();
    }
    public void OnClickModCharaAllMax()
    {
        // One sound plays here, then all seven inputs (level, ability, luck and the four plus
        // values) are filled with SE_OFF set to true.
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
        OnClickModCharaLevelMax(true);
        OnClickModCharaAbilityMax(true);
        OnClickModCharaLuckMax(true);
        OnClickModCharaPlusS_Max(true);
        OnClickModCharaPlusA_Max(true);
        OnClickModCharaPlusD_Max(true);
        OnClickModCharaPlusSP_Max(true);
    }

    public void OnClickModeStatusChangeButton()
    {
        // The conditional simply flips modeStatusMode. modeUpdateState marks the switch, and the
        // base class Update is then called at once from this click.
        dataPageModCharaParam.modeStatusMode = !dataPageModCharaParam.modeStatusMode ? true : false;
        dataPageModCharaParam.modeUpdateState = true;
        base.Update();
    }


    //・キャラ追加メニュー
    private partial class PageAddChara : PageBase
    {
        //キャラ追加ページのデータ
        private DataPageAddCharaParam pageAddCharaParam { get { return dapm.dataPageAddCharaParam; } }
        /// <summary>
        /// rareMask and attrMask are bit masks. attrMask is toggled with XOR in SetAttrMask and
        /// zeroed by OnClickAttrResetButton; both masks are passed to NameFilterHitCount in Start.
        /// </summary>
        public string oldInputCharaId = string.Empty;
        public string oldInputCharaName = string.Empty;
        public int rareMask;    //表示中
        public int attrMask;

        // コンストラクタ
        public PageAddChara(ManagerPageBase mpb, Transform root) : base(mpb, root)
        {
            // The icon is created under unitIconParentTransform, and its texture object is created
            // as a child of that icon, so the icon must exist first.
            pageAddCharaParam.unitIconBase = ResourceManager.CreateObject<UnitIconBase>(pageAddCharaParam.unitIconBasePrefab, pageAddCharaParam.unitIconParentTransform);
            pageAddCharaParam.unitIconBase.iconTexture = ResourceManager.CreateObject<UITexture>(pageAddCharaParam.unitIconTextruePrefab, pageAddCharaParam.unitIconBase.transform);
            // The exclusion state is forced to false before OnClickExclusionUnitButton runs, so
            // that handler starts from a fixed state.
            mpb.debugAPIPageManager.ExclusionUnitButton_State = false;
            mpb.debugAPIPageManager.OnClickExclusionUnitButton();                         //除外リストのキャラを押してくださいボタンの切替
        }
        //ゲームマネージャのUnitリストとSupportリストを参照して、
        //それぞれに含まれているユニットIDの数字が入力値と合致すればtrueを返す
        public bool CheckInputIDHittiUnit(List<Unit> units, string inputId)
        {
            for (int i = 0; i < units.Count; i++)
            {
                // Compares ids as text, so the match is exact. An input of "007" does not match id
                // 7, and an empty list returns false.
                if (units[i].id.ToString() == inputId) { return true; }
            }
            return false;
        }

        // 初期化・実行処理
        public override void Start()
        {
            base.Start();
            // A mask of zero sends ~0 (all bits set, -1); any non-zero mask sends 0. For example,
            // rareMask 0 gives -1, and rareMask 5 gives 0.
            mpb.debugAPIPageManager.SetRareMask(rareMask != 0 ? 0 : ~rareMask);
            // On the EXLIMIT3_MATERIAL route the attribute filter buttons are hidden; on every
            // other route they are shown.
            if (mpb.ed.transitParam.to == ExternalData.SCREEN_TYPE.EXLIMIT3_MATERIAL)
            {
                for (int i = 0; i < pageAddCharaParam.attrMask.Length; i++)
                {
                    pageAddCharaParam.attrMask[i].SetActive(false);
                }
            }
            else
            {
                for (int i = 0; i < pageAddCharaParam.attrMask.Length; i++)
                {
                    pageAddCharaParam.attrMask[i].SetActive(true);
                }
            }
            //キャラクタのリストを取得
            pageAddCharaParam.units.Clear();
            // Both lists are rebuilt from scratch on each Start. Disabled units never enter either
            // list.
            pageAddCharaParam.exLimitUnits.Clear();
            foreach (var unit in mpb.ed.gameUnits.Values)
            {
                if (unit.enabled) { pageAddCharaParam.units.Add(unit); }
                if (unit.enabled)
                {
                    // Only enabled units contribute a name, looked up by langId through
                    // GetLanguageData.
                    String charaName = mpb.ed.GetLanguageData(unit.langId);
                    pageAddCharaParam.charaNameList.Add(charaName);
                }
                //奥義3専用
                Net.CharaData charaData = new Net.CharaData(unit);
                // A CharaData is built for every unit, but only enabled units that pass
                // IsExLimitEnabled with it go into exLimitUnits.
                if (unit.enabled && unit.IsExLimitEnabled(charaData))
                {
                    pageAddCharaParam.exLimitUnits.Add(unit);
                }
            }
            if (mpb.ed.transitParam.to != ExternalData.SCREEN_TYPE.EXLIMIT3_MATERIAL)
            {
                // Any value below 1 is forced to 0, so a negative index such as -3 becomes 0,
                // while 2 is kept.
                if (pageAddCharaParam.now < 1)
                {
                    pageAddCharaParam.now = 0;
                }
                // Typed id text is kept only when it matches an enabled unit. Otherwise it is
                // replaced by the id of units[now]. For example, "abc" becomes the id of the
                // selected unit.
                pageAddCharaParam.inputCharaId.value = !CheckInputIDHittiUnit(pageAddCharaParam.units, pageAddCharaParam.inputCharaId.value) ?
                                                        pageAddCharaParam.units[pageAddCharaParam.now].id.ToString() : pageAddCharaParam.inputCharaId.value;

                // The selected unit's id and both names are stored for the name filter,
                // independent of what the id input ended up holding.
                pageAddCharaParam.charaId = pageAddCharaParam.units[pageAddCharaParam.now].id.ToString();

                pageAddCharaParam.charaName = mpb.ed.GetLanguageData(pageAddCharaParam.units[pageAddCharaParam.now].langId);
                pageAddCharaParam.charaName2 = mpb.ed.GetLanguageData(pageAddCharaParam.units[pageAddCharaParam.now].langId2);
                pageAddCharaParam.inputCharaName.value = pageAddCharaParam.inputCharaName.value;
            }
            else
            {
                //奥義3専用
                if (pageAddCharaParam.exLimitNow < 1)
                {
                    // Same clamp as on the normal route, but applied to exLimitNow.
                    pageAddCharaParam.exLimitNow = 0;
                }
                // On this route the id input is always overwritten with the chosen ex-limit unit,
                // whatever was typed.
                pageAddCharaParam.inputCharaId.value = pageAddCharaParam.exLimitUnits[pageAddCharaParam.exLimitNow].id.ToString();
            }

            // Every numeric input goes back to its default and the ability state to Ability_None
            // before the filter count is computed.
            pageAddCharaParam.resetChara();
            pageAddCharaParam.abilityInitialization_State = (int)DataPageAddCharaParam.AbilityInputState.Ability_None;
            // The exclusion button is shown only off the EXLIMIT3_MATERIAL route.
            if (mpb.ed.transitParam.to != ExternalData.SCREEN_TYPE.EXLIMIT3_MATERIAL)
            {
                //否認したキャラを隠すボタンをオンにしておく
                pageAddCharaParam.exclusionUnitButton.SetActive(true);

            }
            else
            {
                pageAddCharaParam.exclusionUnitButton.SetActive(false);

            }
            // The error label starts hidden on every Start.
            pageAddCharaParam.nameFilterErrorLabel.enabled = false;

            //名前のフィルタリング登録
            {
                //現在入力されている文字列から、条件にヒットする数を計算し、テキスト登録
                string nameFilter = pageAddCharaParam.inputCharaName.value;
                // Counts the enabled units that match the current name text under this page's
                // attrMask and rareMask. The count is written into the hit count label.
                int nameFilterHitCount = mpb.debugAPIPageManager.NameFilterHitCount(nameFilter, pageAddCharaParam.units, attrMask, rareMask, true);
                pageAddCharaParam.nameFilterHitCountLabel.text = "ヒット数：" + nameFilterHitCount.ToString();
            }
        }

        public void CharaAttackHp_Display() 
        {
            // Returns without touching any label when the page data, the unit or the level input
            // is missing.
            if (pageAddCharaParam == null) { return; }
            if (pageAddCharaParam.unit == null) { return; }
            if (pageAddCharaParam == null) { return; }
            if(pageAddCharaParam.inputLevel == null) { return; }

            // The five listed type3 values show a fixed "1/1" for HP, attack and speed and skip
            // the level-based calculation.
            switch (pageAddCharaParam.unit.type3)
            {
                case ExternalData.UNIT_TYPE_3_ID.barricade:
                case ExternalData.UNIT_TYPE_3_ID.gun:
                case ExternalData.UNIT_TYPE_3_ID.bow:
                case ExternalData.UNIT_TYPE_3_ID.rocket:
                case ExternalData.UNIT_TYPE_3_ID.drone:
                    pageAddCharaParam.charaHpLabel.text = String.Format("{0}/{1}", 1, 1);
                    pageAddCharaParam.charaAttackLabel.text = String.Format("{0}/{1}", 1, 1);
                    pageAddCharaParam.charaSpLabel.text = String.Format("{0}/{1}", 1, 1);
                    return;             
            }

            // When inputLevel is empty or not a number, the texts are left as they were.
            uint level;
            if (!uint.TryParse(pageAddCharaParam.inputLevel.value, out level)) { return; }
            // Shows the current value as the stat at the input level plus the bonus, and the
            // maximum as the stat at max level plus the max bonus label. uint.Parse throws on
            // empty, negative or non-numeric bonus text.
            pageAddCharaParam.charaHpLabel.text      = String.Format("{0}/{1}", pageAddCharaParam.unit.GetHp(level) + uint.Parse(pageAddCharaParam.inputPlus_s.value), pageAddCharaParam.unit.GetHp(pageAddCharaParam.unit.GetMaxLevel()) + uint.Parse(pageAddCharaParam.inputPlus_sMaxLabel.text));
            // Attack uses plus_a and speed uses plus_sp in the same pattern; plus_d is not part of
            // these labels.
            pageAddCharaParam.charaAttackLabel.text  = String.Format("{0}/{1}", pageAddCharaParam.unit.GetAtk(level) + uint.Parse(pageAddCharaParam.inputPlus_a.value), pageAddCharaParam.unit.GetAtk(pageAddCharaParam.unit.GetMaxLevel()) + uint.Parse(pageAddCharaParam.inputPlus_aMaxLabel.text));
            pageAddCharaParam.charaSpLabel.text      = String.Format("{0}/{1}", pageAddCharaParam.unit.GetSpeed(level) + uint.Parse(pageAddCharaParam.inputPlus_sp.value), pageAddCharaParam.unit.GetSpeed(pageAddCharaParam.unit.GetMaxLevel()) + uint.Parse(pageAddCharaParam.inputPlus_spMaxLabel.text));
        }

        // レーダーチャートのデータをAdmin画面側から入力する
        public void RadarChartDataInput()
        {
            // レーダーチャートの子要素にあるレーダーチャートを消す
            for ( int i = 0 ; i < pageAddCharaParam.radarChartTransform.childCount ; i++ )
            {
                // Unity delays Destroy until the end of the frame, so childCount stays the same
                // while this loop runs and every old chart is removed.
                GameObject.Destroy ( pageAddCharaParam.radarChartTransform.GetChild(i).gameObject );
            }

            // The field now refers to the new instance, so the next call clones this instance
            // rather than the asset first assigned.
            pageAddCharaParam.radarChartPrefab = GameObject.Instantiate(pageAddCharaParam.radarChartPrefab) as GameObject;
            pageAddCharaParam.transTransform = pageAddCharaParam.radarChartPrefab.transform;
            // Setting parent keeps the world transform, so the world position is copied from the
            // holder and localScale is reset to one afterwards. The chart data that follows parses
            // the level, plus and luck texts, which throws on empty or non-numeric text.
            pageAddCharaParam.transTransform.parent = pageAddCharaParam.radarChartTransform;
            pageAddCharaParam.transTransform.position = pageAddCharaParam.radarChartTransform.position;
            pageAddCharaParam.transTransform.localScale = new Vector3(1, 1, 1);

            //レーダーチャートのデータを入力
            pageAddCharaParam.radarChartPrefab.GetComponent<RadarChart>().RadarChart_Input(
                pageAddCharaParam.unit.GetAtk(uint.Parse(pageAddCharaParam.inputLevel.value)) + int.Parse(pageAddCharaParam.inputPlus_a.value),
                pageAddCharaParam.unit.GetHp(uint.Parse(pageAddCharaParam.inputLevel.value)) + int.Parse(pageAddCharaParam.inputPlus_s.value),
                mpb.ed.GetLanguageData(pageAddCharaParam.unit.GetRangeTypeName()),
                int.Parse(pageAddCharaParam.inputLuck.value), 
                pageAddCharaParam.unit.cost);
        }

        private void SetAbilityIconEnable(Unit unit, uint abilityCount)
        {
            // Gives the ability icon manager the unit and its ability count, then enables its
            // colliders so the icons respond to touches.
            pageAddCharaParam.abilityIconMgr.SetMember(unit, abilityCount);
            pageAddCharaParam.abilityIconMgr.SetCollider(true);
        }
        //終了処理
        public override void End()
        {
        }
    }

    //・ページデータ
    /// <summary>
    /// キャラ追加ページのページデータ
    /// </summary>
    [System.Serializable]
    public class DataPageAddCharaParam
    {
        public List<UISprite> abilityList = new List<UISprite>(); //21_12_08 戦技実装改修作業
        /// <summary>
        /// countMax is shared by the ability and chara count inputs.
        /// </summary>
        public uint countMax = 99; //21_12_22 戦技・キャラを増やす際の最大数を99に統一
        /// <summary>
        /// Index into units; Start clamps values below 1 to 0.
        /// </summary>
        public int now;
        /// <summary>
        /// Index into exLimitUnits, used only on the EXLIMIT3_MATERIAL route and clamped like now.
        /// </summary>
        public int exLimitNow;
        /// <summary>
        /// Holds an AbilityInputState value as int; Start sets it to Ability_None.
        /// </summary>
        public int abilityInitialization_State;
        public uint addCharaCount;
        /// <summary>
        /// Rebuilt by PageAddChara.Start with enabled game units only.
        /// </summary>
        public List<Unit> units = new List<Unit>();
        public List<Unit> exLimitUnits = new List<Unit>();
        public float timeleft;
        public float timeright;
        public float autoRightSpeed;
        public float autoLeftSpeed;
        /// <summary>
        /// Filled by Start with the names of enabled units.
        /// </summary>
        public List<string> charaNameList = new List<string>();

        //名前フィルタリング用に、名前などの文字列情報を保持しておく
        public string charaId = string.Empty;
        public string charaName = string.Empty;
        public string charaName2 = string.Empty;
        /// <summary>
        /// filterNameSave is not read or written in this code.
        /// </summary>
        public string filterNameSave = string.Empty;

        public UnityEngine.Transform unitIconParentTransform;
        public UnityEngine.Transform radarChartTransform;
        public UnityEngine.Transform transTransform;    //レーダーチャート用のTransform情報
        /// <summary>
        /// Replaced with a fresh object by resetChara.
        /// </summary>
        public Net.CharaData addCharaData = new Net.CharaData();
        /// <summary>
        /// statusMode is flipped by OnClickStatusChangeButton. updateState is set true there and
        /// cleared by resetChara.
        /// </summary>
        public bool statusMode;
        public bool updateState;
        /// <summary>
        /// Set and cleared only by the OnClickAutoCharaSelect On/Off handlers in this code.
        /// </summary>
        public bool autoRightButtonState;
        public bool autoLeftButtonState;
        public bool fastOnRightState;
        public bool fastOnLeftState;

        public UILabel nameFilterErrorLabel;
        public UILabel nameFilterHitCountLabel;
        public UILabel noLabel;
        public UILabel nameLabel;
        public UILabel costLabel;
        public UILabel inputLevelMaxLabel;
        public UILabel inputAbilityMaxLabel;
        public UILabel inputLuckMaxLabel;
        /// <summary>
        /// These max labels are parsed with uint.Parse by CharaAttackHp_Display, so they must hold
        /// digits; resetChara puts "0" in them.
        /// </summary>
        public UILabel inputPlus_sMaxLabel;
        public UILabel inputPlus_aMaxLabel;
        public UILabel inputPlus_dMaxLabel;
        public UILabel inputPlus_spMaxLabel;
        public UILabel inputExlimit_countMaxLabel;
        public UILabel inputCountMaxLabel;
        public UILabel totalMaxCostLabel;
        /// <summary>
        /// Three connect skill slots, each with a matching conditions label at the same index.
        /// </summary>
        public UILabel[] connectSkillLabel = new UILabel[3];
        public UILabel[] connectSkillConditionsLabel = new UILabel[3];
        public UILabel fieldSkillLabel;
        public UILabel buddySkillLabel;
        public UILabel ninjaArtLabel;
        public UILabel hiddenSkillLabel;
        public UILabel ninjaArtCostLabel;
        public UILabel hiddenSkillCostLabel;
        public UILabel charaAttackLabel;
        public UILabel charaHpLabel;
        public UILabel charaSpLabel;
        public UILabel rangeLabel;
        public UILabel allInputButtonLabel;
        public UILabel theNumberOfPossessionLabel;
        public UILabel cautionLabel;
        public UILabel statusTypeLabel;
        public UILabel[] charaTypeLabel = new UILabel[5];
        public UIInput inputCharaId;
        public UIInput inputCharaName;
        public UIInput inputLevel;
        public UIInput inputAbility;
        public UIInput inputLuck;
        /// <summary>
        /// The plus inputs hold text that is parsed as numbers when stats and the radar chart are
        /// shown.
        /// </summary>
        public UIInput inputPlus_s;         //+HP
        public UIInput inputPlus_a;         //+攻撃力
        public UIInput inputPlus_d;         //+防御力
        public UIInput inputPlus_sp;        //+移動力
        public UIInput inputExlimit_count;  //上限突破回数
        public UIInput inputCount;          //キャラを１度に何体追加するか
        public Net.CharaData charaMaxValue = new Net.CharaData();
        public GameObject[] charaType = new GameObject[5];
        /// <summary>
        /// Attribute filter buttons. SetAttrMask ties element k to bit 1 &lt;&lt; (k + 1), and
        /// Start shows or hides them by route.
        /// </summary>
        public GameObject[] attrMask = new GameObject[5];
        public Unit unit;
        public GameObject unitIconBasePrefab;
        public GameObject unitIconTextruePrefab;
        public GameObject radarChartPrefab;
        public GameObject skillWindow;
        public GameObject radarChart_Frame;
        public GameObject radarChartPanel;
        public GameObject exclusionUnitButton;
        public CommonButtonSetting evolveMaterialButton;
        public CommonButtonSetting exLimitMaterialButton;
        public CommonButtonSetting blazingEvolveMaterialButton;
        public CommonButtonSetting rivertMaterialButton;
        /// <summary>
        /// Starts empty until references are assigned to it.
        /// </summary>
        public CommonButtonSetting[] rareMask = new CommonButtonSetting[0];
        public UISprite windowBg;
        public UISprite skillWindowBg;
        public UnitIconBase unitIconBase;
        public StatusAllInput_Mode statusAllInput_Mode;
        public DebugHomeAbillityIconManager abilityIconMgr;

        //キャラを追加したときに発生する、「既に所有しているか否か」の表示クリア
        public void resetChara()
        {
            // addCharaData is replaced and addCharaCount zeroed, so nothing from the previous unit
            // carries over.
            addCharaData = new Net.CharaData();

            addCharaCount = 0;
            // Level and count start at "1"; the other inputs and every max label start at "0".
            // Each UIInput and UILabel referenced here must be assigned.
            inputLevel.value = "1";
            inputAbility.value = "0";
            inputLuck.value = "0";
            inputPlus_s.value = "0";
            inputPlus_a.value = "0";
            inputPlus_d.value = "0";
            inputPlus_sp.value = "0";
            inputExlimit_count.value = "0";
            inputCount.value = "1";
            inputLevelMaxLabel.text = "0";
            inputAbilityMaxLabel.text = "0";
            inputLuckMaxLabel.text = "0";
            inputPlus_sMaxLabel.text = "0";
            inputPlus_aMaxLabel.text = "0";
            inputPlus_dMaxLabel.text = "0";
            inputPlus_spMaxLabel.text = "0";
            inputExlimit_countMaxLabel.text = "0";
            // Clears the flag that OnClickStatusChangeButton sets.
            updateState = false;
        }

        public enum StatusAllInput_Mode
        {
            /// <summary>
            /// Values are fixed at 0 and 1 so they can be stored or compared as plain ints.
            /// </summary>
            Minimum = 0,
            Maximum = 1,
        }

        public enum AbilityInputState
        {
            /// <summary>
            /// Stored through an int cast in abilityInitialization_State.
            /// </summary>
            Ability_None = 0,
            Ability_Present = 1
        }
    }
    
    public void OnClickStatusChangeButton()
    {
        // Flips statusMode, marks updateState and calls the base class Update at once, like
        // OnClickModeStatusChangeButton does for the mod page.
        dataPageAddCharaParam.statusMode = !dataPageAddCharaParam.statusMode ? true : false;
        dataPageAddCharaParam.updateState = true;
        base.Update();
    }

    public void OnClickAttrResetButton()
    {
        //全属性外す
        for (int i = 0; i < dataPageAddCharaParam.attrMask.Length; i++)
        {
            // Every attribute sprite turns white and the mask drops to 0, which matches the colour
            // SetAttrMask uses for a cleared bit.
            dataPageAddCharaParam.attrMask[i].GetComponent<UISprite>().color = Color.white;
        }
        pageAddChara.attrMask = 0;
    }
    public void OnClickAutoCharaSelectRightOff()
    {
        // Each of these four handlers only sets one flag; the auto-selection that reads the flags
        // is not in this code.
        dataPageAddCharaParam.autoRightButtonState = false;
    }
    public void OnClickAutoCharaSelectRightOn()
    {
        dataPageAddCharaParam.autoRightButtonState = true;
    }
    public void OnClickAutoCharaSelectLeftOff()
    {
        dataPageAddCharaParam.autoLeftButtonState = false;
    }
    public void OnClickAutoCharaSelectLeftOn()
    {
        dataPageAddCharaParam.autoLeftButtonState = true;
    }

    private void SetAttrMask(int mask)
    {
        // XOR toggles only the bits in mask, so passing the same mask twice restores the previous
        // state.
        pageAddChara.attrMask = pageAddChara.attrMask ^ mask;
        {
            bool enabled = (ed.transitParam.to != ExternalData.SCREEN_TYPE.EXLIMIT3_MATERIAL);
            // Walks the buttons from last to first. Element i - 1 is grey when bit 1 << i is set.
            // For example, mask 4 sets bit 2, which greys element 1, and bit value 1 never maps to
            // a button.
            for (int i = dataPageAddCharaParam.attrMask.Length; 0 < i; i--)
            {
                GameObject attrMask = dataPageAddCharaParam.attrMask[i - 1];
                attrMask.GetComponent<UISprite>().color = ((pageAddChara.attrMask & (1 << i)) != 0) ? Color.gray : Color.white;
                // Buttons are hidden on the EXLIMIT3_MATERIAL route, matching Start.
                attrMask.gameObject.SetActive(enabled);
            }
        }
    }

    public void OnClickCharaNameInitialization()                       //キャラネーム初期化ボタン
    {
        // Plays the select sound and empties the name filter text.
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
        dataPageAddCharaParam.inputCharaName.value = string.Empty;
    }

	//アルバム解放時にEditableなユニットIconController#ToggleButton が押された場合
    public void OnClickIconPanel()
    {
        //タッチした位置取得( カレントカメラ取れてくんないから、メインカメラを利用する )
		Vector3 mousePos = Input.mousePosition;
        // z of 1 places the point one unit in front of the main camera, and InverseTransformPoint
        // turns it into panel-local coordinates.
        mousePos.z = 1f;
        Vector3 mouseWorldPos = Camera.main.ScreenToWorldPoint(mousePos);
        Vector3 touchPos = dataPageModBookParam.unitIconPanel.transform.InverseTransformPoint(mouseWorldPos);
        
        //アイコンのポジションYに縦の5のどこか
        int xTile;
        // The panel is split into a 5 by 5 grid: x is counted from the left edge, and y from the
        // top edge downward. For example, with a collider 500 wide and 500 high, a touch at (-100,
        // 200) gives xTile (250 - 100) / 100 = 1 and yTile (250 - 200) / 100 = 0.
        xTile = (int)(dataPageModBookParam.unitIconPanelCollider.size.x / 2f + touchPos.x) / (int)(dataPageModBookParam.unitIconPanelCollider.size.x / 5f);
        int yTile;
        yTile = (int)(dataPageModBookParam.unitIconPanelCollider.size.y / 2f - touchPos.y) / (int)(dataPageModBookParam.unitIconPanelCollider.size.y / 5f);

        int iconTile;
        // Row-major index within the page; the example above gives tile 0 * 5 + 1 = 1.
        iconTile = (yTile * 5) + xTile;

        int iconNo;
        // Adding the page start turns the tile into an index into registList and units, and
        // touches past the end of the list are ignored.
        iconNo = (iconTile + dataPageModBookParam.iconNo);

        if (iconNo < dataPageModBookParam.registList.Count)
        {
			//レアガチャユニットなら、登録しないで戻る
			if (!dataPageModBookParam.registList[iconNo][0]){
                bool state;
				// Flag [1] flips between selected and not selected. Selecting queues the id with
				// flag 1, and clearing removes it only if it is queued.
				state = !dataPageModBookParam.registList[iconNo][1];
				dataPageModBookParam.registList[iconNo][1] = state;
                uint id;
                id = dataPageModBookParam.units[iconNo].id;
                string key;
                key = id.ToString();

				if (state){
                    bookList.Add(key, new CharaBookData(id, (byte)(state ? 1 : 0)));
				}else{
                    if (bookList.ContainsKey(key))
                        bookList.Remove(key);
				}
                // The icon array is indexed by tile, not by iconNo, because it holds only the
                // icons of the current page.
                dataPageModBookParam.unitIconBase[iconTile].SetDisableColor(!state);
            }
        }
    }

    /// <summary>
    /// キャラAPIメニューのページクラス
    /// </summary>
    private class CharaAPIPage : PageBase
    {
        /// <summary>
        /// Reads the chara menu data through dapim on every access, like APITopPage.
        /// </summary>
        private DataPageDebugcharaMenu pageUnitMenu { get { return dapim.dataPageDebugCharaMenu; } }
        // コンストラクタ
        public CharaAPIPage(ManagerPageBase mpb, Transform root) : base(mpb, root) { }

        // 初期化・実行処理
        public override void Start() { base.Start(); }
        public override void End()
        {
            base.End();
            pageUnitMenu.list.SetActiveScrollBar(false);
        }
        public override void Update()
        {
            base.Update();

            // ページが変更された場合の処理
            if (isOnChanged && isOn)
            {
                // Same setup as APITopPage but filled from the debug chara data list.
                pageUnitMenu.list.table.SetMoving(!mpb.ed.isTutorialOpen);
                pageUnitMenu.list.Initialize(mpb.ed.playerParamInfo.getdebugCharaDataList);
                pageUnitMenu.list.SetActiveScrollBar(true);
                pageUnitMenu.list.ResetScrollPosition();                    
            }
        }

        // このクラスを使用するとき、表示に使用するページ
        public override bool isOnTransitMode(TransitMode transitMode)
        {
            // Shown only for Debug_CharaAPI.
            return transitMode == TransitMode.Debug_CharaAPI;
        }
    }

    /// <summary>
    /// キャラAPIメニューのページデータ
    /// </summary>
    [System.Serializable]
    public class DataPageDebugcharaMenu
    {
        // スクロールリスト
        public InfiniteScrollDebugCharaList list;
    }

    /// <summary>
    /// フレンドAPIメニューのページクラス
    /// </summary>
    private class FriendAPIPage : PageBase
    {
        // コンストラクタ
        public FriendAPIPage(ManagerPageBase mpb, Transform root) : base(mpb, root) { }

        // 初期化・実行処理
        public override void Start() { base.Start(); }
        /// <summary>
        /// The friend page only passes Start, End and Update to the base class.
        /// </summary>
        public override void End()
        {
            base.End();
        }
        public override void Update()
        {
            base.Update();
        }

        // このクラスを使用するとき、表示に使用するページ
        public override bool isOnTransitMode(TransitMode transitMode)
        {
            // Shown only for Debug_FriendAPI.
            return transitMode == TransitMode.Debug_FriendAPI;
        }
    }

    /// <summary>
    /// ガシャAPIメニューのページクラス
    /// </summary>
    private class GashaAPIPage : PageBase
    {
        /// <summary>
        /// Reads the gasha menu data through dapim on every access.
        /// </summary>
        private DataPageDebugGashaMenu pageUnitMenu { get { return dapim.dataPageDebugGashaMenu; } }
        // コンストラクタ
        public GashaAPIPage(ManagerPageBase mpb, Transform root) : base(mpb, root) { }

        // 初期化・実行処理
        public override void Start() { base.Start(); }
        public override void End()
        {
            // End hides this page's scroll bar.
            pageUnitMenu.list.SetActiveScrollBar(false);
        }
        public override void Update()
        {
            base.Update();

            // ページが変更された場合の処理
            if (isOnChanged && isOn)
            {
                // The list is not re-initialized here; only the scroll bar is shown and the
                // position reset.
                pageUnitMenu.list.SetActiveScrollBar(true);
                pageUnitMenu.list.ResetScrollPosition();
            }
        }

        // このクラスを使用するとき、表示に使用するページ
        public override bool isOnTransitMode(TransitMode transitMode)
        {
            // Shown only for Debug_GashaAPI.
            return transitMode == TransitMode.Debug_GashaAPI;
        }
    }

    /// <summary>
	/// ガシャAPIメニューのページデータ
	/// </summary>
    [System.Serializable]
    public class DataPageDebugGashaMenu
    {
        // スクロールリスト
        public InfiniteScrollDebugCharaList list;
    }

    /// <summary>
    /// ミッションAPIメニューのページクラス
    /// </summary>
    private class MissionAPIPage : PageBase
    {
        // コンストラクタ
        public MissionAPIPage(ManagerPageBase mpb, Transform root) : base(mpb, root) { }

        // 初期化・実行処理
        public override void Start() { base.Start(); }
        /// <summary>
        /// The mission page only passes Start, End and Update to the base class.
        /// </summary>
        public override void End()
        {
            base.End();
        }
        public override void Update()
        {
            base.Update();
        }

        // このクラスを使用するとき、表示に使用するページ
        public override bool isOnTransitMode(TransitMode transitMode)
        {
            // Shown only for Debug_MissionAPI.
            return transitMode == TransitMode.Debug_MissionAPI;
        }
    }

    /// <summary>
    /// 忍界の戦いAPIメニューのページクラス
    /// </summary>
    private class NinkaiAPIPage : PageBase
    {
        // コンストラクタ
        public NinkaiAPIPage(ManagerPageBase mpb, Transform root) : base(mpb, root) { }

        // 初期化・実行処理
        public override void Start() { base.Start(); }
        /// <summary>
        /// End does nothing for this page.
        /// </summary>
        public override void End()
        {
        }
        public override void Update()
        {
            base.Update();
        }

        // このクラスを使用するとき、表示に使用するページ
        public override bool isOnTransitMode(TransitMode transitMode)
        {
            // Shown only for Debug_NinkaiAPI.
            return transitMode == TransitMode.Debug_NinkaiAPI;
        }
    }
}
