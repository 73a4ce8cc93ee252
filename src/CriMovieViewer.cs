/*
 * Holds a render-queue start value set from code and a lazily cached reference to its own
 * GameObject.
 */
using UnityEngine;

/// <summary>
/// ムービーを画面に重ねて表示するビュー
/// </summary>
public class CriMovieViewer : MonoBehaviour
{
	[System.NonSerialized] public int startingRenderQueue;

	private GameObject _cacheObj;
	public GameObject cacheObj { get { if(_cacheObj == null) { _cacheObj = gameObject; } return _cacheObj; } }
}
