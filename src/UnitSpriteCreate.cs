/*
 * Queues a unit's sprite and its skill effects with the shared SpriteResourceManager, loads the
 * queue, then builds unit controllers from what was loaded. The expected order is AddLoadList (and
 * AddLoadGimmickList) for each unit, then Refresh to start loading, then CreateUnit once loading
 * is done. Sprites are found by names built from the ids.
 */
using UnityEngine;
using System.Collections.Generic;
using SpriteStudioForUnity;

/// <summary>
/// ユニットのスプライト生成
/// ユニットの絵とスキル演出を先に読み込み登録し、読み込んだ絵からコントローラを作る
/// </summary>
public class UnitSpriteCreate : SingleObject<UnitSpriteCreate>
{
	/// <summary>ユニット一体分の生成の注文</summary>
	public class OrderInfo
	{
		public uint unitId;
		public Skill[] skills = new Skill[0];
		/// <summary>レア演出を付けるか</summary>
		public bool rare;
		/// <summary>限界突破の演出を付けるか</summary>
		public bool plus;

		public OrderInfo() { }

		public OrderInfo(uint unitId, Skill[] skills)
		{
			this.unitId = unitId;
			// A null skill array becomes empty, so the loops below need no check.
			this.skills = skills ?? new Skill[0];
		}

		/// <summary>
		/// Ids are zero-padded to five digits, so unit 42 gives unit_00042; skill effects use the
		/// same pattern.
		/// </summary>
		public string spriteName { get { return "unit_" + unitId.ToString("D5"); } }
	}

	/// <summary>スキルの演出名</summary>
	public static string GetSkillEffectName(uint skillId) { return "skill_" + skillId.ToString("D5"); }

	private SpriteResourceManager _srm;
	/// <summary>
	/// Looked up on first use, and again if the cached object was destroyed.
	/// </summary>
	private SpriteResourceManager srm { get { if(!_srm) { _srm = SingleObject<SpriteResourceManager>.instance; } return _srm; } }

	void Awake()
	{
		// GameManager の子にして寿命を合わせる
		if(GameManager.instance) { transform.parent = GameManager.instance.transform; }
	}

	/// <summary>ユニットの絵とスキル演出を読み込み予定に入れる</summary>
	public void AddLoadList(OrderInfo order)
	{
		if(order == null) { return; }
		srm.Add_Unit(order.spriteName);
		foreach(Skill skill in order.skills) {
			// Null skills and id 0 queue no effect.
			if(skill != null && skill.id != 0) { srm.Add_Effect(GetSkillEffectName(skill.id)); }
		}
	}

	/// <summary>スキルが設置するギミックの演出を読み込み予定に入れる</summary>
	public void AddLoadGimmickList(OrderInfo order)
	{
		if(order == null) { return; }
		foreach(Skill skill in order.skills) {
			// Bone ids of 0 and above are queued; negative ones are skipped.
			if(skill != null && 0 <= skill.skillBoneId) { SingleObject<EffectSpriteCreate>.instance.AddLoadGimmick(skill.skillBoneId); }
		}
	}

	/// <summary>予定に入っている絵を読み込む</summary>
	public void Refresh()
	{
		StartCoroutine(srm.LoadAll());
	}

	public SpriteUnitController CreateUnit(OrderInfo order)
	{
		SSController sample = srm.GetUnit(order.spriteName);
		// If the sprite was not loaded, an empty SSController object is made instead, so a
		// controller is still returned.
		SSController ssc = sample ? Instantiate(sample) : new GameObject(order.spriteName, typeof(SSController)).GetComponent<SSController>();
		ssc.name = order.spriteName;
		var ctrl = SpriteResourceManager.CreateControllerObject<SpriteUnitController>(ssc);
		ctrl.SetRare(order.rare);
		return ctrl;
	}
}
