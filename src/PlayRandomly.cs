/*
 * Every timeBetweenTries seconds this rolls a 1 percent chance to play the clip, so with 5 s it
 * averages one play per 500 s.
 */
using UnityEngine;

public class PlayRandomly : MonoBehaviour 
{
	public float timeBetweenTries = 5;

	private float timePassed = 0;


	void Start () 
	{
	
	}

	void Update () 
	{
		timePassed += Time.deltaTime;
	
		if(timePassed > timeBetweenTries)
		{
			timePassed = 0;

			float prob = Random.value;
			if((audio) && (!audio.isPlaying) && (prob < 0.01f))
			{
				audio.Play();
			}
		}
	}
}
