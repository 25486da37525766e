/*
 * Flies a thrown stone from where it was when Throw was called to the target over one second,
 * playing thud once on arrival.
 */
using UnityEngine;

public class StoneScript : MonoBehaviour 
{
	private Vector3 from;
	private Vector3 dest;
	private float time;
	private bool landed;

	public AudioClip thud;
	public float thudVolume = 0;

	// Use this for initialization
	void Start () {
	
	}

	void Throw(Vector3 pos)
	{
		from = transform.position;
		dest = pos;
		time = 0;
		landed = false;
		thudVolume = 0.5f;
	}

	// Update is called once per frame
	void Update () 
	{
		if(time < 1)
			time += Time.deltaTime;
		else
		{
			if(!landed)
			{
				landed = true;
				AudioSource.PlayClipAtPoint(thud, transform.position, thudVolume);
			}
			time = 1;
		}
		
		float x = (dest.x-from.x) * time + from.x;
		float z = (dest.z-from.z) * time + from.z;
		// This parabola is 0 at time 0 and at time 1 and peaks at 1 at time 0.5. Once scaled, the
		// height goes 1, then 11, then 1, whatever the start or target height.
		float y = -(time * 2 - 1) * (time * 2 - 1) + 1;
		y = 10 * y + 1;
		transform.position = new Vector3(x, y, z);
	}
}
