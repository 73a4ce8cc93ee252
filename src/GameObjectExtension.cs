using UnityEngine;

/// <summary>
/// GameObject の生成の手伝い
/// </summary>
public static class GameObjectExtension
{
	/// <summary>
	/// プレハブを _parent の子として生成し (位置 0・回転なし・拡大 1)、その T を返す
	/// </summary>
	public static T Instantiate<T>(GameObject _prefab, Transform _parent) where T : Component
	{
		GameObject obj = (GameObject)Object.Instantiate(_prefab);
		Transform trans = obj.transform;
		trans.parent = _parent;
		trans.localPosition = Vector3.zero;
		trans.localRotation = Quaternion.identity;
		trans.localScale = Vector3.one;
		return obj.GetComponent<T>();
	}
}
