using UnityEngine;

/// <summary>
/// Carries no data; Start and Update are empty.
/// </summary>
public class FriendInfo : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
}
