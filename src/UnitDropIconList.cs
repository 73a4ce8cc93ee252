using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ユニットアイコンのドロップアイコン
/// </summary>
public class UnitDropIconBase : LanguageUtil
{
	public	UISprite				dropIcon;					//メインアイコン
	public	UILabel					count;						//枚数を表示するラベル
	
	public void Init(int _rare, int _count)
	{
		dropIcon.spriteName					= GameConfig.dropIconList[_rare];
		count.text							= "x" + _count;	
	}
	
	void Start(){}
	void Update(){}
}

/// <summary>
/// ユニットアイコンのドロップアイコンのまとめ
/// </summary>
public class UnitDropIconList : MonoBehaviour
{
	public	GameObject				dropIconPrefab;
	public	UIGrid					uiGrid;
	
	private	List<Transform>			listParents			= new List<Transform>();

	/// <summary>
	/// UIGridに入ってるアイコンの削除
	/// </summary>
	public void ClearGridData()
	{
		for (int i = 0; i < listParents.Count; i++)
		{
			DestroyObject(listParents[i].gameObject);
		}
		listParents.Clear();
	}

	/// <summary>
	/// ドロップアイコンの生成
	/// </summary>
	public void Init(List<int> _rares, List<int> _count)
	{
		ClearGridData();
		
		Transform parentTrans				= null;
		UIGrid uiGrid						= null;
		int index							= 0;
		int iconCount						= 0;
		for (int i = 0; i < _rares.Count; i++)
		{
			// ドロップ数が0の場合
			if (_count[i] < 1) continue;
			// Each group of five placed icons goes into a new horizontal row. The grouping counts
			// only placed icons, so skipped zero counts use up no slots and each row but the last
			// holds five icons.
			int column						= iconCount++ % 5;
			if (column == 0)
			{
				// The previous row's grid is enabled again so it lays out its children. The last
				// row depends only on this.uiGrid being re-enabled after the loop.
				if (uiGrid)
				{
					uiGrid.enabled			= true;
				}
				
				GameObject parentObj		= new GameObject("ParentList" + index);
				parentTrans					= parentObj.transform;
				parentTrans.parent			= this.transform;
				parentTrans.localPosition	= Vector3.zero;
				parentTrans.localScale		= Vector3.one;
				
				listParents.Add(parentTrans);
				
				uiGrid							= parentObj.AddComponent<UIGrid>();
				uiGrid.arrangement				= UIGrid.Arrangement.Horizontal;
				uiGrid.cellWidth				= 100;
				uiGrid.cellHeight				= 100;
				uiGrid.pivot					= UIWidget.Pivot.Center;
			}
			
			UnitDropIconBase prefab			= ResourceManager.CreateObject<UnitDropIconBase>(dropIconPrefab, parentTrans);
			prefab.Init(_rares[i], _count[i]);
		}
		if (this.uiGrid)
		{
			this.uiGrid.enabled				= true;
		}
	}
}
