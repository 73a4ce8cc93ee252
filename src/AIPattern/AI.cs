/*
 * Defines the serialized data model for AI behaviour patterns. An AIPatternList holds sequences
 * (AIPatternDataList). Each sequence has a state type, a list of AIPatternData entries, a repeat
 * range and its own transit list. Each entry pairs an action type with an ActionData block whose
 * bytes are read differently per action. FindSkillIds and FindCharacterIds walk every entry of
 * every sequence to collect distinct ids. AINames turns numeric ids into display labels, clamping
 * out-of-range ids.
 */
namespace AIPattern
{
	using UnityEngine;
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Runtime.InteropServices;
	using AIPattern;
	using BattleCompute;

	[System.Serializable]
	public class AIPatternData
	{
		/// <summary>
		/// When false, IsEnable reports the entry as switched off; the flag is only stored and
		/// returned here.
		/// </summary>
		public bool m_IsEnable = true; // イクスナ?
		public AISelectType m_SelectType = new AISelectType(); // 選択パターン
		public AIData m_Data = new AIData(); // パターンデータ
		public AIType m_Type = new AIType(); // AIタイプ
		public AITurnType m_TurnType = new AITurnType(); // AIターンタイプ
		public AISubStateType m_SubStateType = new AISubStateType(); // 分岐用 ------------------------------
		public AIPatternTransit m_Transit = new AIPatternTransit(); // 遷移用 ------------------------------
		// 分岐判定パラメータ
		public List<AIParameter> m_ParamList = new List<AIParameter>();

		public AIPatternData() {
		}

		public bool IsEnable() {
			return this.m_IsEnable;
		}

		public AIData GetData() {
			return this.m_Data;
		}
	}

	[Serializable]
	public class AIPatternDataList
	{
		/// <summary>
		/// Identifier of this sequence, returned as-is by GetSeqId.
		/// </summary>
		public int m_SeqId; // シーケンスID --------------------------->　必要
		/// <summary>
		/// Kept as a plain int and cast to StateType.Type on every read, so any int value is
		/// accepted.
		/// </summary>
		public int m_StateType;  // シーケンスの種類 --------------------->　必要
		public List<AIPatternData> m_AIPattenData = new List<AIPatternData>(); // 必要
		public AIRepeat m_Repeat = new AIRepeat();
		public AIPatternTransit m_Transit = new AIPatternTransit(); // ------------------------->　必要

		public AIPatternDataList() {
		}

		public int GetSeqId() {
			return this.m_SeqId;
		}

		/// <summary>
		/// Delegates to AIRepeat, which may draw a random count, so repeated calls can return
		/// different values.
		/// </summary>
		public int GetRepeatCount() {
			return this.m_Repeat.GetRepeatCount();
		}

		public AIPatternTransit GetTransit() {
			return this.m_Transit;
		}

		public StateType.Type GetStateType() {
			return (StateType.Type)this.m_StateType;
		}

		public bool IsStateType(StateType.Type stateType) {
			return this.GetStateType() == stateType;
		}
	}

	/// <summary>
	/// <para>AI用パターンリスト。</para>
	/// <para>1つのAIに対しての考えられる行動を全て格納する。</para>
	/// </summary>
	[Serializable]
	public class AIPatternList
	{
		/// <summary>
		/// -1 is the default until a real id is assigned.
		/// </summary>
		public int m_id = -1;
		public List<AIPatternDataList> m_AIPatternList = new List<AIPatternDataList>();

		public AIPatternList() {
		}

		/// <summary>
		/// Walks every sequence and entry and collects the skill id of each Skill action once, in
		/// first-seen order. A zero skill id is not filtered out, unlike character ids below.
		/// </summary>
		public List<uint> FindSkillIds() {
			List<uint> skillIds = new List<uint>();
			foreach(AIPatternDataList patternList in this.m_AIPatternList) {
				foreach(AIPatternData patternData in patternList.m_AIPattenData) {
					if(patternData.GetData().GetAction() == AIAction.Type.Skill) {
						uint skillId = patternData.GetData().GetComParam().GetSkillId();
						if(!skillIds.Contains(skillId)) {
							skillIds.Add(skillId);
						}
					}
				}
			}

			return skillIds;
		}

