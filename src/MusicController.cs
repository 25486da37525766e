using UnityEngine;

public class MusicController : MonoBehaviour 
{
	private bool checkForTouch = true;

	public Transform player;
	public GameObject bag = null;
	public GameObject spawnScript;

	private bool goToPart2 = false;
	private bool goToPart2Looped = false;
	public AudioClip part1;
	public AudioClip part2;
	public AudioClip part2Looped;
	private float fade = 1.0f;

	void Start () 
	{
		audio.clip = part1;
		audio.loop = true;
		audio.volume = 0.5f;
		audio.Play();
	}

	void Update()
	{
		// Play fairies spell when they get close (hooks the whole sequence)
		if(checkForTouch)
		{
			// Triggers once: stones are unlocked, the bag is removed, spawning starts and the
			// music switches.
			if(Vector3.Distance(transform.position, player.position) < 10f)
			{
				player.gameObject.SendMessage("EnableStones");

				checkForTouch = false;
				goToPart2 = true;
			}
		}

		// Clear bag, sound transition
		if(goToPart2)
		{
			// Clear bag
			if(bag != null)
			{
				Destroy(bag);
				spawnScript.SendMessage("StartSpawning");
				bag = null;
			}

			// Fade to sound transition
			fade -= Time.deltaTime;
			// Lerp uses the already-reduced volume, so it falls faster than linearly over the
			// one-second fade.
			audio.volume = Mathf.Lerp(0.0f, audio.volume, fade);
			if(fade <= 0.0f)
			{
				audio.clip = part2;
				audio.loop = false;
				audio.volume = 1.0f;
				audio.Play();
				goToPart2 = false;
				goToPart2Looped = true;
			}
		}

		// Play the looped type now
		if(goToPart2Looped && !audio.isPlaying)
		{
			audio.clip = part2Looped;
			audio.loop = true;
			audio.Play();
			goToPart2Looped = false;
		}
	}
}
