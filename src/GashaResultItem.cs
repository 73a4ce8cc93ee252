/*
 * On wake, creates a unit icon under this object and a texture under that icon, then assigns the
 * texture as its iconTexture.
 */
using UnityEngine;

public class GashaResultItem : MonoBehaviour {
	public UISprite sprite;
	public GameObject unitIconBasePrefab;
	public GameObject unitIconTextrueBasePrefab;
	private UnitIconBase unitIconBase;

	void Awake(){
		unitIconBase = ResourceManager.CreateObject<UnitIconBase>(unitIconBasePrefab,transform);
		unitIconBase.iconTexture = ResourceManager.CreateObject<UITexture>(unitIconTextrueBasePrefab, unitIconBase.transform);
	}
}
