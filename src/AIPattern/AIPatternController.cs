/*
 * Drives an enemy's action choice as a two-level state machine. Main states, looked up by sequence
 * id, each hold a list of sub-states, and the current sub-state supplies the action, targeting
 * mode, turn count and skill parameters that the public getters return. Initialize enters the
 * Init-type main state and rolls a weighted random sub-state. After each action, OnFinishAction
 * only queues a sub-state or main-state change, and UpdateState applies it later; UpdateSubState
 * checks event-trigger sub-states and applies any resulting main-state change at once. Skill use
 * counts persist across state changes, and MileStone snapshots and restores this mutable state.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

namespace AIPattern
{
	/// <summary>
	/// Keeps one current main state and one current sub-state; the normal transitions go through
	/// SetState and SetSubState, so the repeat counter, pending ids, skip marker and AI type are
	/// reset together.
	/// </summary>
	public class AIPatternController
	{
        /// <summary>
        /// The character this pattern runs for; its HP ratio, turn, deck, reactive flags, skill
        /// seal and default AI feed the transition checks and the targeting mode.
        /// </summary>
        private IAIPatternChara             m_Chara = null;

		// 敵がもつ情報List
        private readonly AIPatternList      m_AIPattern;

		// MainStateIDをキーにしたStateListのディクショナリ
		//  select用
		private Dictionary<int, AIPatternDataList>	m_AIStateList = new Dictionary<int, AIPatternDataList>();

		// 現在のMainState
		private AIPatternDataList			m_CurrentState = null;
		// 現在のSubState
		private AIPatternData 				m_CurrentSubState = null;

		// 次StateID 初期状態は-1
		private int 						m_ChangeState = -1;
        /// <summary>
        /// Reserved main-state id: when set, ChangeState() applies it ahead of m_ChangeState, and
        /// SetState clears both back to -1.
        /// </summary>
        private int                         m_ReserveState = -1;
		// 次SubStateID 初期状態は-1
		private int 						m_ChangeSubState = -1;

		// 行動スキップ
        private int                         m_AISkip = -1;

        // 現在のAI情報
        private AIType.Type                 m_CurrentAIType = default(AIType.Type);

        // 現在の指定攻撃位置
        private IVector2                    m_CurrentAttackPoint = default(IVector2);

        // 現在の繰り返し回数
        private int                         m_CurrentRepeatCount = 0;
        // 繰り返し回数
        private int                         m_RepeatCount = 0;

        // スキル利用回数
        private Dictionary<int, int>        m_UseSkillList = new Dictionary<int, int>();

        // ===============================================================================
        // 制御を行うためのインターフェイス

        private AIPatternController()
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="chara"></param>
        /// <param name="pattern"></param>
        public AIPatternController(IAIPatternChara chara, AIPatternList pattern)
        {
            m_Chara = chara;
            m_AIPattern = pattern;

            // Initialize needs both fields, since it indexes the pattern list and may read the
            // character's skill seal, HP, turn or deck while it picks the first sub-state.
            Initialize();
        }

        /// <summary>
        /// ステートを変えているかどうか
        /// </summary>
        private bool IsChangeState
        {
            // True while a request queued by ChangeState(int) or ChangeSubState waits to be
            // applied; during that time both ignore new requests, so the first request wins.
            get;
            set;
        }

        /// <summary>
        /// 現在のステートを持っているかどうか
        /// </summary>
        public bool IsCurrentState()
        {
            // Becomes false when SetState got an id or type with no matching entry, because
            // SetState stores the null lookup result.
            return m_CurrentState != null;
        }

        /// <summary>
        /// 初期化
        /// </summary>
        public void Initialize()
        {
            // StateListを作成
            CreateStateList();

            // 最初のステートをセットする
            SetState(GetState(StateType.Type.Init));
        }

        /// <summary>
        /// 行動終了後のサブステート更新
        /// </summary>
        public bool UpdateSubState()
        {
            // No event-trigger sub-states are checked while no sub-state is current.
            if (m_CurrentSubState == null) { return false; }
            // True only when an event-trigger sub-state produced a target; by then the pending
            // main-state change has already been applied.
            return NextStateInSubState();
        }


        /// <summary>
        /// 行動終了後のステートの更新
        /// </summary>
        public void UpdateState()
        {
            // Applies whatever OnFinishAction queued, so it belongs after OnFinishAction in each
            // action cycle.
            ChangeState();
        }

        /// <summary>
        /// ステートの変化
        /// </summary>
        private void ChangeState()
        {
            // The flag is cleared first; a reserved id outranks a queued main-state id, which
            // outranks a queued sub-state index.
            if (IsChangeState)
            {
                IsChangeState = false;
                if (m_ReserveState != -1)
                {
                    SetState(m_ReserveState);
                }
                else if (m_ChangeState != -1)
                {
                    SetState(m_ChangeState);
                }
                else if (m_ChangeSubState != -1)
                {
                    // m_ChangeSubState is an index into the current main state's sub-state list,
                    // not a sequence id.
                    SetSubState(m_ChangeSubState);
                }
            }
        }


        /// <summary>
        /// 行動の終了時
        /// </summary>
        public void OnFinishAction()
        {
            // SetState resets the counter to 0. With a repeat count of 3, the first and second
            // actions re-roll the sub-state and the third moves on to the next main state; a
            // repeat count of 0 or 1 moves on after the first action.
            ++m_CurrentRepeatCount;

            // 繰り返し回数以内ならSubStateを変える
            if (m_RepeatCount > m_CurrentRepeatCount)
            {
                // Queues a re-rolled sub-state within the same main state; when none is
                // selectable, the skip logic may switch the main state directly instead.
                NextSubState();
            }
            // 繰り返し回数を超えたらMainStateを変える
            else
            {
                // Queues the main-state transition; it takes effect at the next UpdateState.
                NextState();
            }
        }

        /// <summary>
        /// Next行動をとるか
        /// </summary>
        private void AISkip()
        {
            // Reached from GetNextSubState when the current main state has no selectable
            // sub-state; it switches at once through SetState rather than queuing, and it falls
            // back to the Init-type state when no transition target is found.
            int state = GetNextState(m_CurrentState);
            if (state == -1) {
                SetState(GetState(StateType.Type.Init).GetSeqId());
            }
            else
            {
                SetState(state);
            }
        }

        /// <summary>
        /// 次ステートの選択
        /// </summary>
        private void NextState()
        {
            int state = GetNextState(m_CurrentState);
            // -1 means no transition applies, either because the transit is disabled or because no
            // rule matched, so the pattern restarts from the Init-type state.
            if (state == -1)
            {
                ChangeState(GetState(StateType.Type.Init).GetSeqId());
                return ;
            }

            ChangeState(state);
        }

        /// <summary>
        /// ステートを取得
        /// </summary>
        private int GetNextState(AIPatternDataList state)
        {
            // A transit that reports no next step yields -1, which NextState and AISkip turn into
            // a return to the Init-type state.
            if (state.m_Transit.IsNext() == false)
            {
                return -1;
            }

            AIPatternTransit transit = state.GetTransit();
            List<AIPatternTransit.Transit> transitList = transit.GetList();

            // isMain true makes Percent transits use the weighted ratio roll rather than the 1 to
            // 100 threshold roll used for sub-state triggers.
            int nextId = GetNextStateId(true, transit.GetTransitType(), transitList);

            // SwitchStateは再度判別を行う
            if (nextId != -1)
            {
                AIPatternDataList nextState = GetState(nextId);
                // Switch states are never entered: their own transit is evaluated at once and its
                // result returned, so a chain of switch states resolves in one call.
                if (nextState.GetStateType() == StateType.Type.Switch)
                {
                    return GetNextState(nextState);
                }
            }

            return nextId;
        }

        /// <summary>
        /// TransitIDを取得
        /// </summary>
        private int GetNextStateId(bool isMain, TransitType.Type type, List<AIPatternTransit.Transit> transitList)
        {
            // Stays -1 for any transit type not handled below.
            int nextId = -1;

            switch (type)
            {
                case TransitType.Type.Percent:
                    if (isMain)
                    {
                        nextId = OnChangeNextStateRatio(transitList);
                    }
                    else
                    {
                        nextId = OnChangeNextStatePercent(transitList);
                    }
                    break;
                case TransitType.Type.Hp:
                    nextId = OnChangeNextStateHP(transitList);
                    break;
                case TransitType.Type.Turn:
                    nextId = OnChangeNextStateTurn(transitList);
                    break;
                case TransitType.Type.ALive:
                    nextId = OnChangeNextStateAlive(transitList);
                    break;
                case TransitType.Type.Dead:
                    nextId = OnChangeNextStateDead(transitList);
                    break;
                case TransitType.Type.Reactive:
                    nextId = OnChangeNextStateReactive(transitList);
                    break;
            }

            return nextId;
        }


        /// <summary>
        /// 次サブステートの選択
        /// </summary>
        private void NextSubState()
        {
            // A -1 result leaves the current sub-state unchanged and queues nothing.
            int next = GetNextSubState();
                
            // サブステートの変更
            if (next != -1)
            {
                ChangeSubState(next);
            }
        }

        /// <summary>
        /// サブステートを取得
        /// </summary>
        private int GetNextSubState()
        {
            // -1 when no main state is current, for example after SetState received an unknown id.
            if (m_CurrentState == null)
            {
                return -1;
            }

            int val = 0;
            // Maps each sub-state index to the running total of selection weights, giving
            // cumulative ranges for the roll below.
            Dictionary<int, int> dictionary = new Dictionary<int, int>();

            // サブステートが選択できない
            int i;
            AIPatternData subState;
            AIAction.Type currentActionType;
            for (i = 0; i < m_CurrentState.m_AIPattenData.Count; i++)
            {
                subState = m_CurrentState.m_AIPattenData[i];
                // Disabled entries and type-1 entries are excluded; type-1 entries are the event
                // triggers that GetNextStateInSubState evaluates, not actions to perform.
                if (subState.m_IsEnable == false)
                {
                    continue;
                }

                if (subState.m_SubStateType.m_AISubStateType == 1)
                {
                    continue;
                }

                currentActionType = subState.m_Data.GetAction();
                
                // 行動がスキル
                if (currentActionType == AIAction.Type.Skill)
                {
                    // Skill entries drop out while the character is skill-sealed or the entry's
                    // use limit is spent, so their weight goes to the remaining entries.
                    if (CheckUseSkill(m_CurrentState, subState) == false)
                    {
                        continue ;
                    }
                }
                
                // Example: weights 30, 50 and 20 give totals 30, 80 and 100, so a roll of 1-30
                // picks the first, 31-80 the second and 81-100 the third. A zero weight repeats
                // the previous total and is never picked.
                val += subState.m_SelectType.m_Select;
                dictionary.Add(i, val);
            }

            // With no selectable weight, the skip logic moves to the next main state, but only
            // until the chain comes back to the state where skipping began.
            if (val == 0)
            {
                if (UpdateAISkip() == false)
                {
                    return -1;
                }

                AISkip();

                return -1;
            }

            // サブステートを取得
            int rnd = ((GameManager.instance) ? GameManager.instance.RandomRange(1, val + 1) : UnityEngine.Random.Range(1, val + 1));
            // Uses the GameManager's random source when an instance exists; otherwise Unity's
            // integer Random.Range, whose upper bound is exclusive, rolls 1..val.
            using (Dictionary<int, int>.Enumerator enumerator = dictionary.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    KeyValuePair<int, int> current = enumerator.Current;
                    // The first running total at or above the roll wins.
                    if (rnd <= current.Value)
                    {
                        return current.Key;
                    }
                }
            }

            return -1;
        }

        /// <summary>
        /// 次の状態へ遷移
        /// サブステートの先を読む
        /// </summary>
        private bool NextStateInSubState()
        {
            // Only the current main state's type-1 sub-states are consulted.
            int nextStateID = GetNextStateInSubState(m_CurrentState);
            if (nextStateID == -1)
            {
                return false;
            }

            // ステートを変える
            ChangeState(nextStateID);

            // ここでチェック 同じターンで行動する 2回
            ChangeState();

            // Reports true even when an earlier pending request was applied instead of
            // nextStateID, because ChangeState(int) ignores new ids while one is queued.
            return true;
        }

        /// <summary>
        /// サブステートを優先度順に並べる
        /// </summary>
        private static List<KeyValuePair<int,AIPatternData>> sortByValue(Dictionary<int,AIPatternData> dict)
        {
            List<KeyValuePair<int,AIPatternData>> ret = new List<KeyValuePair<int, AIPatternData>>(dict);

            // 優先度調整
            ret.Sort(delegate(KeyValuePair<int, AIPatternData> kvp1, KeyValuePair<int, AIPatternData> kvp2) {
                return kvp1.Value.m_SubStateType.m_Priority - kvp2.Value.m_SubStateType.m_Priority;
            });

            return ret;
        }

        /// <summary>
        /// 次の状態へ遷移
        /// サブステートの先を読む
        /// </summary>
        private int GetNextStateInSubState(AIPatternDataList state)
        {
            if (state == null)
            {
                return -1;
            }

            Dictionary<int, AIPatternData> stateSubTurnType = new Dictionary<int, AIPatternData>();
            int i;
            AIPatternData subState;
            for (i = 0; i < state.m_AIPattenData.Count; i++)
            {
                subState = state.m_AIPattenData[i];
                stateSubTurnType.Add(i, subState);
            }

            // Lower m_Priority values are tried first; OrderBy is stable, so equal priorities keep
            // list order.
            var stateSubTurnTypeOrderd = stateSubTurnType.OrderBy(x => x.Value.m_SubStateType.m_Priority);

            int nextId = -1;
            foreach (KeyValuePair<int, AIPatternData> pair in stateSubTurnTypeOrderd)
            {
                // 次状態登録イベントタイプが設定されているか
                AIPatternData subStateData = pair.Value;
                if (subStateData.m_IsEnable == false)
                {
                    continue;
                }

                // Only type-1 trigger entries have their transits checked here; action entries are
                // handled by GetNextSubState.
                if (subStateData.m_SubStateType.m_AISubStateType != 1)
                {
                    continue;
                }

                AIPatternTransit transit = subStateData.m_Transit;
                List<AIPatternTransit.Transit> transitList = transit.GetList();
                // isMain false makes Percent transits roll 1 to 100 against each threshold instead
                // of using the weighted ratio.
                nextId = GetNextStateId(false, transit.GetTransitType(), transitList);

                if (nextId != -1)
                {
                    AIPatternDataList nextState = GetState(nextId);
                    if (nextState.GetStateType() == StateType.Type.Switch)
                    {
                        nextId = GetNextState(nextState);
                    }
                    // The first trigger that yields a target stops the scan, even when resolving a
                    // Switch target then gives -1.
                    break;
                }
            }

            return nextId;
        }

        private bool IsAISkip()
        {
            return m_AISkip != -1;
        }

        private bool UpdateAISkip()
        {
            // m_AISkip holds the sequence id of the state where a skip chain started, or -1 when
            // there is none; InitSubState clears it whenever a sub-state is actually set.
            if(m_AISkip == -1)
            {
                m_AISkip = m_CurrentState.GetSeqId();
                return true;
            }
            // False once the chain is back at its start. Example with empty states A and B, where
            // A leads to B and B leads to A: entering A records A and skips to B; B differs, so it
            // skips on to A; A matches, so the chain stops with A current and no new sub-state
            // set.
            return m_AISkip != m_CurrentState.GetSeqId();
        }

        /// <summary>
        /// 遷移先ランダム
        /// </summary>
        private int OnChangeNextStateRatio(IList<AIPatternTransit.Transit> transitList)
        {
            // ランダムAIパターン
            int val = 0;
            // Weighted roll over the m_Num weights, keyed by target id. Weights 1 and 3 for ids 10
            // and 20 give totals 1 and 4, so a roll of 1 picks 10 and 2-4 pick 20. Two transits to
            // the same target id make Add throw.
            Dictionary<int, int> dictionary = new Dictionary<int, int>();
            foreach (AIPatternTransit.Transit transit in transitList)
            {
                val += transit.m_Num;
                dictionary.Add(transit.m_Id, val);
            }
            int rnd = ((GameManager.instance) ? GameManager.instance.RandomRange(1, val + 1) : UnityEngine.Random.Range(1, val + 1));
            using (Dictionary<int, int>.Enumerator enumerator = dictionary.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    KeyValuePair<int, int> current = enumerator.Current;
                    if (rnd <= current.Value)
                    {
                        return current.Key;
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// 遷移先パーセント
        /// </summary>
        private int OnChangeNextStatePercent(IList<AIPatternTransit.Transit> transitList)
        {
            //１～１００ ランダムの値
            int rnd = ((GameManager.instance) ? GameManager.instance.RandomRange(1, 101) : UnityEngine.Random.Range(1, 101));
            // Thresholds are checked in list order against one roll and are not summed: with 30
            // then 60, rolls 1-30 pick the first, 31-60 the second and 61-100 none.
            foreach (AIPatternTransit.Transit transit in transitList)
            {
                if (rnd <= transit.m_Num)
                {
                    return transit.m_Id;
                }
            }
            return -1;
        }

        /// <summary>
        /// 遷移先Hp依存
        /// </summary>
        private int OnChangeNextStateHP(IList<AIPatternTransit.Transit> transitList)
        {
            // Sorting a copy leaves the transit's own list order untouched.
            List<AIPatternTransit.Transit> list = new List<AIPatternTransit.Transit>(transitList);
                
            // 値の低い順に
            list.Sort(delegate(AIPatternTransit.Transit a, AIPatternTransit.Transit b)
            {
                return a.m_Num - b.m_Num;
            });

            // The HP ratio becomes a percentage rounded up, so 0.291 gives 30. The smallest
            // threshold at or above it wins: with thresholds 30 and 70, 50% HP picks 70's target
            // and 80% HP picks none.
            var hp = Mathf.CeilToInt(m_Chara._HpRatio * 100);

            int current = hp;
            foreach (AIPatternTransit.Transit transit in list)
            {
                if (current <= transit.m_Num)
                {
                    return transit.m_Id;
                }
            }
            return -1;
        }


        /// <summary>
        /// 遷移先Turn経過数依存
        /// </summary>
        private int OnChangeNextStateTurn(IList<AIPatternTransit.Transit> transitList)
        {
            List<AIPatternTransit.Transit> list = new List<AIPatternTransit.Transit>(transitList);
            
            // 値の高い順に
            list.Sort(delegate(AIPatternTransit.Transit a, AIPatternTransit.Transit b)
            {
                return b.m_Num - a.m_Num;
            });

            // The largest threshold not above the elapsed turn wins: with 3 and 5, turn 4 picks
            // 3's target, turn 6 picks 5's, and turn 2 picks none.
            var turn = m_Chara._Turn;
            foreach (AIPatternTransit.Transit transit in list)
            {
                if (transit.m_Num <= turn)
                {
                    return transit.m_Id;
                }
            }
            return -1;
        }

        /// <summary>
        /// 遷移先 横にいるキャラが生きている
        /// </summary>
        private int OnChangeNextStateAlive(IList<AIPatternTransit.Transit> transitList)
        {
            List<AIPatternTransit.Transit> list = new List<AIPatternTransit.Transit>(transitList);

            // 値の高い順に
            list.Sort(delegate(AIPatternTransit.Transit a, AIPatternTransit.Transit b)
            {
                return b.m_Num - a.m_Num;
            });


            // Here m_Num is a character id. Transits are checked from the highest id down, and the
            // first one whose character is alive in the current deck wins; a null deck matches
            // nothing.
            foreach (AIPatternTransit.Transit transit in list)
            {
                bool isHit = false;
                IEnumerable<CharacterUnit> units = m_Chara._AllCurrentDeck;
                if (units != null)
                {
                    foreach (CharacterUnit unit in units)
                    {
                        if (unit.unitData.chara_id == transit.m_Num)
                        {
                            if (unit.isAlive)
                            {
                                isHit = true;
                                break;
                            }
                        }
                    }
                }

                if (isHit)
                {
                    return transit.m_Id;
                }
            }
            return -1;
        }

        /// <summary>
        /// 遷移先 横にいるキャラが死んでいる
        /// </summary>
        private int OnChangeNextStateDead(IList<AIPatternTransit.Transit> transitList)
        {
            List<AIPatternTransit.Transit> list = new List<AIPatternTransit.Transit>(transitList);

            // 値の高い順に
            list.Sort(delegate(AIPatternTransit.Transit a, AIPatternTransit.Transit b)
            {
                return b.m_Num - a.m_Num;
            });

            // Same scan as the alive rule, but a match needs a unit with that id that is not
            // alive; a character absent from the deck does not count as dead.
            foreach (AIPatternTransit.Transit transit in list)
            {
                bool isHit = false;
                IEnumerable<CharacterUnit> units = m_Chara._AllCurrentDeck;
                if (units != null)
                {
                    foreach (CharacterUnit unit in units)
                    {
                        if (unit.unitData.chara_id == transit.m_Num)
                        {
                            if (unit.isAlive == false)
                            {
                                isHit = true;
                                break;
                            }
                        }
                    }
                }
                if (isHit)
                {
                    return transit.m_Id;
                }
            }
            return -1;
        }

        /// <summary>
        /// 遷移先 被反応行動をとっているかどうか
        /// </summary>
        private int OnChangeNextStateReactive(IList<AIPatternTransit.Transit> transitList)
        {
            List<AIPatternTransit.Transit> list = new List<AIPatternTransit.Transit>(transitList);

            // 値の高い順に
            list.Sort(delegate(AIPatternTransit.Transit a, AIPatternTransit.Transit b)
            {
                return b.m_Num - a.m_Num;
            });

            // m_Num is a bit mask tested against the character's reactive flags, larger masks
            // first: with flags 0b0101 and masks 4 and 1, both match and mask 4 wins.
            foreach (AIPatternTransit.Transit transit in list)
            {
                // もしフラグが立っていたら
                if (((m_Chara._ReactiveType & transit.m_Num) != 0))
                {
                    return transit.m_Id;
                }
            }
            return -1;
        }


        /// <summary>
        /// StateListを作成
        /// </summary>
        private void CreateStateList()
        {
            m_AIStateList.Clear();

            foreach (AIPatternDataList state in m_AIPattern.m_AIPatternList)
            {
                // Rebuilt on each Initialize; Dictionary.Add throws if two states share a sequence
                // id.
                m_AIStateList.Add(state.GetSeqId(), state);
            }
        }

        /// <summary>
        /// StateIdを変更する
        /// </summary>
        private void ChangeState(int stateId)
        {
            // First request wins: while one is pending, later ids are dropped until ChangeState()
            // applies it.
            if (IsChangeState)
            {
                return ;
            }

            m_ChangeState = stateId;
            IsChangeState = true;
        }

        /// <summary>
        /// StateIdの予約
        /// </summary>
        private void ReserveState(int stateId)
        {
            if (IsReserve() == false)
            {
                return ;
            }

            m_ReserveState = stateId;
            IsChangeState = true;
        }

        /// <summary>
        /// 予約コンテンツがあるかどうか
        /// </summary>
        private bool IsReserve()
        {
            return m_ReserveState == -1;
        }

        /// <summary>
        /// SubStateIdを変更する
        /// </summary>
        private void ChangeSubState(int subStateId)
        {
            // Shares IsChangeState with main-state requests, so a sub-state change cannot be
            // queued while a main-state change waits, and the reverse.
            if (IsChangeState)
            {
                return ;
            }

            m_ChangeSubState = subStateId;
            IsChangeState = true;
        }

        /// <summary>
        /// 現在のStateかどうか
        /// </summary>
        private bool IsState(int stateId)
        {
            if (m_AIStateList.ContainsKey(stateId) == false)
            {
                return false;
            }

            return (object)m_AIStateList[stateId] == m_CurrentState;
        }

        /// <summary>
        /// 各行動ごとのデータが入ってるデータをリセットする
        /// </summary>
        private void ResetStateData()
        {
            // Only the repeat counter is reset; skill use counts in m_UseSkillList persist across
            // state changes.
            m_CurrentRepeatCount = 0;
        }

        /// <summary>
        /// このステートをセットする
        /// </summary>
        private void SetState(StateType.Type stateType)
        {
            SetState(GetState(stateType));
        }

        /// <summary>
        /// このステートをセットする
        /// </summary>
        private void SetState(int stateId)
        {
            SetState(GetState(stateId));
        }

        /// <summary>
        /// ステートをセットする
        /// </summary>
        private void SetState(AIPatternDataList state)
        {
            // The lookup result is stored even when null, so an unknown id leaves no current
            // state.
            m_CurrentState = state;

            // 中身がないなら無視
            if (m_CurrentState == null)
            {
                return ;
            }

            // Both pending main-state ids are cleared here, so a direct SetState from the skip
            // logic also drops any queued target.
            m_ChangeState = -1;
            m_ReserveState = -1;
            ResetStateData();

            // 指定回数
            m_RepeatCount = m_CurrentState.GetRepeatCount();

            // サブステートのセットをする
            int next = GetNextSubState();
            // Without a selectable sub-state, the previous sub-state object stays current, and the
            // skip logic may already have replaced m_CurrentState.
            if (next != -1)
            {
                SetSubState(next);
            }
        }

        /// <summary>
        /// サブステートをセットする
        /// </summary>
        private void SetSubState(int subStateId)
        {
            // subStateId indexes the current main state's list, so m_CurrentState must already be
            // the state it was chosen from.
            SetSubState(m_CurrentState.m_AIPattenData[subStateId]);
        }

        /// <summary>
        /// サブステートをセットする
        /// </summary>
        private void SetSubState(AIPatternData subState)
        {
            m_CurrentSubState = subState;

            // Setting a sub-state recomputes the AI type and clears the queued sub-state index and
            // the skip marker.
            InitSubState();
        }

        /// <summary>
        /// 初期状態に戻す
        /// </summary>
        private void InitSubState()
        {
            UpdateAIType();

            // 中身クリア 変えるので 初期状態化
            m_ChangeSubState = -1;
            m_AISkip = -1;
        }

        /// <summary>
        /// 指定したステートを取得する
        /// </summary>
        public AIPatternDataList GetState(StateType.Type type)
        {
            // Linear search returning the first state of that type, or null when none matches.
            return m_AIPattern.m_AIPatternList.Find(data =>
            {
                return data.IsStateType(type);
            });
        }

        /// <summary>
        /// 指定したステートを取得する
        /// </summary>
        public AIPatternDataList GetState(int seqId)
        {
            // StateIDで管理
            if (m_AIStateList.ContainsKey(seqId))
            {
                // The indexer throws on an absent key, hence the ContainsKey check; unknown ids
                // yield null.
                return this[seqId];
            }

            return null;
        }

        /// <summary>
        /// 現在の行動を返す
        /// </summary>
        public AIAction.Type GetAction()
        {
            if (m_CurrentSubState == null)
            {
                // Attack is the fallback action while no sub-state has been chosen.
                return AIAction.Type.Attack;
            }
            return m_CurrentSubState.m_Data.GetAction();
        }

        /// <summary>
        /// 現在の行動スキルを返す
        /// </summary>
        public uint GetActionSkillId()
        {
            if (GetAction() != AIAction.Type.Skill)
            {
                return 0;
            }
            // A null sub-state never reaches this line: GetAction reports Attack then, which
            // returns 0 above.
            return m_CurrentSubState.GetData().GetComParam().GetSkillId();
        }

        /// <summary>
        /// 攻撃ターゲットタイプ
        /// </summary>
        private void SetAIType(AIType.Type ai)
        {
            m_CurrentAIType = ai;

            // Only the Floor type sets the attack point, copying the sub-state's map cell; other
            // types leave the previous point in place.
            if (ai == AIType.Type.Floor)
            {
                if (m_CurrentSubState != null)
                {
                    m_CurrentAttackPoint.x = m_CurrentSubState.m_Type.m_mapX;
                    m_CurrentAttackPoint.y = m_CurrentSubState.m_Type.m_mapY;
                }
            }

        }

        /// <summary>
        /// 現在の行動を返す
        /// </summary>
        public AIType.Type GetAIType()
        {
            return m_CurrentAIType;
        }

        /// <summary>
        /// 現在の指定攻撃位置を返す
        /// </summary>
        public IVector2 GetAttackPoint()
        {
            return m_CurrentAttackPoint;
        }

        /// <summary>
        /// AIタイプを更新
        /// </summary>
        private void UpdateAIType()
        {

            // The sub-state's m_AIType is read as AIEnum. Keep leaves the type and attack point as
            // they were, Default takes the character's default AI, and any other value is cast
            // straight to AIType.Type; with no sub-state, the default AI is used.
            var type = (AIEnum.Type)(m_CurrentSubState != null ? m_CurrentSubState.m_Type.m_AIType : (int)GetDefaultAIType());

            switch(type)
            {
            case AIEnum.Type.Keep:
                break;
            case AIEnum.Type.Default:
                SetAIType(GetDefaultAIType());
                break;
            default:
                SetAIType((AIType.Type)type);
                break;
            }
        }

        /// <summary>
        /// デフォルトのAIを返す
        /// </summary>
        private AIType.Type GetDefaultAIType()
        {
            return m_Chara._DefaultAI;
        }
        
        public AITurnType.Type GetAITurnType()
        {
            // Needs a current sub-state; unlike the getters around it, this one has no null
            // fallback.
            return (AITurnType.Type)m_CurrentSubState.m_TurnType.m_AITurnType;
        }
        
        public int GetTurn()
        {
            // Stop reports 99 turns; otherwise negative turn values are raised to 0, and with no
            // sub-state the result is 1.
            if (GetAction() == AIAction.Type.Stop) {
                return 99;
            }
            return m_CurrentSubState == null
                ? 1
                : Mathf.Max(0, m_CurrentSubState.GetData().m_Turn);
        }

        public int GetFirstTurn()
        {
            // Same as GetTurn without the Stop case.
            return m_CurrentSubState == null
                ? 1
                : Mathf.Max(0, m_CurrentSubState.GetData().m_Turn);
        }
        
        /// <summary>
        /// スキルが使えるかどうか
        /// </summary>
        private bool CheckUseSkill(AIPatternDataList main, AIPatternData sub)
        {
            // スキル封印されていたら
            if (m_Chara._IsSkillSeal)
            {
                return false ;
            }

            // 使用回数
            int max = sub.GetData().GetComParam().GetMaxUse();
            // A limit of 0 or below means unlimited uses.
            if (max <= 0)
            {
                // 回数制限なし
                return true;
            }

            // 規制回数を超えれば使用できない
            int current = GetUseSkillCount(main, sub);
            // Example with a max of 2: after two IncrementSkillCount calls for this entry the
            // count is 2, so the skill is filtered out.
            if (current >= max)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// スキルの利用回数を加算
        /// </summary>
        public void IncrementSkillCount()
        {
            // Call after the current skill is used; a current main state is required, because the
            // key lookup reads its sub-state list.
            IncrementSkillCount(m_CurrentState, m_CurrentSubState);
        }

        /// <summary>
        /// スキルの利用回数を記録
        /// </summary>
        private void IncrementSkillCount(AIPatternDataList main, AIPatternData sub)
        {
            int key = CreateUseSkillKey(main, sub);

            if (m_UseSkillList.ContainsKey(key) == false)
            {
                m_UseSkillList.Add(key, 0);
            }
            // Counts stop at 255.
            m_UseSkillList[key] = Mathf.Min(255, m_UseSkillList[key] + 1);
        }

        /// <summary>
        /// スキルの利用回数を取得
        /// </summary>
        private int GetUseSkillCount(AIPatternDataList main, AIPatternData sub)
        {
            int key = CreateUseSkillKey(main, sub);

            if (m_UseSkillList.ContainsKey(key) == false)
            {
                // Reading a count also inserts a zero entry, so queried skills appear in MileStone
                // snapshots even before use.
                m_UseSkillList.Add(key, 0);
            }
            return m_UseSkillList[key];
        }

        /// <summary>
        /// UseSkill用のKeyを生成
        /// </summary>
        private int CreateUseSkillKey(AIPatternDataList main, AIPatternData sub)
        {
            int subTurnTypeIndex = main.m_AIPattenData.IndexOf(sub);
            if (subTurnTypeIndex < 0)
            {
                return 0;
            }

            // Packs the sequence id above the low 16 bits and the sub-state index into them:
            // sequence 3 and index 2 give (3 << 16) | 2 = 196610. A sub-state not found in the
            // list maps to key 0.
            return (main.GetSeqId() << 16 | subTurnTypeIndex);
        }

        /// <summary>
        /// 現在のキャラクターID 0
        /// </summary>
        public uint GetCharacterId0()
        {
            // This getter and those below return a fixed value while no sub-state is chosen: 0 for
            // character ids and buff values, 1 for levels, max values and buff turns.
            if (m_CurrentSubState == null)
            {
                return 0;
            }
            return m_CurrentSubState.m_Data.m_ComParam.GetCharacterId0();
        }
        /// <summary>
        /// 現在のキャラクターID 1
        /// </summary>
        public uint GetCharacterId1()
        {
            if (m_CurrentSubState == null)
            {
                return 0;
            }
            return m_CurrentSubState.m_Data.m_ComParam.GetCharacterId1();
        }

        /// <summary>
        /// 現在のキャラクターID 2
        /// </summary>
        public uint GetCharacterId2()
        {
            if (m_CurrentSubState == null)
            {
                return 0;
            }
            return m_CurrentSubState.m_Data.m_ComParam.GetCharacterId2();
        }

        /// <summary>
        /// 現在のキャラクターLv 0
        /// </summary>
        public uint GetLevel0()
        {
            if (m_CurrentSubState == null)
            {
                return 1;
            }
            return m_CurrentSubState.m_Data.m_ComParam.GetLevel0();
        }

        /// <summary>
        /// 現在のキャラクターLv 1
        /// </summary>
        public uint GetLevel1()
        {
            if (m_CurrentSubState == null)
            {
                return 1;
            }
            return m_CurrentSubState.m_Data.m_ComParam.GetLevel1();
        }

        /// <summary>
        /// 現在のキャラクターLv 2
        /// </summary>
        public uint GetLevel2()
        {
            if (m_CurrentSubState == null)
            {
                return 1;
            }
            return m_CurrentSubState.m_Data.m_ComParam.GetLevel2();
        }

        /// <summary>
        /// 現在のキャラクターMax 0
        /// </summary>
        public uint GetMax0()
        {
            if (m_CurrentSubState == null)
            {
                return 1;
            }
            return m_CurrentSubState.m_Data.m_ComParam.GetMax0();
        }

        /// <summary>
        /// 現在のキャラクターMax 1
        /// </summary>
        public uint GetMax1()
        {
            if (m_CurrentSubState == null)
            {
                return 1;
            }
            return m_CurrentSubState.m_Data.m_ComParam.GetMax1();
        }

        /// <summary>
        /// 現在のキャラクターMax 2
        /// </summary>
        public uint GetMax2()
        {
            if (m_CurrentSubState == null)
            {
                return 1;
            }
            return m_CurrentSubState.m_Data.m_ComParam.GetMax2();
        }

        /// <summary>
        /// 攻撃力上昇値
        /// </summary>
        public int GetBuffAtkUpValue()
        {
            if (m_CurrentSubState == null)
            {
                return 0;
            }
            return m_CurrentSubState.m_Data.m_ComParam.GetBuffAtkUpValue();
        }

        /// <summary>
        /// 護符減少ダメージ値
        /// </summary>
        public int GetBuffProtectValue()
        {
            if (m_CurrentSubState == null)
            {
                return 0;
            }
            return m_CurrentSubState.m_Data.m_ComParam.GetBuffProtectValue();
        }

        /// <summary>
        /// バリア減少ダメージ値
        /// </summary>
        public int GetBuffBarrierValue()
        {
            if (m_CurrentSubState == null)
            {
                return 0;
            }
            return m_CurrentSubState.m_Data.m_ComParam.GetBuffBarrierValue();
        }
    
        /// <summary>
        /// 攻撃力上昇継続ターン 0なら１
        /// </summary>
        public int GetBuffAtkUpTurn()
        {
            if (m_CurrentSubState == null)
            {
                return 1;
            }
            return m_CurrentSubState.m_Data.m_ComParam.GetBuffAtkUpTurn();
        }

        /// <summary>
        /// 護符減少継続ターン 0なら１
        /// </summary>
        public int GetBuffProtectTurn()
        {
            if (m_CurrentSubState == null)
            {
                return 1;
            }
            return m_CurrentSubState.m_Data.m_ComParam.GetBuffProtectTurn();
        }

        /// <summary>
        /// バリア減少のダメージ継続ターン 0なら１
        /// </summary>
        public int GetBuffBarrierTurn()
        {
            if (m_CurrentSubState == null)
            {
                return 1;
            }
            return m_CurrentSubState.m_Data.m_ComParam.GetBuffBarrierTurn();
        }

        /// <summary>
        /// アクセサ
        /// </summary>
        private AIPatternDataList this[int indexer]
        {
            // Throws KeyNotFoundException for ids not in m_AIStateList; GetState(int) checks
            // first.
            get { return m_AIStateList[indexer]; }
        }
                
        // --------------------------------
        // 飛び地目的の情報
        [Serializable]
        public class MileStone {
            /// <summary>
            /// The current state is stored as its sequence id and the sub-state as its index in
            /// that state's list, so a snapshot can be applied to a controller built from the same
            /// pattern list.
            /// </summary>
            public int m_CurrentSeqId;
            public int m_CurrentSubStateIndex;
            public bool isChangeState;
            public int m_ChangeState;
            public int m_ReserveState;
            public int m_ChangeSubState;
            public int m_AISkip;
            public AIType.Type m_CurrentAIType;
            public int m_CurrentAttackPoint_x;
            public int m_CurrentAttackPoint_y;
            public int m_CurrentRepeatCount;
            public int m_RepeatCount;
            /// <summary>
            /// Skill counts flattened into key and count pairs: {196610: 2, 65536: 1} becomes
            /// [196610, 2, 65536, 1].
            /// </summary>
            public int[] m_UseSkillList;

            // --------------------------------
                
            public MileStone() {
                // -1 marks no state, no sub-state and no pending id, matching the controller's own
                // empty values.
                m_CurrentSeqId        = -1;
                m_CurrentSubStateIndex = -1;
                m_ChangeState         = -1;
                m_ReserveState        = -1;
                m_ChangeSubState      = -1;
                m_AISkip              = -1;
                m_CurrentRepeatCount  = -1;
                m_RepeatCount         = -1;
                m_UseSkillList = new int[0];
            }

            // --------------------------------
            // クラスからの読み取り

            public void Record(AIPatternController ctrl) {
                if (ctrl == null) {
                    return;
                }

                m_CurrentSeqId = (ctrl.m_CurrentState != null) ? ctrl.m_CurrentState.m_SeqId : -1;
                // IndexOf gives -1 when the sub-state is null or not in the list.
                m_CurrentSubStateIndex = (m_CurrentSeqId == -1) ? -1 : ctrl.m_CurrentState.m_AIPattenData.IndexOf(ctrl.m_CurrentSubState);
                isChangeState = ctrl.IsChangeState;
                m_ChangeState = ctrl.m_ChangeState;
                m_ReserveState = ctrl.m_ReserveState;
                m_ChangeSubState = ctrl.m_ChangeSubState;
                m_AISkip = ctrl.m_AISkip;
                m_CurrentAIType = ctrl.m_CurrentAIType;
                m_CurrentAttackPoint_x = ctrl.m_CurrentAttackPoint.x;
                m_CurrentAttackPoint_y = ctrl.m_CurrentAttackPoint.y;
                m_CurrentRepeatCount = ctrl.m_CurrentRepeatCount;
                m_RepeatCount = ctrl.m_RepeatCount;

                int skillCount = ctrl.m_UseSkillList.Count;
                // The array is reused when its size already matches, so recording a skill table of
                // unchanged size allocates nothing.
                if (m_UseSkillList.Length != skillCount * 2) {
                    m_UseSkillList = new int[skillCount * 2];
                }

                int skillDataIndex = 0;
                foreach (var pair in ctrl.m_UseSkillList) {
                    m_UseSkillList[skillDataIndex++] = pair.Key;
                    m_UseSkillList[skillDataIndex++] = pair.Value;
                }
            }

            // --------------------------------
            // クラスへの反映

            public void Reflect(AIPatternController ctrl) {
                if (ctrl == null) {
                    return;
                }

                // The recorded sequence id must exist in this controller; restoring a sub-state
                // index needs the resulting state to be non-null.
                ctrl.m_CurrentState = (m_CurrentSeqId != -1) ? ctrl.GetState(m_CurrentSeqId) : null;
                ctrl.m_CurrentSubState = (m_CurrentSubStateIndex != -1) ? ctrl.m_CurrentState.m_AIPattenData[m_CurrentSubStateIndex] : null;
                // Fields are written directly, bypassing SetState, so repeat counts, pending ids,
                // skip marker and AI type come back exactly as recorded.
                ctrl.IsChangeState = isChangeState;
                ctrl.m_ChangeState = m_ChangeState;
                ctrl.m_ReserveState = m_ReserveState;
                ctrl.m_ChangeSubState = m_ChangeSubState;
                ctrl.m_AISkip = m_AISkip;
                ctrl.m_CurrentAIType = m_CurrentAIType;
                ctrl.m_CurrentAttackPoint.x = m_CurrentAttackPoint_x;
                ctrl.m_CurrentAttackPoint.y = m_CurrentAttackPoint_y;
                ctrl.m_CurrentRepeatCount = m_CurrentRepeatCount;
                ctrl.m_RepeatCount = m_RepeatCount;

                // Counts are merged: recorded keys overwrite or add entries, while keys present
                // only in the controller keep their values.
                for (int i = 0, max = m_UseSkillList.Length; i < max; i += 2) {
                    int keyId = m_UseSkillList[i];
                    int useCount = m_UseSkillList[i + 1];

                    if (ctrl.m_UseSkillList.ContainsKey(keyId)) {
                        ctrl.m_UseSkillList[keyId] = useCount;
                    } else {
                        ctrl.m_UseSkillList.Add(keyId, useCount);
                    }
                }

            }
        }
	}
}