		/// <summary>
		/// Gathers distinct character ids from Change, Create and Split actions in first-seen
		/// order. Ids of 0 are skipped in all three slots, so empty slots never enter the list.
		/// </summary>
		public List<uint> FindCharacterIds() {
			List<uint> chrIds = new List<uint>();
			foreach(AIPatternDataList patternList in this.m_AIPatternList) {
				foreach(AIPatternData patternData in patternList.m_AIPattenData) {
					switch(patternData.GetData().GetAction()) {
					case AIAction.Type.Change:
					case AIAction.Type.Create:
					case AIAction.Type.Split:
						{
							uint chrId0 = patternData.GetData().GetComParam().GetCharacterId0();
							if((0 < chrId0) && !chrIds.Contains(chrId0)) {
								chrIds.Add(chrId0);
							}

							uint chrId1 = patternData.GetData().GetComParam().GetCharacterId1();
							if((0 < chrId1) && !chrIds.Contains(chrId1)) {
								chrIds.Add(chrId1);
							}

							uint chrId2 = patternData.GetData().GetComParam().GetCharacterId2();
							if((0 < chrId2) && !chrIds.Contains(chrId2)) {
								chrIds.Add(chrId2);
							}
						} break;
					}
				}
			}

			return chrIds;
		}

		private List<uint> InternalFindCharacterIds(uint characterId) {
			List<uint> chrIds = new List<uint>();

			return chrIds;
		}
	}

	[Serializable]
	public class AIPatternTransit
	{
		[Serializable]
		public class Transit
		{
			public int m_Num = 1;
			public int m_Id = -1;

			public Transit() {
			}
		}

		/// <summary>
		/// Stored as int and cast to TransitType.Type by GetTransitType.
		/// </summary>
		public int m_Type; // -------------------->　必要
		/// <summary>
		/// Targets to move to; IsNext is true as soon as this list has one element.
		/// </summary>
		public List<AIPatternTransit.Transit> m_Next = new List<AIPatternTransit.Transit>(); // ------------>　必要

		public AIReactiveType m_reactiveType = new AIReactiveType();

		public AIPatternTransit() {
		}

		public List<AIPatternTransit.Transit> GetList() {
			return this.m_Next;
		}

		public bool IsNext() {
			return this.m_Next.Any();
		}

		public TransitType.Type GetTransitType() {
			return (TransitType.Type)this.m_Type;
		}

		public int Count() {
			return this.m_Next.Count();
		}

		private AIPatternTransit.Transit this[int indexer] {
			get { return this.m_Next[indexer]; }
		}
	}

	/// <summary>
	/// The five public ints at offsets 0–16 are the public view of the same 20 bytes. The private
	/// fields overlay them, one layout per action type. Writing int1 therefore also changes maxUse
	/// and characterId1.
	/// </summary>
	[Serializable]
	[StructLayout(layoutKind: LayoutKind.Explicit)]
	public struct ActionData
	{
		[FieldOffset( 0)] public int int0;
		[FieldOffset( 4)] public int int1;
		[FieldOffset( 8)] public int int2;
		[FieldOffset(12)] public int int3;
		[FieldOffset(16)] public int int4;

		#region AIAction.Type.Skill
		[FieldOffset( 0)] private uint skillId;
		/// <summary>
		/// Occupies the low byte of int1; on a little-endian machine int1 = 3 gives maxUse 3. Being
		/// sbyte, byte values 128–255 read back negative.
		/// </summary>
		[FieldOffset( 4)] private sbyte maxUse;
		#endregion

		#region AIAction.Type.Change, .Create, .Split
		[FieldOffset( 0)] private uint characterId0;
		[FieldOffset( 4)] private uint characterId1;
		[FieldOffset( 8)] private uint characterId2;
		/// <summary>
		/// The levels share the bytes of int3 and the maxima the bytes of int4. Offset 15 is unused
		/// in this layout.
		/// </summary>
		[FieldOffset(12)] private byte  level0;
		[FieldOffset(13)] private byte  level1;
		[FieldOffset(14)] private byte  level2;
		[FieldOffset(16)] private byte  max0;
		[FieldOffset(17)] private byte  max1;
		[FieldOffset(18)] private byte  max2;
		#endregion

