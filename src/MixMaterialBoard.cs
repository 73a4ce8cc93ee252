/*
 * Fills the mix material board from the shared ExternalData singleton: the cost label, the mix
 * button's enabled or grayed state, ten material icon slots and the experience label. Initialize
 * reads the current selection and the mix values each time it runs, so it shows whatever state
 * ExternalData holds at the moment of the call. The icons are created on the first call and then
 * reused, so later calls only refresh their data.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 覚醒素材に渡すキャラの情報管理クラス
/// </summary>
public class MixMaterialBoard : MonoBehaviour
{
	/// <summary>
	/// お金の値段をセットするラベル
	/// </summary>
	public UILabel PriceLabel;

	/// <summary>
	/// ExpUpBoardからExpLabezlをコピー
	/// </summary>
	public UILabel ExpLabel;

	/// <summary>
	/// Buttoの一個一個のコライダーで取得しているため、他の分割されたボタンが埋め込まれているこのGameObjectにコライダーをつける
	/// </summary>
	public BoxCollider ButtonCollider;

	/// <summary>
	/// 強化ボタンのコライダーセッティング
	/// </summary>
	public CommonButtonSetting ButtonSetting;

	/// <summary>
	/// お金が足りない時の値段のラベルの色
	/// </summary>
	public Color32 NotMoneyLabelColor = new Color32(234, 47, 47, 255);

	/// <summary>
	/// Prefab for each slot's icon base; the texture prefab below is placed under each icon created
	/// from it.
	/// </summary>
	public GameObject unitIconBasePrefab;
	public GameObject unitIconTextruePrefab;
	/// <summary>
	/// Holds exactly ten icons once built, and index i matches materialParentList[i] and
	/// selectCharaList[i].
	/// </summary>
	public List<UnitIconBase> materialList = new List<UnitIconBase>();

	/// <summary>
	/// Needs at least ten entries, because the creation loop reads materialParentList[0] to [9].
	/// </summary>
	public List<Transform> materialParentList = new List<Transform>();

	public ExternalData ed { get { return SingleObject<ExternalData>.instance; } }

	/// <summary>
	/// UIManagerクラス
	/// </summary>
	public UIManager um { get { return SingleObject<UIManager>.instance; } }

	/// <summary>
	/// 初期化処理
	/// </summary>
	public void Initialize()
	{
		//料金反映
		PriceLabel.text = ed.getMixCost.ToString();
		// Coins equal to the cost count as enough: 500 coins against a cost of 500 keeps the label
		// white.
		if (ed.getPlayerCoin >= ed.getMixCost)
		{
			PriceLabel.color = Color.white;
		}
		else
		{
			PriceLabel.color = NotMoneyLabelColor;
		}

		//強化ボタンのコライダーセッティング
		if (ed.selectCharaList.Count == 0)
		{
			// With no selection the collider is turned off so the button cannot be pressed, and
			// the gray-out shows this.
			ButtonCollider.enabled = false;
			ButtonSetting.ChangeGrayOutMode(true);
		}
		else
		{
			ButtonCollider.enabled = true;
			ButtonSetting.ChangeGrayOutMode(false);
		}

		// Only an empty list triggers creation, so repeated Initialize calls do not stack icons.
		if (materialList.Count < 1)
		{
			//資料の挿入
			for (int i = 0; i < 10; i++)
			{
				UnitIconBase obj = ResourceManager.CreateObject<UnitIconBase>(this.unitIconBasePrefab, materialParentList[i]);
				obj.iconTexture = ResourceManager.CreateObject<UITexture>(unitIconTextruePrefab, obj.transform);
				obj.transform.localScale = new Vector3(0.9f, 0.9f);
				materialList.Add(obj);
			}
		}

		//データセット
		for (int i = 0; i < 10; i++)
		{
			// Slots past the selection count are ejected: three selections fill slots 0 to 2 and
			// eject 3 to 9.
			if (ed.selectCharaList.Count > i)
			{
				// A positive chara_no selects an owned character by its number; otherwise the
				// entry is a material looked up by chara_id and shown with its count num.
				if (ed.selectCharaList[i].chara_no > 0)
				{
					materialList[i].EditUnitData(true, true, false, ed.GetPlayerCharaData(ed.selectCharaList[i].chara_no),
						false, false, InfiniteScrollItemBase.SortType.Level, null, null, 1);
				}
				else
				{
					// The new CharaData is given only the material's chara_id before it is
					// displayed.
					Net.CharaData _chara = new Net.CharaData();
					_chara.chara_id = ed.GetPlayerMaterialCharaData(ed.selectCharaList[i].chara_id).chara_id;
					materialList[i].EditUnitData(true, true, false, _chara,
						false, false, InfiniteScrollItemBase.SortType.Attribute, null, null, ed.selectCharaList[i].num);
				}
			}
			else
			{
				materialList[i].SetEject(false);
			}
		}

		//ExpUpBoardからコピー
		ExpLabel.text = ed.getMixAddExp.ToString();
	}
}
