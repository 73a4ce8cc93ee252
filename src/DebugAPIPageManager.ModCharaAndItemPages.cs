/*
 * Holds the debug pages of DebugAPIPageManager for browsing album units, editing an owned
 * character's stats, and a set of small input windows for items, logins, PvP values, step gasha
 * counts and the league lock state. Each page is a PageBase subclass whose isOnTransitMode matches
 * a single TransitMode, and most of them reach a serialized widget set (a Data... class) through
 * the manager. The character editor carries most of the logic: PageModChara.Update rebuilds the
 * owned-character lists when the page opens or modeUpdateState is set, passes the selected index
 * to DataPageModCharaParam.setChara to fill labels and limits, and then, on each frame, clamps any
 * edited stat field against per-rarity limits. The input windows expose their fields as label
 * strings and parse them to uint on demand. Their Open methods call TransitPage with their own
 * mode, while the league lock window builds its dialog first and transits through the state
 * machine directly.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using UnityEngine;

using Net;
using Debug = UnityEngine.Debug;
using E_LeagueLockState = ExternalData.LeagueLockState;

/// <summary>
/// デバッグAPI用のページ管理
/// </summary>
public partial class DebugAPIPageManager : ManagerPageBase
{
    #region PageClass
    private partial class PageModBook : PageBase
    {
        /// <summary>
        /// Refills the book lists only on the frame the page becomes active, when isOnChanged and
        /// isOn are both true. On every other frame, and on the frame the page turns off, only the
        /// base update runs.
        /// </summary>
        public override void Update()
        {
            base.Update();

            if (isOnChanged && isOn)
            {
                // ページ変更時の処理
                pageModBookParam.units.Clear();
                // units and registList are cleared and refilled together, so index i in one list
                // always belongs to index i in the other.
                pageModBookParam.registList.Clear();

                foreach (Unit unit in mpb.ed.albumUnits.Values)
                {
                    // Disabled album units are skipped, so neither list has an entry for them and
                    // indices count enabled units only.
                    if (unit.enabled)
                    {
                        pageModBookParam.units.Add(unit);
                        bool registed = mpb.ed.IsAlbumChara(unit.id);
                        // Each entry starts as a two-element array with both elements set to the
                        // unit's current album registration flag from IsAlbumChara.
                        pageModBookParam.registList.Add(new bool[] {registed, registed});
                    }
                }

                // setPage runs only after both lists are complete, and it is given the page's
                // current iconNo, so the view is redrawn from the fresh data at the same position.
                pageModBookParam.setPage(pageModBookParam.iconNo);
            }
        }

        /// <summary>
        /// Ties this page to Debug_ModBook and to no other mode.
        /// </summary>
        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return transitMode == TransitMode.Debug_ModBook;
        }
    }

    /// <summary>
    /// キャラ情報編集画面データ
    /// </summary>
    [Serializable]
    public class DataPageModCharaParam
    {
        /// <summary>
        /// The two prefabs and the parent are used once by the PageModChara constructor to build
        /// the unit icon and the texture under it.
        /// </summary>
        public GameObject unitIconBasePrefab = null;
        public GameObject unitIconTextruePrefab = null;
        public Transform  unitIconParent = null;

        /// <summary>
        /// Built from those prefabs. setChara passes it charaMaxValue, so it shows the selected
        /// character with its stats at their limits.
        /// </summary>
        public UnitIconBase unitIconBase = null;

        /// <summary>
        /// Zero-based index into units and userUnitList of the character on screen. inputNo shows
        /// this index plus one.
        /// </summary>
        public int nowNo;

        public UILabel name;
        public UILabel charaId;
        public UILabel FieldSkill_String;
        public UILabel BuddySkill_String;
        public UILabel NinjaArt_String;
        public UILabel HiddenSkill_String;
        public UILabel NinjaArtCost_String;
        public UILabel HiddenSkillCost_String;
        /// <summary>
        /// There are three chakra link labels. setChara and PageModChara.Update fill one label per
        /// slot by reading unit.connectSkills at the same index, so connectSkills needs at least
        /// this many entries.
        /// </summary>
        public UILabel[] connectskillLabel = new UILabel[3];

        /// <summary>
        /// Last text applied for each stat field. setChara loads these from the selected CharaData,
        /// and PageModChara.Update compares each one against its UIInput on every frame to detect
        /// an edit.
        /// </summary>
        public string level;
        public string ability;
        public string luck;
        public string plus_s;
        public string plus_a;
        public string plus_d;
        public string plus_sp;

        /// <summary>
        /// Editable fields. The matching ...Max labels show the upper limit that setChara works out
        /// for the selected character.
        /// </summary>
        public UIInput inputNo;
        public UIInput inputLevel;
        public UIInput inputAbility;
        public UIInput inputLuck;
        public UIInput inputPlus_s;
        public UIInput inputPlus_a;
        public UIInput inputPlus_d;
        public UIInput inputPlus_sp;
        public UILabel inputNoMax;
        public UILabel inputLevelMax;
        public UILabel inputAbilityMax;
        public UILabel inputLuckMax;
        public UILabel inputPlus_sMax;
        public UILabel inputPlus_aMax;
        public UILabel inputPlus_dMax;
        public UILabel inputPlus_spMax;
        /// <summary>
        /// Set by setChara to one of two fixed captions, depending on modeStatusMode.
        /// </summary>
        public UILabel modeStatusTypeLabel;

        public GameObject SkillWindow;
        public UILabel CharaAttack_String;
        public UILabel CharaHp_String;
        public UILabel CharaSp_String;
        public UILabel Range_String;

        /// <summary>
        /// Master data for the selected character: the Normal-mode unit, or the League-mode unit
        /// when modeStatusMode is set. The limits, skills and stat texts are all read from it.
        /// </summary>
        public Unit unit;
        /// <summary>
        /// The owned character entry that setChara picks from userUnitList.
        /// </summary>
        public CharaData userUnit;
        /// <summary>
        /// Copy of userUnit with its level, ability count, luck and four plus values raised to
        /// their limits. It feeds the Max labels and the icon.
        /// </summary>
        public CharaData charaMaxValue = new CharaData();
        /// <summary>
        /// Parallel lists built by PageModChara.Update, where units[i] is the Normal-mode master
        /// data looked up for userUnitList[i].
        /// </summary>
        public List<Unit> units = new List<Unit>();
        public List<CharaData> userUnitList = new List<CharaData>();
        /// <summary>
        /// When true, setChara shows League-mode master data and switches both window backgrounds
        /// to the second colour set.
        /// </summary>
        public bool modeStatusMode = false;
        /// <summary>
        /// One-shot request for PageModChara.Update to rebuild the lists and re-run the number
        /// check without a page change. Update clears it at the end of the same call.
        /// </summary>
        public bool modeUpdateState = false;

        public UISprite windowBg;
        public UISprite skillWindowBg;

        #region public function
        /// <summary>
        /// Fetches the ExternalData singleton on every access instead of keeping a reference.
        /// </summary>
        public ExternalData ed
        {
            get { return SingleObject<ExternalData>.instance; }
        }

        /// <summary>
        /// Loads the character at zero-based charaNo into every label and field. It does nothing
        /// when either list is empty or charaNo is outside units. Only units bounds the index, so
        /// both lists are expected to have the same length, as PageModChara.Update builds them.
        /// </summary>
        public void setChara(int charaNo)
        {
            if (units.Count == 0 ||
                userUnitList.Count == 0)
            {
                return;
            }

            if (charaNo < 0 ||
                charaNo >= units.Count)
            {
                return;
            }

            // userUnit is taken before the mode branch because the League path needs its chara_id.
            userUnit = userUnitList[charaNo];
            
            // Colour channels are written as 0-255 bytes and divided by 255 to get Unity's 0-1
            // range. For example, 0xF6 is 246, which gives about 0.965.
            Color nmColor = new Color(0xF6 / 255.0f, 0xE5 / 255.0f, 0xBA / 255.0f);
            Color nkColor = new Color(0xFF / 255.0f, 0xA2 / 255.0f, 0x3E / 255.0f);
            
            // Normal mode reuses the unit cached in units. League mode builds a CharaData from the
            // Normal unit only to read its chara_id, then looks up that id again with
            // BattleMode.League.
            if (!modeStatusMode) {
                unit = units[charaNo];
                windowBg.color = nmColor;
                skillWindowBg.color = Color.white;
                modeStatusTypeLabel.text = "通常任務ステータス";
            } else {
                GameConfig.BattleMode bm = GameConfig.BattleMode.League;
                CharaData cd = new CharaData(ed.GetUnit(userUnit.chara_id, GameConfig.BattleMode.Normal));
                Unit unit_ = ed.GetUnit(cd.chara_id, bm);
                unit = unit_;
                windowBg.color = nkColor;
                skillWindowBg.color = new Color(0xFF / 255.0f, 0xB4 / 255.0f, 0x54 / 255.0f);
                modeStatusTypeLabel.text = "忍界武闘場ステータス";
            }

            // These cached strings are set before the inputs are written. As a result, the change
            // checks in PageModChara.Update find equal text and do not treat the freshly loaded
            // values as user edits.
            level = userUnit.chara_level.ToString();
            ability = userUnit.ability_count.ToString();
            luck = userUnit.luck.ToString();
            plus_s = userUnit.plus_s.ToString();
            plus_a = userUnit.plus_a.ToString();
            plus_d = userUnit.plus_d.ToString();
            plus_sp = userUnit.plus_sp.ToString();

            // The field is one-based and inputNoMax shows the total. For example, charaNo 2 out of
            // 5 characters shows '3' with a max of '5'.
            inputNo.value = (charaNo + 1).ToString();
            inputLevel.value = level;
            inputAbility.value = ability;
            inputLuck.value = luck;
            inputPlus_s.value = plus_s;
            inputPlus_a.value = plus_a;
            inputPlus_d.value = plus_d;
            inputPlus_sp.value = plus_sp;
            inputNoMax.text = userUnitList.Count.ToString();

            // The level limit comes from unit.GetMaxLevel for this user unit and the ability limit
            // from unit.abilityCount. Luck and the four plus limits come from GameConfig tables
            // indexed by unit.rare, so rare must be a valid index into each of those tables.
            charaMaxValue = new CharaData(userUnit);
            charaMaxValue.chara_level = unit.GetMaxLevel(userUnit);
            inputLevelMax.text = charaMaxValue.chara_level.ToString();
            charaMaxValue.ability_count = unit.abilityCount;
            inputAbilityMax.text = charaMaxValue.ability_count.ToString();
            charaMaxValue.luck = GameConfig.rareLuckValues[unit.rare];
            inputLuckMax.text = charaMaxValue.luck.ToString();
            charaMaxValue.plus_s = GameConfig.rarePlusSValues[unit.rare];
            inputPlus_sMax.text = charaMaxValue.plus_s.ToString();
            charaMaxValue.plus_a = GameConfig.rarePlusAValues[unit.rare];
            inputPlus_aMax.text = charaMaxValue.plus_a.ToString();
            charaMaxValue.plus_d = GameConfig.rarePlusDValues[unit.rare];
            inputPlus_dMax.text = charaMaxValue.plus_d.ToString();
            charaMaxValue.plus_sp = GameConfig.rarePlusSPValues[unit.rare];
            inputPlus_spMax.text = charaMaxValue.plus_sp.ToString();

            //チャクラ連携
            for (int cnt = 0; cnt < connectskillLabel.Length; cnt++)
            {
                // Each slot reads unit.connectSkills[cnt]. When the skill lookup returns null the
                // label is emptied. Otherwise the effect language text is used as a format string
                // and filled with the parameters of the second script.
                ConnectSkill connectSkill = ed.GetConnectSkillData(unit.connectSkills[cnt]);
                if (connectSkill != null)
                {
                    String connectSkillText = ed.GetLanguageData(connectSkill.effectLangId);
                    string[] data = ed.GetScriptParams(connectSkill.secondScript);
                    connectskillLabel[cnt].text = String.Format(connectSkillText, data);
                }
                else
                {
                    connectskillLabel[cnt].text = String.Empty;
                }
            }

            // The icon is edited with the maxed copy rather than userUnit, so it shows the limits,
            // not the stored values.
            unitIconBase.EditUnitData(charaMaxValue);

            // The ID and name come from whichever unit the mode chose. PageModChara.Update later
            // replaces the name with language-data names.
            charaId.text = "ID:" + unit.id;
            name.text = unit.nameJP + "/" + unit.name2;
        }
        #endregion
    }

    /// <summary>
    /// キャラ情報編集
    /// </summary>
    private class PageModChara : PageBase
    {
        /// <summary>
        /// Shortcut to the manager's shared character-edit data; all state for this page is kept
        /// there, not in the page object.
        /// </summary>
        private DataPageModCharaParam pageModCharaParam { get { return dapm.dataPageModCharaParam; } }

        /// <summary>
        /// Runs once when the page object is built. It instantiates the unit icon under
        /// unitIconParent, then its texture under the icon, and starts the selection at index 0 so
        /// the first activation shows the first character.
        /// </summary>
        public PageModChara(ManagerPageBase mpb, Transform root)
            : base(mpb, root)
        {
            // 初期化時のみ呼ばれる
            pageModCharaParam.unitIconBase = ResourceManager.CreateObject<UnitIconBase>(pageModCharaParam.unitIconBasePrefab, pageModCharaParam.unitIconParent);
            pageModCharaParam.unitIconBase.iconTexture = ResourceManager.CreateObject<UITexture>(pageModCharaParam.unitIconTextruePrefab, pageModCharaParam.unitIconBase.transform);
            pageModCharaParam.nowNo = 0;

            // 未選択状態
            pageModCharaParam.inputLevel.value = "";
            // Every change check in Update skips a blank field, so nothing is parsed or clamped
            // until setChara fills these. inputNo is not cleared here.
            pageModCharaParam.inputAbility.value = "";
            pageModCharaParam.inputLuck.value = "";
            pageModCharaParam.inputPlus_s.value = "";
            pageModCharaParam.inputPlus_a.value = "";
            pageModCharaParam.inputPlus_d.value = "";
            pageModCharaParam.inputPlus_sp.value = "";
        }

        /// <summary>
        /// Writes attack, HP and speed as the value at the entered level over the value at max
        /// level, and writes the normal range name. For example, a level field of '50' with a max
        /// of 80 gives GetAtk(50)/GetAtk(80), while '120' is first lowered to 80 so both sides
        /// match.
        /// </summary>
        public void CharaAttackHp_Display(){

            // When inputLevel is empty or not a number, the texts are left as they were.
            uint level;
            if (!uint.TryParse(pageModCharaParam.inputLevel.value, out level)) {
                return;
            }
            if (level >= pageModCharaParam.unit.GetMaxLevel()) {
                level = pageModCharaParam.unit.GetMaxLevel();
            }
            //パラメータ文字表現
            pageModCharaParam.CharaAttack_String.text = String.Format("{0}/{1}", pageModCharaParam.unit.GetAtk(level), pageModCharaParam.unit.GetAtk(pageModCharaParam.unit.GetMaxLevel()));
            pageModCharaParam.CharaHp_String.text = String.Format("{0}/{1}", pageModCharaParam.unit.GetHp(level), pageModCharaParam.unit.GetHp(pageModCharaParam.unit.GetMaxLevel()));
            pageModCharaParam.CharaSp_String.text = String.Format("{0}/{1}", pageModCharaParam.unit.GetSpeed(level), pageModCharaParam.unit.GetSpeed(pageModCharaParam.unit.GetMaxLevel()));
            //範囲系表現
            CircleData circledata = mpb.ed.GetCircleData(pageModCharaParam.unit.circleNormalId);
            // The range text is empty when there is no circle data for circleNormalId or when the
            // unit cannot battle. Otherwise it is the circle's language text.
            pageModCharaParam.Range_String.text = string.Format("{0}", (circledata == null || !pageModCharaParam.unit.CanBattle) ? string.Empty : mpb.ed.GetLanguageData(circledata.langId));
        }
        
        /// <summary>
        /// 初期化
        /// </summary>
        public override void Start()
        {
            base.Start();
        }

        /// <summary>
        /// 解体
        /// </summary>
        public override void End()
        {
        }

        /// <summary>
        /// 更新
        /// </summary>
        public override void Update()
        {
            base.Update();

            // Default values for the parsed fields. Each one is overwritten by its TryParse only
            // when its field changed, and it is used only to clamp and write back inside that
            // branch.
            uint charaNo = 1;
            uint userLevel = 1;
            uint userAbilityCount = 0;
            uint userLuck = 0;
            uint userPlusS = 0;
            uint userPlusA = 0;
            uint userPlusD = 0;
            uint userPlusSP = 0;

            // The lists are rebuilt when modeUpdateState asks for it or when the page has just
            // been switched on. A switch off, where isOnChanged is set without isOn, skips the
            // rebuild.
            if (pageModCharaParam.modeUpdateState || isOnChanged)
            {
                if (pageModCharaParam.modeUpdateState || isOn)
                {
                    // ページ変更時の処理
                    pageModCharaParam.units.Clear();
                    pageModCharaParam.userUnitList.Clear();

                    // userUnitList follows the enumeration order of the userCharas values, so the
                    // character numbers shown in the field follow that order rather than the
                    // dictionary keys.
                    Dictionary<string, CharaData> charas = mpb.ed.userCharas;

                    foreach (CharaData charaData in charas.Values)
                    {
                        pageModCharaParam.userUnitList.Add(charaData);
                    }

                    // units gets one Normal-mode entry per user character at the same index, which
                    // keeps the two lists the same length.
                    for (int i = 0; i < pageModCharaParam.userUnitList.Count; ++i)
                    {
                        CharaData userUnit = pageModCharaParam.userUnitList[i];
                        Unit unit = mpb.ed.GetUnit(userUnit.chara_id, GameConfig.BattleMode.Normal);
                        pageModCharaParam.units.Add(unit);
                    }

                    // Reloads the previously selected index. If the list has shrunk below it,
                    // setChara returns early and the old display remains.
                    pageModCharaParam.setChara(pageModCharaParam.nowNo);
                }
            }

            // Reacts when the number field holds text other than the current one-based selection.
            // For example, with 5 characters and nowNo 0, typing '3' selects index 2 and setChara
            // rewrites the field to '3'. '0', non-numeric text and numbers above the count are
            // ignored and left in the field. When units is empty any positive number is accepted,
            // but setChara returns early, so only nowNo changes.
            if (pageModCharaParam.modeUpdateState || (pageModCharaParam.inputNo.value != string.Empty && (pageModCharaParam.nowNo + 1).ToString() != pageModCharaParam.inputNo.value))
            {
                if (!uint.TryParse(pageModCharaParam.inputNo.value, out charaNo))
                {
                }
                else
                {
                    if (charaNo > 0 &&
                       (charaNo <= pageModCharaParam.units.Count || pageModCharaParam.units.Count == 0))
                    {
                        pageModCharaParam.nowNo = (int)charaNo - 1;
                        pageModCharaParam.setChara(pageModCharaParam.nowNo);
                    }
                }
            }

            // Refreshes the stats, names and skill texts whenever the number field is not blank
            // and its text differs from charaMaxValue's chara_id as a string. This condition can
            // hold on many frames in a row, so the block may run on every frame.
            if (pageModCharaParam.inputNo.value != string.Empty && pageModCharaParam.charaMaxValue.chara_id.ToString() != pageModCharaParam.inputNo.value)
            {
                CharaAttackHp_Display();
                // Replaces the name written by setChara with the two language-data names, joined
                // by '/'.
                pageModCharaParam.name.text = mpb.ed.GetLanguageData(pageModCharaParam.unit.langId) + "/" + mpb.ed.GetLanguageData(pageModCharaParam.unit.langId2);

                //フィールドスキル
                var fieldSkillData = mpb.ed.GetFieldSkills(pageModCharaParam.unit.fieldSkillId);
                string fieldSkillInfoBase = mpb.ed.GetLanguageData(fieldSkillData.explanationLangId);
                string[] fieldSkillInfoDatas = mpb.ed.GetScriptParams(fieldSkillData.secondScript);
                // The text and parameters are fetched before this check. An empty
                // explanationLangId empties the label instead of formatting the text.
                if (fieldSkillData.explanationLangId == string.Empty)
                {
                    pageModCharaParam.FieldSkill_String.text = string.Empty;
                }
                else
                {
                    pageModCharaParam.FieldSkill_String.text = string.Format(fieldSkillInfoBase, fieldSkillInfoDatas);
                }

                //バディスキル
                var buddySkillData = mpb.ed.GetBuddySkill(pageModCharaParam.unit.buddySkillId);
                // fieldSkillInfoBase and fieldSkillInfoDatas are reused for the buddy skill, which
                // follows the same empty-id rule.
                fieldSkillInfoBase = mpb.ed.GetLanguageData(buddySkillData.explanationLangId);
                fieldSkillInfoDatas = mpb.ed.GetScriptParams(buddySkillData.secondScript);
                if (buddySkillData.explanationLangId == string.Empty)
                {
                    pageModCharaParam.BuddySkill_String.text = string.Empty;
                }
                else
                {
                    pageModCharaParam.BuddySkill_String.text = string.Format(fieldSkillInfoBase, fieldSkillInfoDatas);
                }

                //忍術

                if (pageModCharaParam.unit.skillId < 1)
                {
                    // A skillId below 1 is treated as no ninja art: the text is cleared and the
                    // cost label shows empty brackets.
                    pageModCharaParam.NinjaArt_String.text = string.Empty;
                    pageModCharaParam.NinjaArtCost_String.text = "忍術( )：";
                }
                else
                {
                    pageModCharaParam.NinjaArt_String.text = mpb.ed.GetSkillInfoText(pageModCharaParam.unit.skillId);
                    // The ninja art cost shown is chakuraMax as is.
                    pageModCharaParam.NinjaArtCost_String.text = string.Format("忍術({0})：", pageModCharaParam.unit.chakuraMax);
                }

                // sSkillId below 1 is handled the same way as skillId above.
                if (pageModCharaParam.unit.sSkillId < 1)
                {
                    pageModCharaParam.HiddenSkill_String.text = string.Empty;
                    pageModCharaParam.HiddenSkillCost_String.text = "奥義( )：";
                }
                else
                {
                    pageModCharaParam.HiddenSkill_String.text = mpb.ed.GetSkillInfoText(pageModCharaParam.unit.sSkillId);
                    // The secret art cost shown is twice chakuraMax; for example, chakuraMax 4
                    // shows 8.
                    pageModCharaParam.HiddenSkillCost_String.text = string.Format("奥義({0})：", (pageModCharaParam.unit.chakuraMax * 2));
                }

                //チャクラ連携
                for (int cnt = 0; cnt < pageModCharaParam.connectskillLabel.Length; cnt++)
                {
                    // The same chakra link fill as in setChara, repeated here for the unit that is
                    // currently selected.
                    ConnectSkill connectSkill = mpb.ed.GetConnectSkillData(pageModCharaParam.unit.connectSkills[cnt]);
                    if (connectSkill != null)
                    {
                        String connectSkillText = mpb.ed.GetLanguageData(connectSkill.effectLangId);
                        string[] data = mpb.ed.GetScriptParams(connectSkill.secondScript);
                        pageModCharaParam.connectskillLabel[cnt].text = String.Format(connectSkillText, data);
                    }
                    else
                    {
                        pageModCharaParam.connectskillLabel[cnt].text = String.Empty;
                    }
                }
            }

            // Runs when the level field is not blank and differs from the last applied text. The
            // raw text is stored first, then the parsed value is clamped to the range 1 to
            // GetMaxLevel(0) and written back. With a limit of 80, typing '999' stores '999' and
            // sets the field to '80'. On the next frame '80' differs from '999', so it is stored,
            // parses within range, and the field settles.
            if (pageModCharaParam.inputLevel.value != string.Empty && pageModCharaParam.level != pageModCharaParam.inputLevel.value)
            {
                // レベル変更時の処理
                pageModCharaParam.level = pageModCharaParam.inputLevel.value;

                // Negative or non-numeric text fails uint.TryParse and stays in the field
                // unchanged. It is still stored as level, so it is not checked again until the
                // text changes.
                if (!uint.TryParse(pageModCharaParam.level, out userLevel))
                {
                }
                else
                {
                    // Only '0' can reach this branch, because uint parsing rejects negative text.
                    if (userLevel < 1)
                    {
                        userLevel = 1;
                    }

                    if (userLevel > pageModCharaParam.unit.GetMaxLevel(0))
                    {
                        userLevel = pageModCharaParam.unit.GetMaxLevel(0);
                    }

                    pageModCharaParam.inputLevel.value = userLevel.ToString();                
                
                }
            }

            // The ability count has no lower bound above zero and is capped at unit.abilityCount.
            // It uses the same store-then-write-back pattern, which takes two frames to settle
            // after a clamp.
            if (pageModCharaParam.inputAbility.value != string.Empty && pageModCharaParam.ability != pageModCharaParam.inputAbility.value)
            {
                // 特性使用数変更時の処理
                pageModCharaParam.ability = pageModCharaParam.inputAbility.value;

                if (!uint.TryParse(pageModCharaParam.ability, out userAbilityCount))
                {
                }
                else
                {
                    if (userAbilityCount > pageModCharaParam.unit.abilityCount)
                    {
                        userAbilityCount = pageModCharaParam.unit.abilityCount;
                    }

                    pageModCharaParam.inputAbility.value = userAbilityCount.ToString();
                }
            }

            // Luck and the four plus values below follow the same pattern. Each is capped by its
            // GameConfig table entry for unit.rare, which matches the limit that setChara shows in
            // the Max label.
            if (pageModCharaParam.inputLuck.value != string.Empty && pageModCharaParam.luck != pageModCharaParam.inputLuck.value)
            {
                // 開花値
                pageModCharaParam.luck = pageModCharaParam.inputLuck.value;

                if (!uint.TryParse(pageModCharaParam.luck, out userLuck))
                {
                }
                else
                {
                    if (userLuck > GameConfig.rareLuckValues[pageModCharaParam.unit.rare])
                    {
                        userLuck = GameConfig.rareLuckValues[pageModCharaParam.unit.rare];
                    }

                    pageModCharaParam.inputLuck.value = userLuck.ToString();
                }
            }

            // Plus S is capped by rarePlusSValues[unit.rare].
            if (pageModCharaParam.inputPlus_s.value != string.Empty && pageModCharaParam.plus_s != pageModCharaParam.inputPlus_s.value)
            {
                // プラスS
                pageModCharaParam.plus_s = pageModCharaParam.inputPlus_s.value;

                if (!uint.TryParse(pageModCharaParam.plus_s, out userPlusS))
                {
                }
                else
                {
                    if (userPlusS > GameConfig.rarePlusSValues[pageModCharaParam.unit.rare])
                    {
                        userPlusS = GameConfig.rarePlusSValues[pageModCharaParam.unit.rare];
                    }

                    pageModCharaParam.inputPlus_s.value = userPlusS.ToString();
                }
            }

            // Plus A is capped by rarePlusAValues[unit.rare].
            if (pageModCharaParam.inputPlus_a.value != string.Empty && pageModCharaParam.plus_a != pageModCharaParam.inputPlus_a.value)
            {
                // プラスA
                pageModCharaParam.plus_a = pageModCharaParam.inputPlus_a.value;

                if (!uint.TryParse(pageModCharaParam.plus_a, out userPlusA))
                {
                }
                else
                {
                    if (userPlusA > GameConfig.rarePlusAValues[pageModCharaParam.unit.rare])
                    {
                        userPlusA = GameConfig.rarePlusAValues[pageModCharaParam.unit.rare];
                    }

                    pageModCharaParam.inputPlus_a.value = userPlusA.ToString();
                }
            }

            // Plus D is capped by rarePlusDValues[unit.rare].
            if (pageModCharaParam.inputPlus_d.value != string.Empty && pageModCharaParam.plus_d != pageModCharaParam.inputPlus_d.value)
            {
                // プラスD
                pageModCharaParam.plus_d = pageModCharaParam.inputPlus_d.value;

                if (!uint.TryParse(pageModCharaParam.plus_d, out userPlusD))
                {
                }
                else
                {
                    if (userPlusD > GameConfig.rarePlusDValues[pageModCharaParam.unit.rare])
                    {
                        userPlusD = GameConfig.rarePlusDValues[pageModCharaParam.unit.rare];
                    }

                    pageModCharaParam.inputPlus_d.value = userPlusD.ToString();
                }
            }

            // Plus SP is capped by rarePlusSPValues[unit.rare].
            if (pageModCharaParam.inputPlus_sp.value != string.Empty && pageModCharaParam.plus_sp != pageModCharaParam.inputPlus_sp.value)
            {
                // プラスSP
                pageModCharaParam.plus_sp = pageModCharaParam.inputPlus_sp.value;

                if (!uint.TryParse(pageModCharaParam.plus_sp, out userPlusSP))
                {
                }
                else
                {
                    if (userPlusSP > GameConfig.rarePlusSPValues[pageModCharaParam.unit.rare])
                    {
                        userPlusSP = GameConfig.rarePlusSPValues[pageModCharaParam.unit.rare];
                    }

                    pageModCharaParam.inputPlus_sp.value = userPlusSP.ToString();
                }
            }

            // Cleared only after every check has run, so a single modeUpdateState request forces
            // both the rebuild and the number check in the same frame.
            pageModCharaParam.modeUpdateState = false;
        }

        /// <summary>
        /// Ties this page to Debug_ModChara and to no other mode.
        /// </summary>
        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return transitMode == TransitMode.Debug_ModChara;
        }
    }

    #endregion

    #region PageClass
    /// <summary>
    /// アイテム入力画面設定
    /// </summary>
    [Serializable]
    public class DataPageModItemInputWindow
    {
        // アイテム系
        public UIInput itemTypeInput;
        public UIInput itemNumInput;

        // 入力された値
        public string getInputType
        {
            // Reads the text shown on the input's label rather than UIInput.value, and returns
            // null when the input is not assigned.
            get { if (itemTypeInput != null) { return this.itemTypeInput.label.text; } return null; }
        }

        public string getInputNumber
        {
            get { if (itemNumInput != null) { return this.itemNumInput.label.text; } return null; }
        }
    }
    /// <summary>
    /// アイテム入力画面
    /// </summary>
    [Serializable]
    public class PageModItemInputWindow : PageBase
    {
        // 入力された値
        public uint InputedType
        {
            // uint.Parse throws for null, empty, non-numeric or out-of-range text, so the field
            // must hold a whole number before this property is read.
            get { return uint.Parse(pageModItemInputWindow.getInputType); }
        }

        public uint InputedNumber
        {
            get { return uint.Parse(pageModItemInputWindow.getInputNumber); }
        }

        // ページ設定
        public DataPageModItemInputWindow pageModItemInputWindow
        {
            // Casts the base manager to DebugAPIPageManager to reach its serialized window data.
            get { return ((DebugAPIPageManager)mpb).dataPageModItemInputWindow; }
        }
        
        public PageModItemInputWindow(ManagerPageBase mpb, Transform root)
            : base(mpb, root)
        {
        }

        /// <summary>
        /// 初期化
        /// </summary>
        public override void Start()
        {
            base.Start();
        }

        /// <summary>
        /// 解体
        /// </summary>
        public override void End()
        {
        }

        /// <summary>
        /// 更新
        /// </summary>
        public override void Update()
        {
            base.Update();
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return transitMode == TransitMode.Debug_ModItemInput;
        }

        /// <summary>
        /// Switches the manager to this window's mode. The field contents are then available
        /// through InputedType and InputedNumber.
        /// </summary>
        public void Open()
        {
            mpb.TransitPage(TransitMode.Debug_ModItemInput);
        }
    }

    /// <summary>
    /// アイテム選択画面
    /// </summary>
    [Serializable]
    public class DataPageModItemSelect
    {
        // アイテム系
        public GameObject jewel;                    // 石
        public GameObject gem;                      // 宝石
        public GameObject rareGem;                  // 珍しい宝石
        public GameObject specialGem;               // 特別な宝石
        public GameObject coin;                     // 骨董品
        public GameObject friendPoint;              // ごえんぴつ
        public GameObject character;                // キャラクター
        public GameObject gashaTicket;              // ガシャ券

        public GameObject max;
    }
    /// <summary>
    /// アイテム選択画面
    /// </summary>
    private class PageModItemSelect : PageBase
    {
        /// <summary>
        /// This page only exposes its widget set and matches Debug_ModItemSelect. Its Start and
        /// Update add nothing to the base behaviour, and its End is empty without calling base.End.
        /// </summary>
        public DataPageModItemSelect pageModItemSelect { get { return dapm.dataPageModItemSelect; } }

        public PageModItemSelect(ManagerPageBase mpb, Transform root)
            : base(mpb, root)
        {
        }

        /// <summary>
        /// 初期化
        /// </summary>
        public override void Start()
        {
            base.Start();
        }

        /// <summary>
        /// 解体
        /// </summary>
        public override void End()
        {
        }

        /// <summary>
        /// 更新
        /// </summary>
        public override void Update()
        {
            base.Update();
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return transitMode == TransitMode.Debug_ModItemSelect;
        }
    }

    /// <summary>
    /// ログイン入力画面設定
    /// </summary>
    [Serializable]
    public class DataPageModLoginInputWindow
    {
        public UIInput totalInput;
        public UIInput continuityInput;

        // 入力された値
        public string getInputTotal
        {
            // As in the item window, these getters return the label text, or null when the input
            // is missing.
            get { if (totalInput != null) { return this.totalInput.label.text; } return null; }
        }

        public string getInputContinuity
        {
            get { if (continuityInput != null) { return this.continuityInput.label.text; } return null; }
        }
    }
    /// <summary>
    /// ログイン入力画面
    /// </summary>
    [Serializable]
    public class PageModLoginInputWindow : PageBase
    {
        // 入力された値
        public uint InputedTotal
        {
            // Parses the total field; it throws for the same kinds of text as the item window's
            // parsers.
            get { return uint.Parse(pageModLoginInputWindow.getInputTotal); }
        }

        public uint InputedContinuity
        {
            // Parses the continuity field in the same way.
            get { return uint.Parse(pageModLoginInputWindow.getInputContinuity); }
        }

        // ページ設定
        public DataPageModLoginInputWindow pageModLoginInputWindow
        {
            // Reaches the login widget set through the cast manager.
            get { return ((DebugAPIPageManager)mpb).dataPageModLoginInputWindow; }
        }

        public PageModLoginInputWindow(ManagerPageBase mpb, Transform root)
            : base(mpb, root)
        {
        }

        /// <summary>
        /// 初期化
        /// </summary>
        public override void Start()
        {
            base.Start();
        }

        /// <summary>
        /// 解体
        /// </summary>
        public override void End()
        {
        }

        /// <summary>
        /// 更新
        /// </summary>
        public override void Update()
        {
            base.Update();
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return transitMode == TransitMode.Debug_ModLoginInput;
        }

        public void Open()
        {
            // Switches the manager to Debug_ModLoginInput.
            mpb.TransitPage(TransitMode.Debug_ModLoginInput);
        }
    }

    /// <summary>
    /// Has no data of its own. Unlike most pages in this file, its End forwards to base.End.
    /// </summary>
    private class PageModMissionSelect : PageBase
    {
        public PageModMissionSelect(ManagerPageBase mpb, Transform root)
            : base(mpb, root)
        {
        }

        public override void Start()
        {
            base.Start();
        }

        public override void End()
        {
            base.End();
        }

        public override void Update()
        {
            base.Update();
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return transitMode == TransitMode.Debug_ModMissionSelect;
        }
    }

    /// <summary>
    /// プレイヤー値入力画面設定
    /// </summary>
    [Serializable]
    public class DataPagePvPEnergyInputWindow
    {
        public UIInput pvpEnergyInput;

        // 入力された値
        public string getInputPvPEnergy
        {
            // Returns the PvP energy label text, or null when the input is missing.
            get { if (pvpEnergyInput != null) { return this.pvpEnergyInput.label.text; } return null; }
        }
    }
    /// <summary>
    /// プレイヤー値入力画面
    /// </summary>
    [Serializable]
    public class PagePvPEnergyInputWindow : PageBase
    {
        // 入力された値
        public uint InputedPvPEnergy
        {
            // Throws unless the energy label holds a whole number in uint range.
            get { return uint.Parse(pagePvPEnergyInputWindow.getInputPvPEnergy); }
        }

        // ページ設定
        public DataPagePvPEnergyInputWindow pagePvPEnergyInputWindow
        {
            // Reaches the energy widget set through the cast manager.
            get { return ((DebugAPIPageManager)mpb).dataPagePvPEnergyInputWindow; }
        }

        public PagePvPEnergyInputWindow(ManagerPageBase mpb, Transform root)
            : base(mpb, root)
        {
        }

        /// <summary>
        /// 初期化
        /// </summary>
        public override void Start()
        {
            base.Start();
        }

        /// <summary>
        /// 解体
        /// </summary>
        public override void End()
        {
        }

        /// <summary>
        /// 更新
        /// </summary>
        public override void Update()
        {
            base.Update();
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return transitMode == TransitMode.Debug_PvPEnergyInput;
        }

        public void Open()
        {
            // Switches the manager to Debug_PvPEnergyInput.
            mpb.TransitPage(TransitMode.Debug_PvPEnergyInput);
        }
    }
    /// <summary>
    /// プレイヤー値入力画面設定
    /// </summary>
    [Serializable]
    public class DataPageModPvPPointInputWindow
    {
        public UIInput IdInput;
        public UIInput pointInput;

        // 入力された値
        public string getInputId
        {
            // Id and point getters return the label text, or null when their input is missing.
            get { if (IdInput != null) { return this.IdInput.label.text; } return null; }
        }
        public string getInputPoint
        {
            get { if (pointInput != null) { return this.pointInput.label.text; } return null; }
        }
    }
    /// <summary>
    /// プレイヤー値入力画面
    /// </summary>
    [Serializable]
    public class PageModPvPPointInputWindow : PageBase
    {
        // 入力された値
        public uint InputedId
        {
            // Both the id and point parsers throw unless their label holds a whole number in uint
            // range.
            get { return uint.Parse(pageModPvPPointInputWindow.getInputId); }
        }
        public uint InputedPoint
        {
            get { return uint.Parse(pageModPvPPointInputWindow.getInputPoint); }
        }

        // ページ設定
        public DataPageModPvPPointInputWindow pageModPvPPointInputWindow
        {
            // Reaches the PvP point widget set through the cast manager.
            get { return ((DebugAPIPageManager)mpb).dataPageModPvPPointInputWindow; }
        }

        public PageModPvPPointInputWindow(ManagerPageBase mpb, Transform root)
            : base(mpb, root)
        {
        }

        /// <summary>
        /// 初期化
        /// </summary>
        public override void Start()
        {
            base.Start();
        }

        /// <summary>
        /// 解体
        /// </summary>
        public override void End()
        {
        }

        /// <summary>
        /// 更新
        /// </summary>
        public override void Update()
        {
            base.Update();
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return transitMode == TransitMode.Debug_ModPvPPointInput;
        }

        public void Open()
        {
            // Switches the manager to Debug_ModPvPPointInput.
            mpb.TransitPage(TransitMode.Debug_ModPvPPointInput);
        }
    }

    /// <summary>
    /// プレイヤー値入力画面設定
    /// </summary>
    [Serializable]
    public class DataPageModPvPWinLoseInputWindow
    {
        public UIInput IdInput;
        public UIInput winInput;
        public UIInput loseInput;

        // 入力された値
        public string getInputId
        {
            // The id, win and lose getters return the label text, or null when their input is
            // missing.
            get { if (IdInput != null) { return this.IdInput.label.text; } return null; }
        }
        public string getInputWin
        {
            get { if (winInput != null) { return this.winInput.label.text; } return null; }
        }
        public string getInputLose
        {
            get { if (loseInput != null) { return this.loseInput.label.text; } return null; }
        }
    }
    /// <summary>
    /// プレイヤー値入力画面
    /// </summary>
    [Serializable]
    public class PageModPvPWinLoseInputWindow : PageBase
    {
        // 入力された値
        public uint InputedId
        {
            // The three parsers each read one label and throw unless it holds a whole number in
            // uint range.
            get { return uint.Parse(pageModPvPWinLoseInputWindow.getInputId); }
        }
        public uint InputedWin
        {
            get { return uint.Parse(pageModPvPWinLoseInputWindow.getInputWin); }
        }
        public uint InputedLose
        {
            get { return uint.Parse(pageModPvPWinLoseInputWindow.getInputLose); }
        }

        // ページ設定
        public DataPageModPvPWinLoseInputWindow pageModPvPWinLoseInputWindow
        {
            // Reaches the win/lose widget set through the cast manager.
            get { return ((DebugAPIPageManager)mpb).dataPageModPvPWinLoseInputWindow; }
        }

        public PageModPvPWinLoseInputWindow(ManagerPageBase mpb, Transform root)
            : base(mpb, root)
        {
        }

        /// <summary>
        /// 初期化
        /// </summary>
        public override void Start()
        {
            base.Start();
        }

        /// <summary>
        /// 解体
        /// </summary>
        public override void End()
        {
        }

        /// <summary>
        /// 更新
        /// </summary>
        public override void Update()
        {
            base.Update();
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return transitMode == TransitMode.Debug_ModPvPWinLoseInput;
        }

        public void Open()
        {
            // Switches the manager to Debug_ModPvPWinLoseInput.
            mpb.TransitPage(TransitMode.Debug_ModPvPWinLoseInput);
        }
    }

    /// <summary>
    /// プレイヤー値入力画面設定
    /// </summary>
    [Serializable]
    public class DataPageModStepGashaWindow
    {
        public UIInput gashaCountInput;

        // 入力された値
        public string getInputGashaCount
        {
            // Returns the count label text, or null when the input is missing.
            get { if (gashaCountInput != null) { return this.gashaCountInput.label.text; } return null; }
        }

        /// <summary>
        /// Sets the input's value to '0'. Unlike the getters, this has no null check, so
        /// gashaCountInput must be assigned.
        /// </summary>
        public void resetCount()
        {
            this.gashaCountInput.value = "0";
        }
    }
    /// <summary>
    /// プレイヤー値入力画面
    /// </summary>
    [Serializable]
    public class PageModStepGashaWindow : PageBase
    {
        // 入力された値
        public uint InputedGashaCount
        {
            // Throws unless the count label holds a whole number in uint range.
            get { return uint.Parse(pageModStepGashaWindow.getInputGashaCount); }
        }

        // ページ設定
        public DataPageModStepGashaWindow pageModStepGashaWindow
        {
            get { return ((DebugAPIPageManager)mpb).dataPageModStepGashaWindow; }
        }

        public PageModStepGashaWindow(ManagerPageBase mpb, Transform root)
            : base(mpb, root)
        {
        }

        /// <summary>
        /// 初期化
        /// </summary>
        public override void Start()
        {
            base.Start();
            // The reset runs after base.Start, so the count field shows 0 every time the page
            // starts.
            this.pageModStepGashaWindow.resetCount();
        }

        /// <summary>
        /// 解体
        /// </summary>
        public override void End()
        {
        }

        /// <summary>
        /// 更新
        /// </summary>
        public override void Update()
        {
            base.Update();
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return transitMode == TransitMode.Debug_ModStepGashaWindow;
        }

        public void Open()
        {
            // Switches the manager to Debug_ModStepGashaWindow, which triggers the reset above
            // when the page starts.
            mpb.TransitPage(TransitMode.Debug_ModStepGashaWindow);
        }
    }

    /// <summary>
    /// コイン入力画面
    /// </summary>
    private class PageNekoBaaCoinInputWindow : PageBase
    {
        /// <summary>
        /// Has no widget set of its own and only matches Debug_NekoBaaCoinInputWindow. Its End is
        /// empty.
        /// </summary>
        public PageNekoBaaCoinInputWindow(ManagerPageBase mpb, Transform root)
            : base(mpb, root)
        {
        }

        /// <summary>
        /// 初期化
        /// </summary>
        public override void Start()
        {
            base.Start();
        }

        /// <summary>
        /// 解体
        /// </summary>
        public override void End()
        {
        }

        /// <summary>
        /// 更新
        /// </summary>
        public override void Update()
        {
            base.Update();
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return transitMode == TransitMode.Debug_NekoBaaCoinInputWindow;
        }
    }

    /// <summary>
    /// Dialog settings for the league lock state window. It extends CommonDialogSetting with
    /// buttons for lock, achievement, tutorial battle, tutorial win and reset, plus one button per
    /// LeagueLockState.
    /// </summary>
    [Serializable]
    public class DataPageNinkaiLockStateWindow : CommonDialogSetting
    {
        public CommonButtonSetting lockButton;
        public CommonButtonSetting achivementButton;

        public CommonButtonSetting tutorialBatteleButton;
        public CommonButtonSetting tutorialBatteleWinButton;

        /// <summary>
        /// The field has no initializer and the constructor is empty, so this dictionary is null
        /// after construction until something assigns it.
        /// </summary>
        public Dictionary<E_LeagueLockState, CommonButtonSetting> StateChangeButtons;
        public CommonButtonSetting resetButton;

        public DataPageNinkaiLockStateWindow()
        {
        }
    }

    public partial class PageNinkaiLockStateWindow : PageBase
    {
        public DataPageNinkaiLockStateWindow dataNinkaiLockStateWindow
        {
            get
            {
                // Reads the dialog settings from the manager's shared data.
                return dapm.dataPageNinkaiLockStateWindow;
            }
        }

        public PageNinkaiLockStateWindow(ManagerPageBase mpb, Transform root)
            : base(mpb, root)
        {
        }

        public override void Start()
        {
            base.Start();
            // SetButtons runs after base.Start, on every start of the page.
            SetButtons();
        }

        public override void End()
        {
            // Unlike most input windows in this file, End forwards to base.End.
            base.End();
        }

        public override void Update()
        {
            base.Update();
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return transitMode == TransitMode.Debug_NinkaiLockStateWindow;
        }

        /// <summary>
        /// Prepares the dialog and then switches to the lock state mode.
        /// </summary>
        public void Open()
        {
            // The dialog is created only on the first Open, while window is still null. It uses
            // the manager's root for this window and the manager's OnClickBack as its back
            // handler.
            if (dataNinkaiLockStateWindow.window == null)
                dataNinkaiLockStateWindow.CreateWindow(
                    dapm.rootPageNinkaiLockStateWindow,
                    dapm.OnClickBack);
            // Each Open resets the dialog to an empty title and message with a single back button
            // caption, then refreshes the UI before the transit.
            dataNinkaiLockStateWindow.SetState("", "", "戻る", null, false);
            dataNinkaiLockStateWindow.UpdateUI();
            // ステート遷移では、OnDisableが走る可能性があるので
            // 情報追加の為の遷移は個別同期処理で実行します。
            mpb.sm.TransitTo(TransitMode.Debug_NinkaiLockStateWindow, false, false);
        }
    }
    #endregion
}
