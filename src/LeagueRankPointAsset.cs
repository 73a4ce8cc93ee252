using UnityEngine;



/// <summary>
/// Empty component with no data or behaviour.
/// </summary>
public class LeagueRankPointAsset : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
