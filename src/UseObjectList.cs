/*
 * Pools components for per-frame reuse: each Get hands out the next pooled item, growing the list
 * through Create when the cursor passes the end, and End hides the untouched tail.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 使い回す表示オブジェクトの置き場。毎フレーム Begin → 必要な数だけ Get → End で、
/// そのフレームに使わなかったものを隠す。足りなければ creator で作って足す。
/// </summary>
public class UseObjectList<T> : IEnumerable<T> where T : Component
{
	public delegate T CreateT();

	/// <summary>新しいオブジェクトの作り方</summary>
	public CreateT creator;

	/// <summary>作ったオブジェクト</summary>
	protected List<T> getList = new List<T>();

	/// <summary>このフレームに Get した数</summary>
	protected int index;

	public int Count { get { return getList.Count; } }

	/// <summary>
	/// 新しいオブジェクトを作る (継承先で初期設定を足す)
	/// </summary>
	protected virtual T Create()
	{
		return creator();
	}

	/// <summary>フレームの始め: 次の Get は先頭から使い回す</summary>
	public virtual void Begin()
	{
		index = 0;
	}

	/// <summary>
	/// 次のオブジェクトを返す。使い回すものが無ければ作る。
	/// </summary>
	public virtual T Get()
	{
		if (index >= getList.Count)
		{
			getList.Add(Create());
		}
		// Items come back as they are, so one hidden by an earlier End stays inactive until the
		// caller activates it.
		return getList[index++];
	}

	/// <summary>フレームの終わり: このフレームに使わなかったものを隠す</summary>
	public virtual void End()
	{
		for (int i = index; i < getList.Count; i++)
		{
			// Unity's bool check skips objects destroyed elsewhere; their entries stay in the
			// list.
			if (getList[i])
			{
				getList[i].gameObject.SetActive(false);
			}
		}
		// With index at Count, a Get before the next Begin creates a new object instead of reusing
		// a hidden one.
		index = getList.Count;
	}

	/// <summary>全て隠す</summary>
	public virtual void DisableObject()
	{
		foreach (T item in getList)
		{
			if (item)
			{
				item.gameObject.SetActive(false);
			}
		}
	}

	/// <summary>全て破棄する</summary>
	public void Destroy()
	{
		foreach (T item in getList)
		{
			if (item)
			{
				Object.Destroy(item.gameObject);
			}
		}
		getList.Clear();
		index = 0;
	}

	public IEnumerator<T> GetEnumerator()
	{
		return getList.GetEnumerator();
	}

	IEnumerator IEnumerable.GetEnumerator()
	{
		return GetEnumerator();
	}
}
