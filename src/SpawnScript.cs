/*
 * Waits for the StartSpawning message from MusicController, then spawns up to 10 enemies, one
 * every 2 seconds, scattered around the player. Each enemy is parented to this object, so
 * EnemyMovement treats them as siblings.
 */
using UnityEngine;

public class SpawnScript : MonoBehaviour 
{
	public GameObject enemyPrefab;
	public GameObject player = null;

	private static float SPAWN_RATE = 2;
	private int maxSpawns;
	private int spawnCount;
	private bool spawningActive;
	private float lastSpawn;

	// Use this for initialization
	void Start () 
	{
		maxSpawns = 10;
		spawnCount = 0;
		spawningActive = false;
	}

	void StartSpawning()
	{
		spawningActive = true;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(!spawningActive) return;
		
		// spawn new enemies!
		if (lastSpawn > SPAWN_RATE && player != null && spawnCount < maxSpawns)
		{
			spawnCount++;
			lastSpawn = 0;
			// The int ranges give offsets of -100 to 99 units along x and z.
			GameObject enemy = Instantiate(enemyPrefab, player.transform.position + Vector3.left * Random.Range(-100,100) + Vector3.forward * Random.Range(-100,100), transform.rotation) as GameObject;
			enemy.transform.parent = transform;
		}
		else
		{
			lastSpawn += Time.deltaTime;
		}
	}
}
