using UnityEngine;

/// <summary>
/// キャラ詳細でキャラの種類 (特性) を押した時に出る吹き出し: 種類ごとに1行 (アイコンと名前) を、上から _cellLength ずつ下げて並べる。
/// </summary>
public class CharaTypePopUp : MonoBehaviour
{
	/// <summary>For quick access to EXTERNAL DATA.</summary>
	public ExternalData ed { get { return SingleObject<ExternalData>.instance; } }

	/// <summary>1行のひな形 (アイコンと名前を持つ)。種類の数だけ複製する</summary>
	public GameObject rowPrefab;
	/// <summary>行を並べる親</summary>
	public Transform rowParent;
	/// <summary>吹き出しの背景 (行の数だけ伸ばす)</summary>
	public UISprite bgSprite;

	/// <summary>
	/// _unit の種類を並べる。種類 0 は空きなので並べない。
	/// </summary>
	public void UnitDataSet(Unit _unit, float _cellLength)
	{
		NGUITools.DestroyChildren(rowParent);

		int row = 0;
		for (int i = 0; i < _unit.charaTypes.Length; i++)
		{
			if (_unit.charaTypes[i] == 0) { continue; }

			UnitTypeData data = ed.GetUnitTypeDataList(_unit.charaTypes[i]);
			GameObject obj = NGUITools.AddChild(rowParent.gameObject, rowPrefab);
			// 行の位置は吹き出しと同じワールドの尺度で下げる
			obj.transform.position = rowParent.position - new Vector3(0f, _cellLength * row, 0f);
			if (data != null)
			{
				obj.GetComponentInChildren<UISprite>().spriteName = data.typeSpriteName;
				obj.GetComponentInChildren<UILabel>().text = ed.GetLanguageData(data.typeName);
			}
			row++;
		}
		bgSprite.height = bgSprite.height * Mathf.Max(1, row);
	}
}
