/*
 * At start this builds the forest under this object. It places a ring of 120 trees along the edges
 * of a local square, then up to spawnCount trees at random points, skipping any within 50 units of
 * an excluded transform. Some of the random trees get an AudioSource with a random ambient clip
 * plus PlayRandomly, so they sound now and then.
 */
using UnityEngine;

public class TreeSpawner : MonoBehaviour {

	public GameObject[] treePrefabs;
	public int spawnCount = 100;

	public AudioClip[] ambientSounds;
	public float audioSpawnPercentage = 0.02f;

	public Transform[] excludeSpawns;

	// Use this for initialization
	void Start () 
	{
		// update seed so that trees dont repeat same sequence. Not sure why this is necessary
		Random.seed = (int)System.DateTime.Now.Ticks;

		// With the defaults, 100 / (0.02 * 100) = 50, so indices 0 and 50 get sound, 2 of 100. An
		// index that is skipped loses its sound.
		int factor = (int)Mathf.Clamp(spawnCount/(audioSpawnPercentage * 100.0f), 0.0f, spawnCount);
		
		Vector3 [] anchor = new Vector3[4];
		anchor[0] = Vector3.forward * 4 + Vector3.right * 4;
		anchor[1] = -Vector3.forward * 4 + Vector3.right * 4;
		anchor[2] = -Vector3.forward * 4 - Vector3.right * 4;
		anchor[3] = Vector3.forward * 4 - Vector3.right * 4;
		
		Vector3 [] dir = new Vector3[4];
		dir[0] = -Vector3.right;
		dir[1] = Vector3.forward;
		dir[2] = Vector3.right;
		dir[3] = -Vector3.forward;
		
		for(int j = 1; j <= 30; j++)
		{
			for(int i = 0; i < anchor.Length; i++)
			{
				// Each side starts at its corner and steps 8 units along dir over 30 trees, ending
				// at the next corner. For example, side 0 runs from local x,z (4,4) to (-4,4),
				// with up to 4/30 of jitter along the side.
				Vector3 p = anchor[i] + dir[i] * 4 * 2 * (j/30.0f);
				p += dir[i] * Random.Range(-1.0f/30.0f, 1.0f/30.0f) * 4;
			
				GameObject t = Instantiate(treePrefabs[Random.Range(0, treePrefabs.Length)], transform.TransformPoint(p), transform.rotation) as GameObject;
				t.transform.parent = transform;
			}
		}
		
		for(int i = 0; i < spawnCount; i++)
		{
			// The random points span 5 local units either way, so some fall outside the ring at 4.
			Vector3 p = transform.TransformPoint(Vector3.forward * Random.Range(-5f, 5f) + Vector3.right * Random.Range(-5f, 5f));

			bool skip = false;
			for(int j = 0; j < excludeSpawns.Length; ++j)
			{
				if(Vector3.Distance(p, excludeSpawns[j].position) < 50)
				{
					skip = true;
					break;
				}
			}

			if(skip) continue;
			
			GameObject t = Instantiate(treePrefabs[Random.Range(0, treePrefabs.Length)], p, transform.rotation) as GameObject;

			// add some hidden audio buddies
			if(factor > 0 && i % factor == 0)
			{
				AudioSource audio = t.AddComponent(typeof(AudioSource)) as AudioSource;
				if(audio)
				{
					audio.playOnAwake = false;
					audio.clip = ambientSounds[Random.Range(0, ambientSounds.Length)];
					audio.rolloffFactor = 0.25f;
					audio.loop = false;

					t.AddComponent(typeof(PlayRandomly));
				}
			}

			t.transform.parent = transform;
		}
	}
}