		#region AIAction.Type.Buff
		/// <summary>
		/// The Buff layout reuses offsets 12–17, overlapping the Change/Create/Split level and max
		/// bytes. Only the action type tells which meaning applies.
		/// </summary>
		[FieldOffset(12)] private byte buffAtkUpValue;
		[FieldOffset(13)] private byte buffAtkUpTurn;
		[FieldOffset(14)] private byte buffProtectValue;
		[FieldOffset(15)] private byte buffProtectTurn;
		[FieldOffset(16)] private byte buffBarrierValue;
		[FieldOffset(17)] private byte buffBarrierTurn;
		#endregion

		#region Skill
		public uint GetSkillId() { return this.skillId; }

		public int GetMaxUse() { return this.maxUse; }
		#endregion

		#region Change, Create, Split
		public uint GetCharacterId0() { return this.characterId0; }

		public uint GetCharacterId1() { return this.characterId1; }

		public uint GetCharacterId2() { return this.characterId2; }

		public byte GetLevel0() { return this.level0; }

		public byte GetLevel1() { return this.level1; }

		public byte GetLevel2() { return this.level2; }

		public byte GetMax0() { return this.max0; }

		public byte GetMax1() { return this.max1; }

		public byte GetMax2() { return this.max2; }
		#endregion

		#region Buff
		public byte GetBuffAtkUpValue() { return this.buffAtkUpValue; }

		public byte GetBuffAtkUpTurn() { return this.buffAtkUpTurn; }

		public byte GetBuffProtectValue() { return this.buffProtectValue; }

		public byte GetBuffProtectTurn() { return this.buffProtectTurn; }

		public byte GetBuffBarrierValue() { return this.buffBarrierValue; }

		public byte GetBuffBarrierTurn() { return this.buffBarrierTurn; }
		#endregion
	}

	[Serializable]
	public class AIData : AIPatternBase
	{
		public AIAction.Type m_Action; // ---------------------->　必要
		public SByte m_Turn = 1;
		/// <summary>
		/// A struct, so GetComParam hands back a copy. Changes made to the returned value do not
		/// reach m_ComParam.
		/// </summary>
		public ActionData m_ComParam = new ActionData(); // ----------------->　必要

		public AIData() {
		}

		public AIAction.Type GetAction() {
			return this.m_Action;
		}

		public ActionData GetComParam() {
			return this.m_ComParam;
		}
	}

	public class AIParameter : AIPatternBase
	{
		public AIParameter() {
		}
	}

	public abstract class AIPatternBase
	{
		protected AIPatternBase() {

		}
	}

	public static class Params
	{
		public static readonly IVector2 cMinMap = new IVector2(1, 1);
		public static readonly IVector2 cMaxMap = new IVector2(9, 9);

		public static readonly Int32 attackStartIndex = 0;
		/// <summary>
		/// Equals the position of SkillSpirit in AIReactiveType.Type, where the skill members start
		/// after the five attack members.
		/// </summary>
		public static readonly Int32 skillStartIndex = 5;
	}

	public static class AINames
	{
		/// <summary>
		/// Clamps the id instead of throwing. With 13 names, -1 yields index 0 and 20 yields index
		/// 12.
		/// </summary>
		public static string GetAITypeName(int id) {
			return aiTypeNames[Mathf.Clamp(id, 0, aiTypeNames.Length - 1)];
		}

		public static string GetAITurnTypeName(int id) {
			return aiTurnTypeNames[Mathf.Clamp(id, 0, aiTurnTypeNames.Length - 1)];
		}

