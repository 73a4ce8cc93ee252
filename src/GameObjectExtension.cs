using UnityEngine;

/// <summary>
/// GameObject の小物: プレハブを親の下に生成して部品を取り出す
/// </summary>
public static class GameObjectExtension
{
	/// <summary>
	/// _prefab を _parent の子として生成し (位置 0・拡大 1・親のレイヤー)、T を返す
	/// </summary>
	public static T Instantiate<T>(this GameObject _prefab, Transform _parent) where T : Component
	{
		GameObject obj = Object.Instantiate(_prefab) as GameObject;
		Transform trans = obj.transform;
		trans.parent = _parent;
		trans.localPosition = Vector3.zero;
		trans.localRotation = Quaternion.identity;
		trans.localScale = Vector3.one;
		obj.layer = _parent.gameObject.layer;
		return obj.GetComponent<T>();
	}

	/// <summary>
	/// _obj と子孫すべてのレイヤーを _layer にする
	/// </summary>
	public static void SetLayerRecursively(this GameObject _obj, int _layer)
	{
		_obj.layer = _layer;
		foreach (Transform child in _obj.transform)
		{
			child.gameObject.SetLayerRecursively(_layer);
		}
	}
}
