using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// Each test starts from the scene that the start builds, one frame in; the stand-in's scene is
// shared, so the tests of this one class run one at a time.
public class GameTests : IDisposable
{
	/// <summary>
	/// Collects every "sound: " line from the stub's AudioSource and every Debug.Log line, which
	/// the tests search.
	/// </summary>
	readonly StringWriter speaker = new StringWriter();
	readonly TextWriter console = Console.Out;

	public GameTests()
	{
		Console.SetOut(speaker);
		Program.BuildScene();
		Program.Run(Program.Frame);
		// Seeded after the first frame, so the Start calls have already drawn unseeded numbers;
		// tree placement still varies from run to run.
		UnityEngine.Random.seed = 1;
	}

	public void Dispose()
	{
		Console.SetOut(console);
	}

	/// <summary>
	/// GameObject.Find skips inactive objects, so this gives null once the player has been switched
	/// off.
	/// </summary>
	static GameObject Player { get { return GameObject.Find("Player"); } }

	static GameObject CreaturePrefab { get { return GameObject.Find("Spawner").GetComponent<SpawnScript>().enemyPrefab; } }

	// Puts a creature under Spawner, as SpawnScript does.
	static GameObject Spawn(GameObject prefab, Vector3 position)
	{
		// Instantiate copies the tag, the scale and every component except Transform; setting the
		// parent lets Program.Tagged count the copy.
		GameObject creature = (GameObject)UnityEngine.Object.Instantiate(prefab, position, Quaternion.identity);
		creature.transform.parent = GameObject.Find("Spawner").transform;
		return creature;
	}

	static void MeetFairy()
	{
		// The fairy stands at x 40, so walking toward x 35 for 3.5 s is expected to bring the
		// player near enough to it.
		Program.Command("click 35 0");
		Program.Run(3.5f);
	}

	[Fact]
	public void ClickInsideTheGroundWalksThereAndOutsideIsIgnored()
	{
		Program.Command("click 130 0");
		Program.Run(1);
		Assert.Equal(Vector3.zero, Player.transform.position);
		Program.Command("click -30 20");
		Program.Run(5);
		Assert.InRange(Vector3.Distance(Player.transform.position, new Vector3(-30, 0, 20)), 0, 1);
	}

	[Fact]
	public void ATreePushesThePlayerOutOfItsTenUnits()
	{
		Transform tree = null;
		foreach(Transform t in GameObject.Find("Trees").transform)
			tree = t;
		// Puts the last tree on the player's path; walking to x 30 should stop the player at x 10,
		// ten units short of the tree.
		tree.position = new Vector3(20, 0, 0);
		Program.Command("click 30 0");
		for(int i = 0; i < 150; i++)
		{
			Program.Run(Program.Frame);
			Assert.InRange(Vector3.Distance(tree.position, Player.transform.position), 9.99f, 40);
		}
		Assert.InRange(Player.transform.position.x, 9.9f, 10.1f);
	}

	[Fact]
	public void TreesLineTheBorderKeepClearOfTheSpotsAndSomePlayNowAndThen()
	{
		AudioSource ambient = null;
		// Builds up to 20 fresh scenes until one holds a tree with an AudioSource; !ambient uses
		// Object's bool conversion.
		for(int tries = 0; tries < 20 && !ambient; tries++)
		{
			Program.BuildScene();
			Program.Run(Program.Frame);
			int i = 0;
			foreach(Transform tree in GameObject.Find("Trees").transform)
			{
				Vector3 p = tree.position;
				// The first 120 children are expected on the border, where |x| or |z| is 120; any
				// later ones must keep at least 50 units from each of the three spots.
				if(i++ < 120)
					Assert.True(Math.Abs(Math.Abs(p.x) - 120) < 0.01f || Math.Abs(Math.Abs(p.z) - 120) < 0.01f);
				else
				{
					foreach(string spot in new string[] { "Player", "Fairy", "Goal" })
						Assert.True(Vector3.Distance(p, GameObject.Find(spot).transform.position) >= 50);
				}
				Assert.Equal(tree.audio != null, tree.gameObject.GetComponent<PlayRandomly>() != null);
				if(tree.audio)
					ambient = tree.audio;
			}
			Assert.InRange(i, 120, 220);
		}
		// With no wait between tries the tree may start a clip on any frame; the test gives it up
		// to 2000 frames, or 40 s.
		ambient.gameObject.GetComponent<PlayRandomly>().timeBetweenTries = 0;
		for(int i = 0; i < 2000 && !ambient.isPlaying; i++)
			Program.Run(Program.Frame);
		Assert.Contains("sound: " + ambient.clip.name, speaker.ToString());
	}

