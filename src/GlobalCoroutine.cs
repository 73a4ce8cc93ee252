/*
 * Runs coroutines on one lazily created GameObject that is kept across scene loads, so a routine
 * keeps running after the object that started it is destroyed.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// シーンをまたいで動くコルーチン
/// 呼び出し元のオブジェクトが消えても止まらないよう、常駐オブジェクトの上で動かす。
/// </summary>
public class GlobalCoroutine : MonoBehaviour
{
	static GlobalCoroutine _instance;

	public static Coroutine Go(IEnumerator _routine) {
		if (_instance == null) {
			GameObject go = new GameObject("GlobalCoroutine");
			DontDestroyOnLoad(go);
			_instance = go.AddComponent<GlobalCoroutine>();
		}
		return _instance.StartCoroutine(_routine);
	}
}
