/*
 * Lists a unit's connect skills without recycling rows: Initialize sets the table, defaulting to
 * this transform, and creates the ConnectSkillList, whose SetListData destroys the previous rows
 * and stacks one row per nonzero skill id downward by cellHeight. Both properties return that same
 * list, so Initialize must run before they are used.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// バトル中のキャラ詳細に出す連携スキルの一覧（プレハブのルート）
/// </summary>
public class InfiniteScrollBattleCharaDetailList : MonoBehaviour
{
	/// <summary>一人のユニットの連携スキルの行</summary>
	public class ConnectSkillList
	{
		private InfiniteScrollBattleCharaDetailList owner;
		private List<InfiniteScrollBattleCharaDetailListItemBase> items = new List<InfiniteScrollBattleCharaDetailListItemBase>();

		public ConnectSkillList(InfiniteScrollBattleCharaDetailList owner) { this.owner = owner; }

		public List<InfiniteScrollBattleCharaDetailListItemBase> GetItems() { return items; }

		/// <summary>values[0] のユニットの連携スキルを並べる（空き枠は出さない）</summary>
		public void SetListData(object[] values)
		{
			// The check also skips rows already destroyed elsewhere.
			foreach(var item in items) { if(item) { Destroy(item.gameObject); } }
			items.Clear();

			var unit = values[0] as Unit;
			ExternalData ed = SingleObject<ExternalData>.instance;
			foreach(uint id in unit.connectSkills) {
				// Zero ids are empty slots and take no row or position.
				if(id == 0) { continue; }
				var item = owner.listItemPrefab.gameObject.Instantiate<InfiniteScrollBattleCharaDetailListItemBase>(owner.table);
				// Rows are placed by the count so far: with cellHeight 100 the third row sits at y
				// = -200.
				item.transform.localPosition = new Vector3(0.0f, -owner.cellHeight * items.Count, 0.0f);
				item.SetConnectSkill(ed.GetConnectSkillData(id));
				items.Add(item);
			}
			// With no rows the warning shows a language text; otherwise it is cleared.
			if(owner.warningLabel) { owner.warningLabel.text = items.Count > 0 ? string.Empty : ed.GetLanguageData("common_name_728"); }
		}
	}

	public InfiniteScrollBattleCharaDetailListItemBase listItemPrefab;
	public Transform table;
	public UILabel warningLabel;
	public float cellHeight = 100.0f;

	private ConnectSkillList list;

	public ConnectSkillList infiniteScrollCommonConnectSkillList { get { return list; } }
	public ConnectSkillList scrollList { get { return list; } }

	public void Initialize()
	{
		if(table == null) { table = transform; }
		list = new ConnectSkillList(this);
	}
}
