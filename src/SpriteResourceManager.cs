/*
 * Keeps four categories of SpriteStudio data (unit, effect, gimmick, background), each with a
 * queue of pending names and a map of loaded controllers. Callers register names with Add_* and
 * then run LoadAll, or Load_Effect or Load_Bg, as a coroutine. Is* and Get* then answer only from
 * the loaded maps. ListClear drops the unit, effect and gimmick categories while MapListClear
 * drops only backgrounds, so backgrounds survive a ListClear.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SpriteStudioForUnity;
using AssetBundleResource;

/// <summary>
/// バトルで使うスプライトスタジオのデータ（ユニット・エフェクト・ギミック・背景）を読み込んで保持する
/// 使う名前を先に登録し、LoadAll でまとめて読む
/// </summary>
public class SpriteResourceManager : SingleObject<SpriteResourceManager>
{
	private const string cUnitPath = "Sprite/Unit/";
	private const string cEffectPath = "Sprite/Effect/";
	private const string cGimmickPath = "Sprite/Gimmick/";
	private const string cBgPath = "Sprite/Bg/";

	/// <summary>種類ごとの読み込み予定と読み込んだデータ</summary>
	private class Category
	{
		public string path;
		public List<string> loadList = new List<string>();
		public Dictionary<string, SSController> loaded = new Dictionary<string, SSController>();

		public Category(string path) { this.path = path; }

		public void Add(string name)
		{
			// Skips empty names and names already loaded or queued, so each name is fetched at
			// most once until Clear. A name whose load produced null stays in loaded and is never
			// queued again.
			if(string.IsNullOrEmpty(name) || loaded.ContainsKey(name) || loadList.Contains(name)) { return; }
			loadList.Add(name);
		}

		/// <summary>
		/// Uses Unity's implicit bool on the stored controller, so a name that loaded as null
		/// counts as absent even though it has a key.
		/// </summary>
		public bool Is(string name) { return !string.IsNullOrEmpty(name) && loaded.ContainsKey(name) && loaded[name]; }
		public SSController Get(string name) { return Is(name) ? loaded[name] : null; }

		public IEnumerator Load()
		{
			// Names added while loading are picked up by the same pass.
			while(loadList.Count != 0) {
				// Taking from the front keeps registration order, and names appended by a callback
				// during the pass are still loaded.
				string name = loadList[0];
				loadList.RemoveAt(0);
				// The bundle path is the category folder plus the name, for example "Sprite/Unit/"
				// followed by the unit name.
				yield return ABRManager.instance.LoadAssetBundleCoroutine(path + name, name, true, false, true, asset => {
					var go = asset as GameObject;
					SSController ctrl = go ? go.GetComponent<SSController>() : null;
					if(ctrl) { ctrl.name = name; }
					// A null entry is stored too. It marks the name as attempted, so Add will not
					// queue it again.
					loaded[name] = ctrl;
				});
			}
		}

		public void Clear()
		{
			loadList.Clear();
			loaded.Clear();
		}
	}

	private Category unit = new Category(cUnitPath);
	private Category effect = new Category(cEffectPath);
	private Category gimmick = new Category(cGimmickPath);
	private Category bg = new Category(cBgPath);

	/// <summary>データの複製にコントローラを付けて返す</summary>
	public static T CreateControllerObject<T>(SSController ssc) where T : SpriteController
	{
		if(ssc == null) { return null; }
		var go = new GameObject(ssc.name, typeof(T));
		ssc.cachedTransform.parent = go.transform;
		ssc.cachedTransform.localPosition = Vector3.zero;
		ssc.cachedTransform.localScale = Vector3.one;
		T ctrl = go.GetComponent<T>();
		ctrl.SetRoot(ssc);
		return ctrl;
	}

	public void Add_Unit(string name) { unit.Add(name); }
	public void Add_Effect(string name) { effect.Add(name); }
	public void Add_Gimmick(string name) { gimmick.Add(name); }
	public void Add_Bg(string name) { bg.Add(name); }

	public bool IsUnit(string name) { return unit.Is(name); }
	public bool IsEffect(string name) { return effect.Is(name); }
	public bool IsGimmick(string name) { return gimmick.Is(name); }
	public bool IsBg(string name) { return bg.Is(name); }

	public SSController GetUnit(string name) { return unit.Get(name); }
	public SSController GetEffect(string name) { return effect.Get(name); }
	public SSController GetGimmick(string name) { return gimmick.Get(name); }
	public SSController GetBg(string name) { return bg.Get(name); }

	public IEnumerator Load_Effect() { return effect.Load(); }
	public IEnumerator Load_Bg() { return bg.Load(); }

	public IEnumerator LoadAll()
	{
		// The categories load one after another. A name added to a category after its pass is
		// finished is not loaded by this call.
		yield return unit.Load();
		yield return effect.Load();
		yield return gimmick.Load();
		yield return bg.Load();
	}

	/// <summary>ユニット・エフェクト・ギミックの予定とデータを捨てる</summary>
	public void ListClear()
	{
		unit.Clear();
		effect.Clear();
		gimmick.Clear();
	}

	/// <summary>マップ（背景）の予定とデータを捨てる</summary>
	public void MapListClear()
	{
		bg.Clear();
	}
}