		/// <summary>
		/// 13 entries, as many as AIType.Type has members.
		/// </summary>
		public static readonly string[] aiTypeNames = new string[]
		{
			"近場", "その場", "マップ", "残HP低い", "最大HP低い"
			, "[心]優先", "[技]優先", "[体]優先", "[勇]優先", "[知]優先"
			, "範囲(小)優先", "範囲(大)優先", "遠方"
		};
		/// <summary>
		/// 13 entries, as many as AITurnType.Type has members.
		/// </summary>
		public static readonly string[] aiTurnTypeNames = new string[]
		{
			"通常", "危険", "回復", "支援", "阻害"
			, "逃走", "変更", "蘇生", "召喚", "分裂"
			, "連続", "先制", "奥義"
		};
		public static readonly string[] aiSubStateTypeNames = new string[]{
			"行動", "分岐"
		};
		/// <summary>
		/// Ten entries to match AIReactiveType.Type. The five labels repeat because the first half
		/// covers attack members and the second half skill members.
		/// </summary>
		public static readonly string[] aiReactiveTypeNames = new string[] {
			"心", "技", "体", "勇", "知"
			, "心", "技", "体", "勇", "知"
		};

	}

	[Serializable]
	public class AIReactiveType : AIPatternBase
	{
		[Flags]
		public enum Flag
		{
			/// <summary>
			/// Each flag equals 1 shifted left by the matching Type value, so (Flag)(1 &lt;&lt;
			/// (int)type) converts between them.
			/// </summary>
			AttackSpirit    = 1 << 0,
			AttackTechnique = 1 << 1,
			AttackBody      = 1 << 2,
			AttackCourage   = 1 << 3,
			AttackWisdom    = 1 << 4,
			SkillSpirit     = 1 << 5,
			SkillTechnique  = 1 << 6,
			SkillBody       = 1 << 7,
			SkillCourage    = 1 << 8,
			SkillWisdom     = 1 << 9,
		}

		public enum Type
		{
			AttackSpirit,
			AttackTechnique,
			AttackBody,
			AttackCourage,
			AttackWisdom,
			SkillSpirit,
			SkillTechnique,
			SkillBody,
			SkillCourage,
			SkillWisdom,
		}

		public AIReactiveType() {
		}
	}

	[Serializable]
	public class AIRepeat : AIPatternBase
	{
		public int m_RepeatStart = 1;
		public int m_RepeatEnd = 1;

		public AIRepeat() {
		}

		/// <summary>
		/// Returns the fixed count when both bounds match. Otherwise it draws a random count.
		/// UnityEngine.Random.Range(int, int) excludes its maximum, so the +1 makes m_RepeatEnd
		/// reachable: start 2 and end 4 gives 2, 3 or 4.
		/// </summary>
		public int GetRepeatCount() {
			if(this.m_RepeatStart == this.m_RepeatEnd) {
				return this.m_RepeatStart;
			}
			// Prefers the game's own random source when a GameManager exists, falling back to
			// Unity's global generator.
			if(GameManager.instance) {
				return GameManager.instance.RandomRange(this.m_RepeatStart, this.m_RepeatEnd + 1);
			}
			return UnityEngine.Random.Range(this.m_RepeatStart, this.m_RepeatEnd + 1);
		}
	}

	public class AISelectType : AIPatternBase
	{
		public byte m_Select = 1;

		public AISelectType() {
		}
	}

	[Serializable]
	public class AISubStateType : AIPatternBase
	{
		public enum Type
		{
			Action,
			Transit,
		}

		public int m_AISubStateType;
		public int m_Priority;

		public AISubStateType() {
		}
	}

	[Serializable]
	public class AITurnType : AIPatternBase
	{
		public enum Type
		{
			Normal,
			Danger,
			Heal,
			Buff,
			Debuff,
			Escape,
			Change,
			Ressurect,
			Summon,
			Divide,
			Continue,
			First,
			Secret,
		}

		public int m_AITurnType;

		public AITurnType() {
		}
	}

	[Serializable]
	public class AIType : AIPatternBase
	{
		public enum Type
		{
			Target,
			Current,
			Floor,
			LowHP,
			LowMaxHP,
			Attr1,
			Attr2,
			Attr3,
			Attr4,
			Attr5,
			MinRange,
			MaxRange,
			FarTarget,
		}

		/// <summary>
		/// -1 is the default until a type is chosen.
		/// </summary>
		public int m_AIType = -1;
		public SByte m_mapX = 1;
		public SByte m_mapY = 1;

		public AIType() {
		}
	}
}