	[Fact]
	public void TheFairyUnlocksStonesRemovesTheBagStartsSpawningAndChangesTheMusic()
	{
		Assert.Contains("sound: part1", speaker.ToString());
		MeetFairy();
		// Run(0) steps no frames and only reads the screen.
		Assert.Contains("Stones left: 5", Program.Run(0));
		Assert.Null(GameObject.Find("Bag"));
		Assert.DoesNotContain("sound: part2", speaker.ToString());
		Program.Run(2);
		// The trailing newline keeps a "part2Looped" line from matching.
		Assert.Contains("sound: part2" + Environment.NewLine, speaker.ToString());
		Assert.Single(Program.Tagged("Enemy"));
		Assert.DoesNotContain("part2Looped", speaker.ToString());
		Program.Run(4);
		Assert.Contains("sound: part2Looped", speaker.ToString());
	}

	[Fact]
	public void ACreatureSpawnsEveryTwoSecondsNearThePlayerAndNoMoreThanTen()
	{
		MeetFairy();
		List<GameObject> spawned = new List<GameObject>();
		// Starting two seconds back lets the first creature pass the spacing check.
		float last = Time.time - 2;
		for(int i = 0; i < 1500; i++)
		{
			Program.Run(Program.Frame);
			foreach(GameObject creature in Program.Tagged("Enemy"))
			{
				if(spawned.Contains(creature))
					continue;
				Assert.True(Time.time - last >= 2);
				last = Time.time;
				Vector3 offset = creature.transform.position - Player.transform.position;
				Assert.True(Math.Abs(offset.x) <= 100 && Math.Abs(offset.z) <= 100);
				spawned.Add(creature);
				// Each creature is destroyed as soon as it is seen, yet ten in all are expected
				// over 30 s, so the cap counts spawns, not living creatures.
				UnityEngine.Object.Destroy(creature);
			}
		}
		Assert.Equal(10, spawned.Count);
	}

	[Fact]
	public void CreaturesGrowCloseInAndHitsShrinkThePlayer()
	{
		MeetFairy();
		for(int i = 0; i < 150 && Program.Tagged("Enemy").Count == 0; i++)
			Program.Run(Program.Frame);
		GameObject creature = Program.Tagged("Enemy")[0];
		float start = Vector3.Distance(creature.transform.position, Player.transform.position);
		Program.Run(Program.Frame);
		Assert.InRange(creature.transform.localScale.x, 0.1f, 0.2f);
		Program.Run(1);
		Assert.InRange(creature.transform.localScale.x, 1, 1.1f);
		for(int i = 0; i < 1500 && Vector3.Distance(creature.transform.position, Player.transform.position) > 2; i++)
			Program.Run(Program.Frame);
		Assert.True(start > 2 && Vector3.Distance(creature.transform.position, Player.transform.position) <= 2);
		Program.Run(Program.Frame);
		Assert.True(Player.transform.localScale.x < 1);
	}

	[Fact]
	public void ACreatureThatCanEvolveHitsThriceAContactAndAnEvolvedOneOnce()
	{
		GameObject[] creatures = { CreaturePrefab, CreaturePrefab.GetComponent<EnemyMovement>().evolvedSpecies };
		// The player's scale carries over between the two rounds: 1 − 3 × 0.001 = 0.997 after the
		// first creature's frame, then one more hit of 0.001 gives 0.996.
		float[] scales = { 0.997f, 0.996f };
		for(int i = 0; i < 2; i++)
		{
			GameObject creature = Spawn(creatures[i], Player.transform.position);
			Program.Run(Program.Frame);
			// Switched off after one frame, so only that frame's hits count.
			creature.active = false;
			Assert.Equal(scales[i], Player.transform.localScale.x, 4);
		}
	}

	[Fact]
	public void AStoneLeavesHalfwayThroughTheThrowAndLandsWithAThudOnlyAfterTheFairy()
	{
		Program.Command("throw 20 20");
		Program.Run(1.5f);
		Assert.Empty(Program.Tagged("Stone"));
		MeetFairy();
		Program.Command("throw 20 20");
		// The stub's animation clips last one second, so halfway is 0.5 s, which falls between
		// 0.44 s (22 frames) and 0.52 s (26 frames).
		Program.Run(0.44f);
		Assert.Empty(Program.Tagged("Stone"));
		Program.Run(0.08f);
		GameObject stone = Assert.Single(Program.Tagged("Stone"));
		Assert.DoesNotContain("sound: thud", speaker.ToString());
		Program.Run(1.2f);
		// Two pieces after the split means exactly one thud.
		Assert.Equal(2, speaker.ToString().Split("sound: thud").Length);
		Assert.InRange(Vector3.Distance(stone.transform.position, new Vector3(20, 1, 20)), 0, 0.01f);
		Assert.Contains("Stones left: 4", Program.Run(0));
	}

