/*
 * Holds the GameManager's nested battle helpers. BuddyUnit pairs a front and an optional back
 * CharacterUnit on one gauge frame, and each frame it syncs that plate's effects, HP bars and buff
 * icons to the units. FadeInOut is a task that eases a texture between two alpha values and then
 * hands the texture back. MapLoaderAdaptor passes map-loading queries through to the manager's map
 * manager and container. BattleProcessSupport is an abstract base that holds deck, turn and
 * selection state and the shared turn-start, gimmick and resume steps. BuddyUnit instances share
 * two static timers, which the first created effect seeds and Free clears.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using AssetBundleResource;
using GameBattle;


/// <summary>
/// Game manager.
/// 追加処理は任意のセパレートクラスに移譲していく方針
/// GameManager.cs/bootSetUp.cs/battleProccess.cs/gameBattleReconnect.cs
/// </summary>
public partial class GameManager : MonoBehaviour
{
    #region BuddyUnit Class
    /// <summary>
    /// Front is required by Setup, SetFrontHp, SetSimulateHP and SetNumber, while every use of back
    /// checks it first; isFront and isBack also exclude plate-covered units.
    /// </summary>
    public class BuddyUnit
    {
        /// <summary>
        /// The implicit conversion to CharacterUnit returns this field, so a BuddyUnit passed where
        /// a unit is expected stands for its front.
        /// </summary>
        public CharacterUnit front;
        public CharacterUnit startFront;
        public CharacterUnit back;
        public CharacterUnit startBack;

        /// <summary>
        /// Setup snapshots these from the front and back transforms, so they keep the layout as it
        /// was at Setup time.
        /// </summary>
        public Vector3 frontIconP;
        public Vector3 backIconP;
        public Vector3 frontIconS;
        public Vector3 backIconS;

        public bool frontView;
        public bool change;

        /// <summary>
        /// Its transform anchors every plate effect, and the color setter tints its child widgets.
        /// </summary>
        public UnitBattleGuageFrame frame;

        public SpriteEffectController aheadConnectEffect = null; //先発アンチドート中に再生する連携バフエフェクト

        /// <summary>
        /// Set only in Setup, and every bar, icon or effect creation goes through it, so Setup must
        /// run before ChangeLeagueLayout or Update.
        /// </summary>
        private GameManager gm;
        /// <summary>
        /// Filled on the first color assignment; later tints multiply against these saved
        /// originals, so repeated tints do not compound.
        /// </summary>
        private UIWidget[] _cachedWidgets;
        private Color[] _cachedColors;

        /// <summary>
        /// Last HP values drawn on each bar; UpdateProgressHP skips the redraw while the unit's
        /// values still match them.
        /// </summary>
        private int lastFrontHp;
        private int lastFrontMaxHp;
        private int lastBackHp;
        private int lastBackMaxHp;
        /// <summary>
        /// Each effect is paired with the value that produced it; Update rebuilds an effect only
        /// when that tracked value changes.
        /// </summary>
        private SpriteEffectController chakraEf;
        private CharacterBase.UseAttackType lastAtkType;
        private SpriteEffectController chakraMaxEf;
        private CharacterBase.UseAttackType lastMaxAtkType;
        private SpriteEffectController connectEf;
        private bool lastConnectBuff;

        /// <summary>
        /// Created by ChangeLeagueLayout, with bar 1 for the front and bar 2 for the back; while
        /// they are null, LeagueUpdate's HP step returns at once.
        /// </summary>
        private HpBar hpBar1;
        private HpBar hpBar2;

        public bool isPlayer = true;
        /// <summary>
        /// HP bars are scaled by the inverse of this value, so a plate scale of 2.0 gives bars at
        /// 0.5.
        /// </summary>
        public float plateScale = 1.0f;
        public float turnRate = 1.0f;

        /// <summary>
        /// Applied to both buff icons only when isUpperPlate is set, which raises them by 4 units.
        /// </summary>
        private static readonly Vector3 cItemBuffIconOffset = new Vector3(0f, 4f, 0f);
        public bool isUpperPlate;
        private BattleBuffIcon atkIcon;
        private BattleBuffIcon spdIcon;
        /// <summary>
        /// Stays null unless ChangeLeagueLayout receives a buff; LeagueUpdate then skips icon and
        /// gauge work entirely.
        /// </summary>
        private BattleItemLeagueData.Buff itemBuff;

        //グローバル
        public static GameUtility.CLerp g_MaxEfSyncT = null;
        /// <summary>
        /// Shared by every BuddyUnit: the first max or connect effect created after Free seeds its
        /// timer, and later effects follow it through SetLerpPlayer so all plates animate in phase.
        /// </summary>
        public static GameUtility.CLerp g_ConnectEfSyncT = null;


        public BuddyUnit()
        {}

        /// <summary>
        /// A null buddy converts to null instead of throwing.
        /// </summary>
        public static implicit operator CharacterUnit(BuddyUnit v)
        {
            return v == null ? null : v.front;
        }
        /// <summary>
        /// Uses Unity's bool conversion on the component, so a destroyed front also counts as
        /// absent.
        /// </summary>
        public bool isFront
        {
            get
            {
                return front && !front.IsPlateCover();
            }
        }
        public bool isBack
        {
            get
            {
                return back && !back.IsPlateCover();
            }
        }
        /// <summary>
        /// Multiplies the given color with each widget's original color, channel by channel; for
        /// example, 0.5 gray on an originally white widget gives 0.5 gray, and SetRGB keeps the
        /// widget's current alpha.
        /// </summary>
        public Color color
        {
            set
            {
                // The widgets are gathered, inactive ones included, only on the first assignment,
                // so widgets added to the frame afterwards are never tinted.
                if (_cachedWidgets == null)
                {
                    _cachedWidgets = frame.GetComponentsInChildren<UIWidget>(true);
                    _cachedColors = new Color[_cachedWidgets.Length];
                    for (int i = _cachedWidgets.Length - 1; 0 <= i; --i)
                    {
                        _cachedColors[i] = _cachedWidgets[i].color;
                    }
                }
                for (int i = _cachedWidgets.Length - 1; 0 <= i; --i)
                {
                    SetRGB(_cachedWidgets[i], value * _cachedColors[i]);
                }
            }
        }
        /// <summary>
        /// Replaces the incoming alpha with the widget's own, so tinting never changes
        /// transparency; missing widgets are skipped.
        /// </summary>
        private void SetRGB(UIWidget widget, Color c)
        {
            if (widget == null)
            {
                return;
            }
            c.a = widget.alpha;
            widget.color = c;
        }

        //std
        public void Setup()
        {
            // Front must already be assigned here, while back may be null.
            gm = GameManager._instance;

            frontIconP = front.cacheTrans.localPosition;
            frontIconS = front.cacheTrans.localScale;
            if (back)
            {
                backIconP = back.cacheTrans.localPosition;
                backIconS = back.cacheTrans.localScale;
            }
        }
        /// <summary>
        /// Resetting the flag makes the next Update treat the buff as newly gained if it is still
        /// active.
        /// </summary>
        public void RemoveConnectEffect()
        {
            lastConnectBuff = false;
            if (connectEf)
            {
                Destroy(connectEf.cachedGameObject);
            }
        }
        /// <summary>
        /// Only units that are present and uncovered receive the speed process.
        /// </summary>
        public void SetSpeedProcess(BattleSpeedManager.ProcessModule process)
        {
            if (isFront)
            {
                front.SetSpeedProcess(process);
            }
            if (isBack)
            {
                back.SetSpeedProcess(process);
            }
        }
        /// <summary>
        /// Collects and consumes the pending lineBack of each present, uncovered unit; with front 2
        /// and back 3 it returns 5 and zeroes both, so an immediate second call returns 0.
        /// </summary>
        public int GetLineBack()
        {
            var re = 0;
            if (isFront)
            {
                re += front.lineBack;
                front.lineBack = 0;
            }
            if (isBack)
            {
                re += back.lineBack;
                back.lineBack = 0;
            }
            return re;
        }

        //リーグ用レイアウト
        public void ChangeLeagueLayout(BattleItemLeagueData.Buff itemBuff, int alertLife)
        {
            // The front bar goes on the frame's default HP-bar anchor and the back bar on the
            // anchor chosen by isPlayer; each bar's visibility starts from isFront or isBack.
            hpBar1 = gm.CreateHpBar(gm.container.hpBarPlatePrefab, frame.GetHpBarTransform());
            hpBar1.cachedGameObject.SetActive(true);
            hpBar1.ChangeLayout_League(isPlayer);
            hpBar1.barEnable = isFront;
            hpBar1.SetAlertHP(alertLife);

            hpBar2 = gm.CreateHpBar(gm.container.hpBarPlatePrefab, frame.GetHpBarTransform(isPlayer));
            hpBar2.cachedGameObject.SetActive(true);
            hpBar2.ChangeLayout_League(isPlayer);
            hpBar2.barEnable = isBack;
            hpBar2.SetAlertHP(alertLife);

            // 表示サイズ変更
            hpBar2.cachedTransform.localScale = 
                hpBar1.cachedTransform.localScale = Vector3.one * (1.0f / plateScale);

            // Both icons are activated as objects but start with active false, so nothing shows
            // until LeagueUpdate gives them values.
            atkIcon = gm.CreateBuffIcon(gm.container.leaguePrefabContainer.atkIcon, frame.GetAtkIconTransform(), !isUpperPlate ? Vector3.zero : cItemBuffIconOffset);
            atkIcon.cachedGameObject.SetActive(true);
            atkIcon.active = false;
            spdIcon = gm.CreateBuffIcon(gm.container.leaguePrefabContainer.spdIcon, frame.GetSpdIconTransform(), !isUpperPlate ? Vector3.zero : cItemBuffIconOffset);
            spdIcon.cachedGameObject.SetActive(true);
            spdIcon.active = false;

            // Stored last; a null buff here makes LeagueUpdate return after drawing the HP bars.
            this.itemBuff = itemBuff;
        }
        public void LeagueUpdate()
        {
            // HP bars are refreshed first and regardless of itemBuff, each with its own cached
            // values passed by ref.
            UpdateProgressHP(hpBar1, ref lastFrontHp, ref lastFrontMaxHp, front, isFront);
            UpdateProgressHP(hpBar2, ref lastBackHp, ref lastBackMaxHp, back, isBack);

            if (itemBuff == null)
            {
                return;
            }

            atkIcon.BattleUpdate();
            spdIcon.BattleUpdate();

            // While the front is alive, the icons show the buff's level and remaining turns; once
            // it dies, both counts drop to 0.
            if (isFront)
            {
                bool alive = front.isAlive;
                if (alive)
                {
                    atkIcon.rank = itemBuff.atkRate.getLevel;
                    spdIcon.rank = itemBuff.spdRate.getLevel;
                    atkIcon.count = itemBuff.atkRate.getTurn;
                    spdIcon.count = itemBuff.spdRate.getTurn;
                }
                else
                {
                    atkIcon.count = 0;
                    spdIcon.count = 0;
                }

                // Gauge advances sit after the itemBuff early return, so without an item buff
                // neither gauge is advanced by this method.
                front.LeagueUpdateGauge(turnRate);
            }
            if (isBack)
            {
                back.LeagueUpdateGauge(turnRate);
            }
        }
        /// <summary>
        /// Keeps three plate effects matched to the front unit: one for its attack type, one for
        /// its field-mounted max type, and a looping connect-buff effect. When the front is absent,
        /// covered or dead, all three are destroyed and their trackers reset, so the first Update
        /// after the unit returns rebuilds them.
        /// </summary>
        public void Update()
        {
            // XOR with true flips lastConnectBuff; the flip runs only when the flag differs from
            // the current state, so afterwards it matches that state.
            var b = true;
            if (isFront && front.isAlive)
            {
                var at = front.attackType;
                if (at != lastAtkType)
                {
                    lastAtkType = at;
                    if (chakraEf)
                    {
                        Destroy(chakraEf.cachedGameObject);
                    }
                    // Only Skill and Secret have a plate effect; any other type just removes the
                    // previous one.
                    switch (lastAtkType)
                    {
                        case CharacterBase.UseAttackType.Skill:
                            chakraEf = gm.CreatePlateSkillEffect();
                            break;
                        case CharacterBase.UseAttackType.Secret:
                            chakraEf = gm.CreatePlateSecretEffect();
                            break;
                    }
                    if (chakraEf)
                    {
                        chakraEf.PlayEffect(true);
                        chakraEf.cachedTransform.position = frame.cachedTransform.position;
                    }
                }

                // A front that is not field-mounted counts as Attack, which removes the max
                // effect.
                var atMax = !front.isFieldMount ? 
                    CharacterBase.UseAttackType.Attack : 
                    front.currentMaxType;
                if (atMax != lastMaxAtkType)
                {
                    lastMaxAtkType = atMax;
                    if (chakraMaxEf)
                    {
                        Destroy(chakraMaxEf.cachedGameObject);
                    }
                    switch (lastMaxAtkType)
                    {
                        case CharacterBase.UseAttackType.Skill:
                            chakraMaxEf = gm.CreatePlateSkillMaxEffect();
                            break;
                        case CharacterBase.UseAttackType.Secret:
                            chakraMaxEf = gm.CreatePlateSecretMaxEffect();
                            break;
                    }
                    if (chakraMaxEf != null)
                    {
                        // Only the first max effect since Free seeds the shared timer; later ones
                        // reuse it.
                        if (g_MaxEfSyncT == null)
                        {
                            SetSyncLerpTEffect(ref g_MaxEfSyncT, chakraMaxEf);
                        }
                        GameUtility.SetTransIdentity(chakraMaxEf.cachedTransform, frame.cachedTransform);
                        chakraMaxEf.PlayEffect();
                    }
                }

                // The connect effect is wanted only while the front has the connect buff and is
                // field-mounted; this branch runs on each change of that state.
                if ((front.isConnectBuff && front.isFieldMount) != lastConnectBuff)
                {
                    lastConnectBuff ^= b;
                    if (lastConnectBuff)
                    {
                        if (!connectEf)
                        {
                            connectEf = gm.CreateConnectPlateEffect();
                            if (connectEf)
                            {
                                GameUtility.SetTransIdentity(connectEf.cachedTransform, frame.cachedTransform);
                                // The new effect starts at its start label, and if no shared
                                // connect timer exists yet, one is seeded from this effect's start
                                // label timing.
                                connectEf.PlayEffect(string.Empty, "start");
                                //グローバル更新
                                if (g_ConnectEfSyncT == null)
                                {
                                    SetSyncLerpTEffect(ref g_ConnectEfSyncT, connectEf, "start", string.Empty);
                                }
                            }
                        }
                    }
                    else
                    {
                        // Losing the buff also asks the unit to close its own connect plate effect
                        // before the plate's copy is destroyed.
                        front.CloseConnectEffectPlate();
                        if (connectEf)
                        {
                            Destroy(connectEf.cachedGameObject);
                        }
                        connectEf = null;
                    }
                }

                // When the effect stops playing it is restarted from the start label; while it
                // reports a loop it follows the shared timer, and it is hidden whenever
                // aheadConnectEffect is set.
                if (connectEf != null)
                {
                    //グローバル更新
                    if (!connectEf.isPlay())
                    {
                        connectEf.PlayEffect("start", string.Empty, true);
                    }
                    if (connectEf.isPlayLoop())
                    {
                        connectEf.SetLerpPlayer(g_ConnectEfSyncT);
                    }
                    connectEf.show = (aheadConnectEffect == null); // 先発アンチドート中は非表示
                }

                //グローバル更新
                if (chakraMaxEf != null)
                {
                    // Resyncing every frame keeps max effects created at different times in phase.
                    chakraMaxEf.SetLerpPlayer(g_MaxEfSyncT);
                }
            }
            else
            {
                // Resetting the trackers to Attack and false lets the next live Update recreate
                // each effect whose condition holds.
                if (chakraEf)
                {
                    Destroy(chakraEf.cachedGameObject);
                    lastAtkType = CharacterBase.UseAttackType.Attack;
                    chakraEf = null;
                }
                if (chakraMaxEf)
                {
                    Destroy(chakraMaxEf.cachedGameObject);
                    lastMaxAtkType = CharacterBase.UseAttackType.Attack;
                    chakraMaxEf = null;
                }
                if (connectEf)
                {
                    Destroy(connectEf.cachedGameObject);
                    lastConnectBuff = false;
                    connectEf = null;
                }
            }
        }

        //external
        public void SetHp(Func<int, EntangledInt> setHp, Func<int, EntangledInt> setMaxHp)
        {
            // The same delegates go to both units, and the back part is skipped when there is no
            // back.
            SetFrontHp(setHp, setMaxHp);
            SetBackHP(setHp, setMaxHp);
        }
        /// <summary>
        /// Requires front to be set.
        /// </summary>
        public void SetFrontHp(Func<int, EntangledInt> setHp, Func<int, EntangledInt> setMaxHp)
        {
            front.SetHPInt(setHp);
            front.SetMaxHPInt(setMaxHp);
        }
        public void SetBackHP(Func<int, EntangledInt> setHp, Func<int, EntangledInt> setMaxHp)
        {
            if (!back)
            {
                return;
            }
            back.SetHPInt(setHp);
            back.SetMaxHPInt(setMaxHp);
        }
        /// <summary>
        /// Both units receive the same callback; back only if present.
        /// </summary>
        public void SetSimulateHP(Action<int> simulate)
        {
            front.SetSimulateCall(simulate);
            if (back)
            {
                back.SetSimulateCall(simulate);
            }
        }
        /// <summary>
        /// Both units share the plate's number.
        /// </summary>
        public void SetNumber(int i)
        {
            front.SetNumber(i);
            if (back)
            {
                back.SetNumber(i);
            }
        }

        /// <summary>
        /// Shows or hides the bar on every call, but redraws progress and numbers only when HP or
        /// max HP differ from the cached view values; 30 of 120, for example, sets progress to
        /// 0.25.
        /// </summary>
        private static void UpdateProgressHP(HpBar hpBar, ref int lastHpView, ref int lastMaxHpView, CharacterUnit unit, bool enabled)
        {
            if (!hpBar || !unit)
            {
                return;
            }

            hpBar.barEnable = enabled;
            var hp = unit.hp;
            var maxHp = unit.maxHp;
            if (hp == lastHpView && maxHp == lastMaxHpView)
            {
                return;
            }
            hpBar.SetProgress((float)hp / maxHp);
            hpBar.SetHp(hp);
            hpBar.SetMaxHp(maxHp);
            lastHpView = hp;
            lastMaxHpView = maxHp;
        }

        // グローバル更新
        public static void GlobalUpdate()
        {
            // Sets repeat to 1 on each shared timer that has been seeded and leaves unseeded ones
            // untouched.
            if (g_MaxEfSyncT != null)
            {
                g_MaxEfSyncT.repeat = 1.0f;
            }
            if (g_ConnectEfSyncT != null)
            {
                g_ConnectEfSyncT.repeat = 1.0f;
            }
        }

        // 解放
        public static void Free()
        {
            // Clearing both timers means the next effects created reseed them from their own
            // timing.
            g_MaxEfSyncT = null;
            g_ConnectEfSyncT = null;
        }

        // 同期するTLerpエフェクトを設定
        private static void SetSyncLerpTEffect(ref GameUtility.CLerp lerp, SpriteEffectController ef, string startLabel = null, string endLabel = null)
        {
            // With a start label, the timing comes from GetLabelTime between the two labels;
            // without one, from the current label. Either way it is then set to run from 0 to 1.
            lerp = (startLabel != null) ? (GameUtility.CLerp)ef.GetLabelTime(startLabel, endLabel) : (GameUtility.CLerp)ef.GetCurrentLabelTime();
            lerp.start = 0.0f;
            lerp.next = 1.0f;
        }

        #region BuddyUnit Utility
        /// <summary>
        /// Lazily yields each present, uncovered unit, front before back for every buddy. A null
        /// sequence yields nothing, but its elements must not be null.
        /// </summary>
        public static IEnumerable<CharacterUnit> GetBuddyUnits(
            IEnumerable<BuddyUnit> buddys)
        {
            if (buddys == null) yield break;
            foreach (var buddy in buddys)
            {
                if (buddy.isFront)
                {
                    yield return buddy.front;
                }
                if (buddy.isBack)
                {
                    yield return buddy.back;
                }
            }
        }
        /// <summary>
        /// Null lists are skipped; fronts come out in list order, then in buddy order.
        /// </summary>
        public static IEnumerable<CharacterUnit> GetFrontUnits(
            params IEnumerable<BuddyUnit>[] buddysList)
        {
            foreach (var buddys in buddysList)
            {
                if (buddys == null)
                {
                    continue;
                }
                foreach (var buddy in buddys)
                {
                    if (buddy.isFront)
                    {
                        yield return buddy.front;
                    }
                }
            }
        }
        /// <summary>
        /// Mirrors GetFrontUnits for back units.
        /// </summary>
        public static IEnumerable<CharacterUnit> GetBackUnits(
            params IEnumerable<BuddyUnit>[] buddysList)
        {
            foreach (var buddys in buddysList)
            {
                if (buddys == null)
                {
                    continue;
                }
                foreach (var buddy in buddys)
                {
                    if (buddy.isBack)
                    {
                        yield return buddy.back;
                    }
                }
            }
        }
        /// <summary>
        /// Yields present, uncovered fronts; when checkAlive is set, dead fronts are also left out.
        /// </summary>
        public static IEnumerable<CharacterUnit> GetMountUnits(
            IEnumerable<BuddyUnit> buddys, bool checkAlive)
        {
            if (buddys == null) yield break;
            foreach (var buddy in buddys)
            {
                if (!buddy.isFront)
                {
                    continue;
                }
                if (checkAlive && !buddy.front.isAlive)
                {
                    continue;
                }
                yield return buddy.front;
            }
        }
        /// <summary>
        /// Returns the first buddy, across the lists in order, whose front or back equals the unit;
        /// a null unit or no match returns null.
        /// </summary>
        public static BuddyUnit GetBuddySelectUnit(
            CharacterUnit unit, params IEnumerable<BuddyUnit>[] buddysList)
        {
            if (unit == null)
            {
                return null;
            }
            foreach (var buddys in buddysList)
            {
                if (buddys == null)
                {
                    continue;
                }
                foreach (var buddy in buddys)
                {
                    if (buddy.front == unit)
                    {
                        return buddy;
                    }
                    else if (buddy.back == unit)
                    {
                        return buddy;
                    }
                }
            }
            return null;
        }
        #endregion
    }
    #endregion
    #region FadeInOut Class
    /// <summary>
    /// Eases a texture's color from 1 to 0 or, with In set, from 0 to 1 using EaseOutQuad on a
    /// CLerp built from 0.7f; Final then passes the texture to endCall.
    /// </summary>
    private class FadeInOut : ITask
    {
        private GameUtility.CLerp fadeT = 0.7f;
        private UITexture texture;
        private Action<UITexture> endCall;

        public FadeInOut(UITexture texture, Action<UITexture> endCall, bool In)
        {
            this.texture = texture;
            fadeT.start = (!In) ? 1.0f : 0.0f;
            fadeT.next = (!In) ? 0.0f : 1.0f;
            fadeT.easing = GameUtility.EaseOutQuad;
            this.endCall = endCall;
        }
        public bool isEnd
        {
            get
            {
                return fadeT.isEnd;
            }
        }
        public void Setup()
        { }
        public void UpdateReset()
        { }
        public void Update()
        {
            // Color.white times a scales all four channels, so the texture fades toward black as
            // well as toward transparent.
            fadeT.time = 1.0f;
            float a = fadeT;
            texture.color = Color.white * a;
        }
        /// <summary>
        /// endCall may be null; the texture reference is dropped afterwards either way.
        /// </summary>
        public void Final()
        {
            if (endCall != null)
            {
                endCall(texture);
            }
            texture = null;
        }
    }
    #endregion
    #region MapLoaderAdaptor Class
    /// <summary>
    /// Reports itself to MapLoader as a Battle caller and holds no state of its own: every property
    /// reads or writes through the manager's map manager or container.
    /// </summary>
    public class MapLoaderAdaptor : MapLoader.IDestinationAdaptor
    {
        private GameManager gm;
        internal MapLoaderAdaptor(GameManager gm)
        {
            this.gm = gm;
        }
        public MapLoader.CallerType callerType
        {
            get
            {
                return MapLoader.CallerType.Battle;
            }
        }
        public GameReferenceContainer grc
        {
            get
            {
                return gm.container;
            }
        }
        public ExternalData ed
        {
            get
            {
                return gm.mapManager.ed;
            }
        }
        public ResourceManager rm
        {
            get
            {
                return gm.mapManager.rm;
            }
        }
        public ABRManager abrm
        {
            get
            {
                return gm.mapManager.abrm;
            }
        }
        public MapObjSpriteCreate mosc
        {
            get
            {
                return gm.mapManager.mosc;
            }
        }
        public uint mapId
        {
            get
            {
                // Both lookups index by the current mapIndex, so it must be within the mission's
                // map list and the map info list.
                return gm.mapManager.missionInfo.mapList[gm.mapManager.mapIndex];
            }
        }
        public MapInfo mapInfo
        {
            get
            {
                return gm.mapManager.mapInfos[gm.mapManager.mapIndex];
            }
        }
        public EnemySetData enemySetData
        {
            get
            {
                // When there are no enemy sets, this returns null instead of indexing.
                return (gm.mapManager.enemySets == null) ? null : gm.mapManager.enemySets[gm.mapManager.mapIndex];
            }
        }
        public Map map
        {
            get
            {
                return this.grc.map;
            }
        }
        public uint prevMapBgId
        {
            get
            {
                return gm.mapManager.prevMapBgId;
            }
            set
            {
                gm.mapManager.prevMapBgId = value;
            }
        }
        public Transform mapInCharaRoot
        {
            get
            {
                return gm.container.mapInCharaRoot;
            }
        }
        public GameObject mapObjSortTexturePrefab
        {
            get
            {
                return gm.container.mapObjSortTexturePrefab;
            }
        }
        public GameObject mapObjSortSpriteStudioPrefab
        {
            get
            {
                return gm.container.mapObjSortSpriteStudioPrefab;
            }
        }
        public List<EnvEffect> mapEffects
        {
            get
            {
                return gm.mapManager.mapEffects;
            }
            set
            {
                gm.mapManager.mapEffects = value;
            }
        }
        public List<MapObjSort> mapObjSorts
        {
            get
            {
                return gm.mapManager.mapObjSorts;
            }
            set
            {
                gm.mapManager.mapObjSorts = value;
            }
        }
        public List<MapObjSort> mapObjBacks
        {
            get
            {
                return gm.mapManager.mapObjBacks;
            }
            set
            {
                gm.mapManager.mapObjBacks = value;
            }
        }
        public Transform mapEffectBackRoot
        {
            get
            {
                return gm.container.mapEffectBackRoot;
            }
        }
        public Transform mapEffectFloorRoot
        {
            get
            {
                return gm.container.mapEffectFloorRoot;
            }
        }
        public Transform mapEffectFrontRoot
        {
            get
            {
                return gm.container.mapEffectFrontRoot;
            }
        }
        public GameObject mapEffectPrefab
        {
            get
            {
                return gm.container.mapEffectPrefab;
            }
        }
    }
    #endregion
    #region BattleProcessSupport Class
    /// <summary>
    /// State相当クラス
    /// </summary>
    private abstract partial class BattleProcessSupport
    {
        /// <summary>
        /// Read and written only through the public phase property.
        /// </summary>
        protected Phase _phase;

        protected GameManager gm;
        protected ExternalData ed;
        /// <summary>
        /// This is the buddy chosen for the turn, which selectBuddy exposes and BuddyChangeSetUp
        /// passes to each gimmick; BuddyRefresh requires it to be non-null.
        /// </summary>
        protected GameManager.BuddyUnit currentBuddy;
        protected bool isInterruptedCheck;
        /// <summary>
        /// Starts at 0, and TurnSetUp increments it before the rest of its turn work, so the first
        /// turn reads 1; CheckInterruptedData overwrites it on resume.
        /// </summary>
        protected EntangledInt _turn;
        protected ResultCode _resultCode;
        protected BattleCharaDetail bcDetail;
        protected BattleInfoConnecter.ConnectInfo? receiveInfo;

        protected List<int> thumbnailLoads = new List<int>();
        /// <summary>
        /// Starts as an empty array, so deckList is never null before a subclass fills it.
        /// </summary>
        protected GameManager.BuddyUnit[] _deck = new GameManager.BuddyUnit[0];
        protected List<CharacterUnit> _deck2 = new List<CharacterUnit>();
        /// <summary>
        /// Stays -1 until a selection is made or restored from interrupted data.
        /// </summary>
        protected int index = -1;
        protected bool selectPlayer = true;
        /// <summary>
        /// Passed to gimmicks as true until BuddyChangeSetUp first reaches its end, which sets it
        /// false.
        /// </summary>
        private bool isActiveEnemy = true;
        private Queue<CharacterUnit> cachedBeatOffUnits = new Queue<CharacterUnit>();

        private bool isSyncEvent;

        private UITexture cacheWhiteTexture;

        protected abstract int getCurrentDeckIndex
        {
            get;
        }
        protected abstract IBattleProcessAccessor accessor
        {
            get;
        }

        /// <summary>
        /// Holds the map id restored on resume, which changeMapId exposes.
        /// </summary>
        private EntangledInt cachedChangeMapId;
        private Vector2? cachedChangePoolPosition;
        private Vector2? cachedChangePoolDir;

        /// <summary>
        /// The manager and ExternalData singletons are captured once here, so subclasses must be
        /// created after both exist.
        /// </summary>
        public BattleProcessSupport()
        {
            gm = GameManager.instance;
            ed = SingleObject<ExternalData>.instance;
            _turn = new EntangledInt(0);
            cachedChangeMapId = new EntangledInt(0);
        }
        /// <summary>
        /// Write-only; assigning a value passes that tutorial checkpoint.
        /// </summary>
        protected BattleTutorialManager.CheckPoint checkPoint
        {
            set
            {
                gm.tutorialMng.CheckPointPass(value);
            }
        }
        /// <summary>
        /// Every read calls ActionUpdate and yields true when that call returns false.
        /// </summary>
        protected bool isAction
        {
            get
            {
                return !gm.actionMng.ActionUpdate();
            }
        }
        protected bool isReceiveInfo
        {
            get
            {
                return receiveInfo != null;
            }
        }
        protected bool isCharaDetail
        {
            get
            {
                return ed.isBattleCharaDetail;
            }
        }
        protected bool isInterruptedSetUp
        {
            get
            {
                return gm.waveMng.waveSkip;
            }
        }
        /// <summary>
        /// Touch counts as fixed only while the game is not paused.
        /// </summary>
        protected bool isTouchFix
        {
            get
            {
                return gm.touchMng.isFix() && !gm.updatePause;
            }
        }
        /// <summary>
        /// Lazily yields player plate units first and then enemy units, so each pass reads the
        /// current lists.
        /// </summary>
        protected virtual IEnumerable<CharacterUnit> allUnits
        {
            get
            {
                foreach (var u in gm.GetAllMyUnitPlate())
                {
                    yield return u;
                }
                foreach (var u in gm.GetEmUnits())
                {
                    yield return u;
                }
            }
        }
        protected bool isEvent
        {
            get
            {
                return isSyncEvent || gm.bossBattleManager.IsBossEvent();
            }
        }

        public GameManager.BuddyUnit selectBuddy
        {
            get
            {
                return currentBuddy;
            }
        }
        public Phase phase
        {
            get
            {
                return _phase;
            }
            set
            {
                _phase = value;
            }
        }
        public int selectIndex
        {
            get
            {
                return this.index;
            }
        }
        public int turn
        {
            get
            {
                return _turn.Value;
            }
        }
        public GameManager.BuddyUnit[] deckList
        {
            get
            {
                return this._deck;
            }
        }
        public List<CharacterUnit> enemyList
        {
            get
            {
                return this._deck2;
            }
        }
        public bool selector
        {
            get
            {
                return this.selectPlayer;
            }
        }
        public ResultCode resultCode
        {
            get
            {
                return _resultCode;
            }
        }
        public int changeMapId
        {
            get
            {
                return cachedChangeMapId.Value;
            }
        }

        /// <summary>
        /// Adds each icon id to thumbnailLoads only once; ids already present from earlier calls
        /// are skipped, so the list keeps first-seen order.
        /// </summary>
        protected void PreLoadThumbnailIconTexture(Net.CharaData[] deck)
        {
            foreach (var charaId in ed.GetIconImageIds(deck))
            {
                if (thumbnailLoads.Contains(charaId))
                {
                    continue;
                }
                thumbnailLoads.Add(charaId);
            }
        }

        /// <summary>
        /// Loads saved battle data, and immediateDataCall sees it even when it will not be used.
        /// Only data with useInterruption set is applied, restoring drops, rarities, gimmick state,
        /// random state, records, selection, turn and map, and the method then returns true; in
        /// every other case gm.interruptedData ends up null and it returns false.
        /// </summary>
        protected bool CheckInterruptedData(Action<Net.BattleInterruptedData> immediateDataCall)
        {
            gm.interruptedData = Net.BattleInterruptedData.Load();
            // Marked before the null check, so it records that the check ran even when nothing was
            // saved.
            this.isInterruptedCheck = true;
            if (gm.interruptedData == null)
            {
                return false;
            }
            if (immediateDataCall != null)
            {
                immediateDataCall(gm.interruptedData);
            }
            if (!gm.interruptedData.useInterruption)
            {
                gm.interruptedData = null;
                return false;
            }

            // Clearing first makes the restored drops replace the current ones rather than add to
            // them.
            gm.dropsFloor.Clear();
            gm.drops.Clear();
            gm.dropsFloor.AddRange(gm.interruptedData.dropsFloor);
            gm.drops.AddRange(gm.interruptedData.drops);
            gm.dropCount = gm.drops.Count;
            // Copies exactly 99 rarity slots, so both arrays must hold at least 99 entries.
            for (int j = 0; j < 99; j++)
            {
                gm.dropRares[j] = gm.interruptedData.raritys[j];
            }
            // D2 pads the count to two digits, so 7 shows as 07.
            gm.container.dropLabel.text = gm.dropCount.ToString("D2");

            gm.gimmickDead = gm.interruptedData.gimmickDead;

            gm.turnRand = gm.interruptedData.turnRand;
            gm.maxCombo.Value = gm.interruptedData.maxCombo;
            gm.maxDamage.Value = gm.interruptedData.maxDamage;
            index = gm.interruptedData.selectIndex;
            _turn.Value = gm.interruptedData.currentTurn;

            gm.mapManager.SetMapIndexInterruption(gm.interruptedData.map.mapIndex);
            gm.mapManager.SetBgMapIdInterruption((uint)gm.interruptedData.lastMapId);
            cachedChangeMapId.Value = gm.interruptedData.lastMapId;
            return true;
        }

        /// <summary>
        /// Uses the given component or, when it is null, a new GameObject named unit carrying a
        /// CharacterUnit. It then configures the unit from data and wires its death, field-buff,
        /// deck, target, chakra and combo callbacks to the manager. The ?? operator tests plain C#
        /// null, not Unity's destroyed state.
        /// </summary>
        protected CharacterUnit SetUnitData(CharacterUnit prefab, Net.CharaData data, GameConfig.BattleMode battleMode)
        {
            var unit = prefab ?? (new GameObject("unit", typeof(CharacterUnit)).GetComponent<CharacterUnit>());
            unit.SetBattleMode(battleMode);
            gm.SettingUnit(data, unit);
            unit.StartUpBuff();
            unit.SetDeadReceiveCall(DefeatUnit);
            unit.SetRemoveShadowEfCreateCall(gm.CreateRemoveShadowEffect);
            unit.SetFieldBuff(gm.GetMyField);
            unit.SetFieldBuffEnemy(gm.GetEmField);
            unit.SetCurrentDeck(gm.GetMyUnits());
            unit.SetEnemyDeck(gm.GetEmUnits());
            unit.SetTargetSelectCall(gm.GetMyTargetDeck);
            unit.SetChakraEffect(gm.CreateChakraSignEffect);
            // The lambda defers the read of panelCenter and the render queue until the unit
            // creates a combo sphere.
            unit.SetComboSphere(() => { return gm.CreateComboSphereParticle(gm.container.panelCenter, gm.renderQueue_unitPanel); });
            return unit;
        }

        /// <summary>
        /// Emits each present front to the wave manager and, unless resuming, places it on the
        /// deploy floor for its slot. For fronts at slots 0 and 2 with slot 1 covered, the units
        /// take floors 0 and 2, because i counts every buddy. With no front at all, the wave
        /// counter is incremented instead.
        /// </summary>
        protected void DeployFloorUnits(IEnumerable<GameManager.BuddyUnit> deck)
        {
            // 配置マス設定
            var i = 0;
            var count = 0;
            foreach (var buddy in deck)
            {
                if (buddy.isFront)
                {
                    gm.waveMng.MyDeckEmit(buddy);
                    if (!isInterruptedSetUp)
                    {
                        buddy.front.mapPosition = Map.ToPosition(gm.container.map.deployFloors[i]);
                    }
                    count++;
                }
                i++;
            }
            if (count == 0)
            {
                gm.waveMng.WaveCountIncrement();
            }
        }

        /// <summary>
        /// 列挙リストにユニットのロードを追加する
        /// </summary>
        protected void LoadUnit(CharacterUnit unit)
        {
            // Queues the unit's order value for loading.
            gm.usc.AddLoadList(unit.order);
        }

        /// <summary>
        /// 列挙リストにユニットのロードを追加する
        /// </summary>
        /// <param name="buddy"></param>
        protected void LoadBuddy(GameManager.BuddyUnit buddy)
        {
            // Only present, uncovered units are queued.
            if (buddy.isFront)
            {
                LoadUnit(buddy.front);
            }
            if (buddy.isBack)
            {
                LoadUnit(buddy.back);
            }
        }

        /// <summary>
        /// ターン開始時の更新設定
        /// </summary>
        protected void TurnSetUp()
        {
            // Clears touch and connect state and increments the turn before the per-unit loop.
            // Every unit gets its buffs cleaned up, but only player units continue: field-mounted
            // ones refresh their connect buff and join the connect manager, others reset it, and
            // each then runs PrevTurnUpdate.
            gm.touchMng.Reset();
            gm.touchBuddyUnit = null;
            _turn.Value++;
            gm.itemMng.TurnUpdate();
            gm.connectMng.Reset();
            foreach (var unit in allUnits)
            {
                unit.buff.CleanUp();
                // player連携バフ
                if (unit.isEnemy)
                {
                    continue;
                }
                if (unit.isFieldMount)
                {
                    unit.UpdateConnectBuff();
                    gm.connectMng.Add(unit);
                }
                else
                {
                    unit.ResetConnectBuff();
                }
                unit.PrevTurnUpdate();
            }
        }
        protected void BuddyChangeSetUp()
        {
            // Applies the friend boss boosts in order (full heal, barrier on every plate unit,
            // then full chakra), rechecks boosts and shows the gimmick view. Unless gimmickDead is
            // set, it counts each gimmick down, updates it and resolves the results.
            if (gm.friendBossBoost.IsFullHeal())
            {
                gm.DamageHeal_Full();
            }
            int rate, turn;
            if (gm.friendBossBoost.IsBarrier(out rate, out turn))
            {
                foreach (var unit in gm.GetAllMyUnitPlate())
                {
                    // The status label reports whether the barrier took hold: the barrier label on
                    // success, otherwise the ineffective label.
                    if (unit.buff.AddBoostBarrier(rate, turn))
                    {
                        unit.SetStatusEffect(GameUtility.BarrierLabel);
                    }
                    else
                    {
                        unit.SetStatusEffect(GameUtility.IneffLabel);
                    }
                }
            }
            if (gm.friendBossBoost.IsFullChakra())
            {
                foreach (var unit in gm.GetAllMyUnitPlate())
                {
                    unit.ChakraMax();
                }
            }
            gm.boostMng.BoostCheck(gm.friendBossBoost);

            if (gm._gimmickView)
            {
                gm._gimmickView.SetActive(true);
            }
            if (!gm.gimmickDead)
            {
                // Gimmicks are processed from the last index down to 0.
                for (int i = gm.gimmickCount - 1; 0 <= i; --i)
                {
                    var gimmick = gm.gimmicks[i];
                    gimmick.TurnDecrement();
                    gimmick.TurnUpdate(selectBuddy, isActiveEnemy, true);
                }
                GimmickResult();
                GimmickRefresh();
                GimmickDamageResult();
                //ギミック中に味方部隊が死亡した為のメソッド移行
                if (gm.currentHP.Value <= 0)
                {
                    gm.gimmickDead = true;
                    return;
                }
            }
            // Reached when the party survived or gimmickDead was already set; clearing both flags
            // makes later calls run gimmicks with enemies inactive.
            isActiveEnemy = false;
            gm.gimmickDead = false;
        }
        /// <summary>
        /// Resetting to Attack makes the next BuddyUnit.Update remove any Skill or Secret plate
        /// effect.
        /// </summary>
        protected void BuddyRefresh()
        {
            if (currentBuddy.isFront)
            {
                currentBuddy.front.attackType = CharacterBase.UseAttackType.Attack;
            }
            if (currentBuddy.isBack)
            {
                currentBuddy.back.attackType = CharacterBase.UseAttackType.Attack;
            }
        }
        /// <summary>
        /// Advances each living unit, then applies the friend boost heal, but only when a living
        /// player unit exists and the heal is positive. Both boss boosts then step, boosts are
        /// rechecked and the map view refreshed. Every gimmick then updates with no buddy, followed
        /// by the same result steps as BuddyChangeSetUp.
        /// </summary>
        protected void TurnUpdate()
        {
            var connect = false;
            foreach (var unit in allUnits)
            {
                if (unit.isAlive)
                {
                    unit.TurnUpdate();
                    // Becomes true as soon as any living player unit is seen, which is what
                    // enables the heal below.
                    connect |= unit.isPlayer;
                }
            }
            if (connect)
            {
                var v = gm.friendBossBoost.GetHealHp();
                if (0 < v)
                {
                    gm.DamageHeal(v);
                }
            }
            gm.friendBossBoost.TurnNext();
            gm.enemyBossBoost.TurnNext();
            gm.boostMng.BoostCheck(gm.friendBossBoost);
            gm.ViewMapSetCharacter();

            // ギミック更新
            for (int i = gm.gimmickCount - 1; 0 <= i; --i)
            {
                gm.gimmicks[i].TurnUpdate(null, true, false);
            }
            GimmickResult();
            GimmickRefresh();
            GimmickDamageResult();
        }
    }
    #endregion
}
