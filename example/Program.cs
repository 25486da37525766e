// The start: the host's part that the editor and the engine played. It builds the scene that the
// editor held, runs frames of 0.02 s, takes the player's input as typed commands and prints what the
// screen shows; the stand-in prints the sounds and the log as they happen.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public static class Program
{
	/// <summary>
	/// The length of every frame. Command and Run count whole frames of this size.
	/// </summary>
	public const float Frame = 0.02f;
	static GameObject player;
	static GameObject spawner;
	static Light flash;
	static GameObject[] texts;

	static void Main()
	{
		// The invariant culture makes float.TryParse accept "0.5" and makes ToString("F2") print a
		// point on any machine locale.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		BuildScene();
		string line;
		// Keeps going until the input ends, when ReadLine gives null.
		while((line = Console.ReadLine()) != null)
			Console.WriteLine(Command(line));
	}

	// click X Z, throw X Z or wait S; gives the line that the screen shows after it.
	public static string Command(string line)
	{
		// RemoveEmptyEntries stops repeated spaces from shifting the words.
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		float x = 0, z = 0;
		// TryParse writes x and z only when there are exactly three words; && stops at the first
		// failure.
		bool point = words.Length == 3 && float.TryParse(words[1], out x) && float.TryParse(words[2], out z);
		if(point && words[0] == "click")
			Input.mouseButtonDown = 0;
		else if(point && words[0] == "throw")
			Input.keyDown = KeyCode.Space;
		else if(words.Length == 2 && words[0] == "wait" && float.TryParse(words[1], out x))
			return Run(x);
		else
			return "usage: click X Z | throw X Z | wait S";
		// The stub camera maps screen (x, y) to ground (x, 0, y), so a typed "X Z" lands on ground
		// point (X, 0, Z).
		Input.mousePosition = new Vector3(x, z, 0);
		// A single frame, so the input is seen exactly once.
		return Run(Frame);
	}

	public static string Run(float seconds)
	{
		// Rounds to whole frames: 1.5 s gives 75 frames. Zero or negative seconds step nothing and
		// only report the screen.
		for(int i = (int)Math.Round(seconds / Frame); i > 0; i--)
			Engine.Step(Frame);
		string screen = "t " + Time.time.ToString("F2") + " | player ";
		// Object's bool conversion treats a destroyed player as null, so the line then says
		// "gone".
		screen += player ? player.transform.position + " scale " + player.transform.localScale.x.ToString("F3") : "gone";
		screen += " | creatures " + Tagged("Enemy").Count + " | light " + flash.color;
		foreach(GameObject text in texts)
		{
			// A text shows only when its object is active and its GUIText is enabled.
			if(text.active && text.guiText.enabled)
				screen += " | " + text.guiText.text;
		}
		return screen;
	}

	// The objects of that tag under Spawner: the player, the creatures and the thrown stones.
	public static List<GameObject> Tagged(string tag)
	{
		List<GameObject> found = new List<GameObject>();
		// Only children of Spawner are counted; Transform enumerates a copy of them.
		foreach(Transform t in spawner.transform)
		{
			if(t.gameObject.CompareTag(tag))
				found.Add(t.gameObject);
		}
		return found;
	}

	// The scene that the editor held; the tests build the same one.
	public static void BuildScene()
	{
		Engine.NewScene();
		RenderSettings.ambientLight = new Color(0.2f, 0.2f, 0.2f);
		// The only object tagged MainCamera, so Camera.main finds it while it stays active.
		Make("Main Camera", 0).AddComponent<Camera>().gameObject.tag = "MainCamera";
		GameObject deathCamera = Make("Death Camera", 0, false);
		deathCamera.AddComponent<Camera>();
		GameObject ground = Make("Ground", 0);
		ground.transform.localScale = new Vector3(30, 1, 30);

		GameObject stone = Make("Stone", 0, false);
		stone.tag = "Stone";
		stone.AddComponent<StoneScript>().thud = Clip("thud", 1);
		// The evolved prefab is built first and given to the base creature; it has no further
		// species of its own.
		GameObject creature = Creature("Creature", Creature("Evolved", null));

		spawner = Make("Spawner", 0);
		player = Make("Player", 0);
		player.tag = "Player";
		// Parenting the player to Spawner lets Tagged("Player") find it.
		player.transform.parent = spawner.transform;
		player.AddComponent<Animation>();
		AudioSource footsteps = player.AddComponent<AudioSource>();
		footsteps.clip = Clip("footsteps", 1);
		footsteps.loop = true;
		SpawnScript spawning = spawner.AddComponent<SpawnScript>();
		spawning.enemyPrefab = creature;
		spawning.player = player;

		// The indices 0 to 3 are used below and by Run's screen line.
		texts = new GameObject[] { Text("Stones Text", false), Text("Intro Text", true), Text("Death Text", false), Text("Win Text", false) };
		texts[0].AddComponent<AlignText>();
		// The intro object is active but its text is hidden, so Run prints nothing for it until
		// the GUIText is enabled.
		texts[1].guiText.enabled = false;
		DisplayText intro = texts[1].AddComponent<DisplayText>();
		intro.delay = 1;
		intro.displayTime = 5;

		PlayerMovement movement = player.AddComponent<PlayerMovement>();
		movement.lightPrefab = stone;
		movement.stonesText = texts[0];
		movement.deathCamera = deathCamera;
		movement.deathText = texts[2];
		movement.deathSound = Clip("death", 2);
		movement.winText = texts[3];
		movement.ground = ground.transform;

		GameObject fairy = Make("Fairy", 40);
		fairy.AddComponent<AudioSource>();
		MusicController music = fairy.AddComponent<MusicController>();
		music.player = player.transform;
		music.bag = Make("Bag", 42);
		music.spawnScript = spawner;
		music.part1 = Clip("part1", 60);
		music.part2 = Clip("part2", 4);
		music.part2Looped = Clip("part2Looped", 60);

		GameObject goal = Make("Goal", -80);
		goal.AddComponent<WinCondition>().player = player.transform;

		TreeSpawner trees = Make("Trees", 0).AddComponent<TreeSpawner>();
		// The trees copy the ground's scale of (30, 1, 30).
		trees.transform.localScale = ground.transform.localScale;
		trees.treePrefabs = new GameObject[] { Make("Tree", 0, false) };
		trees.ambientSounds = new AudioClip[] { Clip("owl", 2), Clip("wind", 4) };
		trees.excludeSpawns = new Transform[] { player.transform, fairy.transform, goal.transform };

		GameObject lightning = Make("Lightning", 0);
		flash = lightning.AddComponent<Light>();
		Lightning strikes = lightning.AddComponent<Lightning>();
		// Fills each slot of the array that Lightning already holds, with clips named thunder1,
		// thunder2 and so on.
		for(int i = 0; i < strikes.strikeSound.Length; i++)
			strikes.strikeSound[i] = Clip("thunder" + (i + 1), 3);
	}

	static GameObject Make(string name, float x, bool active = true)
	{
		GameObject obj = new GameObject(name);
		obj.transform.position = new Vector3(x, 0, 0);
		// Inactive objects get no calls and are not found by name, which is what makes an object a
		// prefab here.
		obj.active = active;
		return obj;
	}

	static GameObject Creature(string name, GameObject evolvedSpecies)
	{
		GameObject prefab = Make(name, 0, false);
		prefab.tag = "Enemy";
		prefab.AddComponent<EnemyMovement>().evolvedSpecies = evolvedSpecies;
		prefab.AddComponent<Animation>();
		return prefab;
	}

	// Its text is its name.
	static GameObject Text(string name, bool active)
	{
		GameObject text = Make(name, 0, active);
		text.AddComponent<GUIText>().text = name;
		return text;
	}

	// Placeholder art: a name and a length in seconds.
	static AudioClip Clip(string name, float length)
	{
		AudioClip clip = new AudioClip();
		clip.name = name;
		clip.length = length;
		return clip;
	}
}