	[Fact]
	public void OnlyFiveStonesAreThrown()
	{
		MeetFairy();
		for(int i = 0; i < 6; i++)
		{
			Program.Command("throw 20 20");
			Program.Run(1.1f);
		}
		// Six throws are tried, but the Debug.Log line is expected only five times.
		Assert.Equal(5, speaker.ToString().Split("Throwin' a stone").Length - 1);
		Assert.Contains("Stones left: 0", Program.Run(0));
	}

	[Fact]
	public void ThreeCreaturesAtAStoneDoNotMergeAndAFourthMakesAnEvolvedOneThere()
	{
		MeetFairy();
		Program.Command("throw 20 20");
		Program.Run(1.6f);
		GameObject stone = Assert.Single(Program.Tagged("Stone"));
		List<GameObject> four = new List<GameObject>();
		for(int i = 0; i < 4; i++)
		{
			four.Add(Spawn(CreaturePrefab, new Vector3(20, 0, 20)));
			Program.Run(0.1f);
			// The stone should survive three creatures and be gone once the fourth arrives.
			Assert.Equal(i == 3, !stone);
		}
		GameObject evolved = Assert.Single(Program.Tagged("Enemy").FindAll(creature => creature.name == "Evolved"));
		Assert.InRange(Vector3.Distance(evolved.transform.position, new Vector3(20, 0, 20)), 0, 2);
		Program.Run(1);
		Assert.All(four, creature => Assert.False(creature));
		Assert.True(evolved);
	}

	[Fact]
	public void HitsBelowAThirdKillThePlayerAndStopTime()
	{
		GameObject player = Player;
		// Sends Ouch straight to the player, with no creature involved.
		for(int i = 0; i < 701; i++)
			player.SendMessage("Ouch");
		Assert.Null(GameObject.Find("Main Camera"));
		Assert.NotNull(GameObject.Find("Death Camera"));
		Assert.Contains("sound: death", speaker.ToString());
		Assert.DoesNotContain("Death Text", Program.Run(0.9f));
		Assert.Contains("Death Text", Program.Run(0.2f));
		Assert.False(player.active);
		// With timeScale 0, deltaTime is 0, so further frames leave Time.time unchanged.
		Assert.Equal(0, Time.timeScale);
	}

	[Fact]
	public void ReachingTheGoalShowsTheWinTextAndRemovesThePlayer()
	{
		// The goal stands at x −80.
		Program.Command("click -75 0");
		string screen = Program.Run(8);
		Assert.Contains("player gone | creatures 0", screen);
		Assert.Contains("Win Text", screen);
	}

	[Fact]
	public void AStrikeThundersAndFlashesAboveTheAmbientLightThenDecays()
	{
		Light light = GameObject.Find("Lightning").GetComponent<Light>();
		for(int i = 0; i < 700 && !speaker.ToString().Contains("sound: thunder"); i++)
			Program.Run(Program.Frame);
		Assert.Contains("sound: thunder", speaker.ToString());
		float brightest = 0;
		for(int i = 0; i < 150; i++)
		{
			Program.Run(Program.Frame);
			brightest = Math.Max(brightest, light.color.b);
		}
		Assert.True(brightest > RenderSettings.ambientLight.b + 1);
		Program.Run(1);
		Assert.Equal(RenderSettings.ambientLight.b, light.color.b, 2);
	}

	[Fact]
	public void TextsAlignAndTheIntroShowsAfterItsDelayForItsTime()
	{
		Assert.DoesNotContain("Intro Text", Program.Run(0.9f));
		Assert.Contains("Intro Text", Program.Run(0.2f));
		// With the stub's 800 × 600 screen: −300 + 40 = −260.
		Assert.Equal(-Screen.height / 2 + 40, GameObject.Find("Intro Text").guiText.pixelOffset.y);
		Assert.DoesNotContain("Intro Text", Program.Run(5));
		MeetFairy();
		Vector2 offset = GameObject.Find("Stones Text").guiText.pixelOffset;
		// −400 + 10 = −390, and 300 − 10 = 290.
		Assert.Equal(-Screen.width / 2 + 10, offset.x);
		Assert.Equal(Screen.height / 2 - 10, offset.y);
	}
}
