/*
 * Sends YouWin to the player once it is within 10 units; after the player is destroyed, the check
 * fails.
 */
using UnityEngine;

public class WinCondition : MonoBehaviour 
{
	public Transform player;

	// Use this for initialization
	void Start () {
	
	}

	void Update()
	{
		if(player && Vector3.Distance(transform.position, player.position) < 10.0f)
		{
			player.gameObject.SendMessage("YouWin");
		}
	}
	
}
