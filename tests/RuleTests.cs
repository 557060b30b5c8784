/*
 * xUnit facts that drive the game through the GameTest helpers. Each one sets player prefs or
 * loads a level, advances simulated time with Engine.Run or Engine.Frame, and then asserts on
 * scene names, positions, sounds, prefs and static flags. Tests that loop over levels or animals
 * call Engine.Reset at the start of each pass, so one pass's state cannot leak into the next.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>The rules and branches that the jobs rest on.</summary>
public class RuleTests : GameTest
{
	[Fact]
	public void Loading_MapsEachLevelToItsScene_AndAnyOtherLevelToNone()
	{
		// Indexed by level from 0 to 16. The check uses StartsWith, so the active scene only has
		// to begin with the listed name; level 3, for example, must end in a scene starting with
		// Snow.
		string[] scenes = { "Loading", "Forest", "Forest", "Snow", "Snow", "Desert", "Desert", "Forest", "Forest",
			"Snow", "Snow", "Snow", "Desert", "Desert", "Snow", "Desert", "Loading" };
		for (int level = 0; level <= 16; level++)
		{
			Engine.Reset();
			PlayerPrefs.SetInt("StartDeerlevel", level);
			SceneManager.LoadScene("Loading");
			// Gives the Loading scene 1.5 simulated seconds to switch before the active scene is
			// read.
			Engine.Run(1.5f);
			Assert.StartsWith(scenes[level], SceneManager.GetActiveScene().name);
		}
	}

	[Fact]
	public void LevelSetup_KeepsTheRiflesPlaceInTheJeepLevels()
	{
		Level(12, 4);
		Assert.True(Active("Sniper4"));
		Assert.Equal(-5, O("Sniper4").transform.position.z);
		Assert.Equal(1.5f, O("Sniper4").transform.position.y);
	}

	[Fact]
	public void LevelComplete_UnlocksOnlyForward_AndAddsCoinsEachTime()
	{
		// With 5 already unlocked, completing level 2 twice leaves the unlock at 5 while coins
		// still reach 1000 over the two calls. Only completing level 5 raises the unlock to 6.
		PlayerPrefs.SetInt("DeerLevelCompleted", 5);
		Level(2);
		Manager.LevelComplete();
		Manager.LevelComplete();
		Assert.Equal(5, PlayerPrefs.GetInt("DeerLevelCompleted"));
		Assert.Equal(1000, PlayerPrefs.GetInt("Coins"));
		PlayerPrefs.SetInt("StartDeerlevel", 5);
		Manager.LevelComplete();
		Assert.Equal(6, PlayerPrefs.GetInt("DeerLevelCompleted"));
	}

	[Fact]
	public void GameOver_RunsOnceWhileItsFlagStays_AndReplayClearsIt()
	{
		Play(1);
		C<SelfDamage>("Sniper1").Damage(100);
		// Killing the player and zeroing the timer in the same run must still show the
		// interstitial only once.
		Timer.timeLeft = 0;
		Engine.Run(2);
		Assert.Equal(1, Printed("interstitial shown"));
		Manager.Replay();
		Engine.Run(3);
		Assert.False(SelfDamage.gameOver || Timer.timeOver);
		Assert.False(Active("GameOverPanel"));
		// After Replay the briefing is showing with time paused, so the time scale reads 0.
		Assert.Equal(0, Time.timeScale);
		Assert.StartsWith("Hunt down two deers", C<Text>("BriefingText").text);
	}

	[Fact]
	public void Predators_RoarStandingStill_BeforeTheyRun()
	{
		foreach (string name in new[] { "Wolf15", "Bear15", "Lion15" })
		{
			Engine.Reset();
			Play(15);
			C<MoveJeep>("Pickup").enabled = false;
			Engine.Run(0.2f);
			Vector3 start = O(name).transform.position;
			Move("Sniper1", start.x, 1.5f, start.z - 12);
			Engine.Run(0.9f);
			// For 0.9 s after the player comes 12 units in front, the predator must stay within
			// 0.01 of its start and be roaring. Half a second later it must be running and have
			// moved more than 1 toward lower z.
			Assert.True(Vector3.Distance(start, O(name).transform.position) < 0.01f);
			Assert.True(C<Animation>(name).IsPlaying("roar"));
			Engine.Run(0.5f);
			Assert.True(C<Animation>(name).IsPlaying("Run"));
			Assert.True(O(name).transform.position.z < start.z - 1);
		}
	}

	[Fact]
	public void Wolf_BitesEveryAttackTime_AndRoarsAgainWhenThePlayerStepsBack()
	{
		Play(3);
		Move("Wolf1", -40, 0, 50);
		Move("Sniper1", -40, 1.5f, 45.5f);
		AudioSource sounds = C<AudioSource>("Wolf1");
		// Steps at most 90 frames until the first bite, so the 4.4 s window starts at a known
		// point. That window must hold exactly two more bites.
		for (int i = 0; i < 90 && !sounds.played.Contains("bite"); i++) Engine.Frame();
		Engine.Run(4.4f);
		Assert.Equal(new[] { "roar", "bite", "bite", "bite" }, sounds.played);
		Assert.Equal(40, Health);
		// Stepping back to z 35, which is 10.5 units further from the wolf, must make it roar
		// again on the very next frame.
		Move("Sniper1", -40, 1.5f, 35);
		Engine.Frame();
		Assert.Equal("roar", sounds.played.Last());
	}

	[Fact]
	public void Wolf_RestsAfterWalkingIntoTheRock_AndStandsWhenIdle()
	{
		Play(13);
		WolfMovement wolf = C<WolfMovement>("Wolf13_0");
		Vector3 rock = O("Rock").transform.position;
		Move("Wolf13_0", rock.x + 3, 0, rock.z + 2);
		wolf.currWayPoint = O("WayPoint4").transform;
		wolf.timethink = 400;
		wolf.state = 0;
		Engine.Run(2);
		Assert.Equal(1, wolf.state);
		wolf.idle = true;
		Vector3 at = wolf.transform.position;
		Engine.Run(1);
		Assert.Equal(at, wolf.transform.position);
	}

	[Fact]
	public void Spawner_ReusesNoWaypointUntilEachIsUsed()
	{
		Play(1);
		AnimalSpawner spawner = C<AnimalSpawner>("AnimalSpawner");
		spawner.SpawnAnimal(O("DeerPrefab"), 2);
		spawner.SpawnAnimal(O("DeerPrefab"), 2);
		Engine.Frame();
		var route = C<WaypointGroup>("Waypoints").wayPoints;
		// Subtracting 1 from the route index gives each deer a slot. The four deer from the two
		// calls must cover slots 0 to 3 with no repeat.
		var used = Engine.All.Where(o => o.name == "DeerPrefab(Clone)").Select(o => route.IndexOf(o.GetComponent<DeerMovement>().currWayPoint) - 1);
		Assert.Equal(new[] { 0, 1, 2, 3 }, used.OrderBy(i => i));
		spawner.SpawnAnimal(O("DeerPrefab"), 1);
		Assert.Equal(7, LevelManager.deers);
	}

	[Fact]
	public void DeerTriggered_StartsAgainWhenTheTargetLeaves()
	{
		IdleWolfInThePreysTrigger();
		Engine.Run(3);
		// Moving the wolf out of the trigger and back restarts it. Game over must therefore not
		// appear 3 s after re-entry, but must appear by 5.2 s.
		Move("Wolf1", 34, 0, 70);
		Engine.Frame();
		Move("Wolf1", 24, 0, 70);
		Engine.Run(3);
		Assert.False(Active("GameOverPanel"));
		Engine.Run(2.2f);
		Assert.True(Active("GameOverPanel"));
	}

	[Fact]
	public void TouchAim_StaysWithinZeroAndOne()
	{
		Level(1);
		GunTOuch touch = C<GunTOuch>("GunTouch");
		// Drags far past either edge must clamp percentage; a leftward drag gives 1 and a
		// rightward drag gives 0.
		Engine.Drag(new Vector2(-5000, 0));
		Engine.Frame();
		Assert.Equal(1, touch.percentage);
		Engine.Drag(new Vector2(5000, 0));
		Engine.Frame();
		Assert.Equal(0, touch.percentage);
	}

	[Fact]
	public void ZoomSlider_IsDisabledForARifleWithOneStep()
	{
		Level(1, 2);
		Assert.Equal(0, C<Slider>("ZoomSlider").maxValue);
		Assert.False(C<Slider>("ZoomSlider").interactable);
	}
}
