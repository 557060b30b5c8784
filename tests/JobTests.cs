using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>One test a job of JOBS.md, numbered as there.</summary>
public class JobTests : GameTest
{
	[Fact]
	public void Job01_LoadingScreen()
	{
		PlayerPrefs.SetInt("StartDeerlevel", 3);
		SceneManager.LoadScene("Loading");
		// With StartDeerlevel 3, after 0.3 s the bar must lie between 0.3 and 0.55 and the text
		// must be its rounded percentage, so a fill of 0.42 reads "42%".
		Engine.Run(0.3f);
		Image bar = C<Image>("LoadingBar");
		Assert.InRange(bar.fillAmount, 0.3f, 0.55f);
		Assert.Equal(Mathf.Round(bar.fillAmount * 100) + "%", C<Text>("LoadingText").text);
		Assert.Equal(0, Printed("interstitial shown"));
		// The interstitial must appear between 0.3 s and 0.6 s, and level 3 must end up in
		// Snow_Scene within 1.6 s in all.
		Engine.Run(0.3f);
		Assert.Equal(1, Printed("interstitial shown"));
		Engine.Run(1);
		Assert.Equal("Snow_Scene", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void Job02_LevelSelectIcons()
	{
		// With three levels completed, icon 3 is the last one unlocked: its button is enabled and
		// its lock hidden, while icon 4 stays disabled behind its lock.
		PlayerPrefs.SetInt("DeerLevelCompleted", 3);
		SceneManager.LoadScene("MainMenu");
		Engine.Frame();
		Assert.True(C<Button>("LevelIcon3").enabled);
		Assert.False(Active("Lock3"));
		Assert.False(C<Button>("LevelIcon4").enabled);
		Assert.True(Active("Lock4"));
	}

	[Fact]
	public void Job03_LevelSetup()
	{
		// Level 6 with rifle 2 must set four deers, start the timer just under 110 s after one
		// frame and put Sniper2 within 0.2 of Spawn6.
		Level(6, 2);
		Assert.Equal(4, LevelManager.deers);
		Assert.InRange(Timer.timeLeft, 109, 110);
		Assert.True(C<Canvas>("Briefing").enabled);
		Assert.True(Active("Sniper2"));
		Assert.False(Active("Sniper1"));
		Assert.True(Vector3.Distance(O("Spawn6").transform.position, O("Sniper2").transform.position) < 0.2f);
		Assert.True(C<MoveJeep>("Pickup").enabled);
		Engine.Run(3);
		Assert.Equal("Hunt down four deers by shooting from the moving safari jeep.", C<Text>("BriefingText").text);
		// Level 10 gets 150 s, against 110 s for level 6.
		Level(10);
		Assert.InRange(Timer.timeLeft, 149, 150);
	}

	[Fact]
	public void Job04_LevelProgress()
	{
		Level(1);
		Assert.Equal("2", C<Text>("RemainingText").text);
		Assert.False(Active("Level1"));
		// Level1 stays inactive until the briefing's InstructionPlay; once deers reach zero,
		// completion must come between 1.9 s and 2.1 s later.
		Manager.InstructionPlay();
		Engine.Frame();
		Assert.True(Active("Level1"));
		LevelManager.deers = 0;
		Engine.Run(1.9f);
		Assert.Equal(0, Printed("Level complete"));
		Engine.Run(0.2f);
		Assert.Equal(1, Printed("Level complete"));
		Assert.True(Active("LevelCompletePanel"));
	}

	[Fact]
	public void Job05_LevelTimer()
	{
		Level(1);
		Engine.Run(1);
		Assert.Equal("0:58", C<Text>("Timer").text);
		// Setting 0.5 s left and running a full second must stop the timer at exactly 0, not
		// below, and show the game over panel.
		Timer.timeLeft = 0.5f;
		Engine.Run(1);
		Assert.True(Timer.timeOver);
		Assert.Equal(0, Timer.timeLeft);
		Assert.True(Active("GameOverPanel"));
		Engine.Run(1);
		Assert.Equal(1, Printed("interstitial shown"));
	}

	[Fact]
	public void Job06_PlayerDamage()
	{
		Level(1);
		SelfDamage player = C<SelfDamage>("Sniper1");
		// Damage of 60 leaves 40 with no game over; the next 40 reaches 0, which must end the game
		// within a second with a single interstitial.
		player.Damage(60);
		Engine.Frame();
		Assert.Equal(40, player.health);
		Assert.False(Active("GameOverPanel"));
		player.Damage(40);
		Engine.Run(1);
		Assert.True(SelfDamage.gameOver);
		Assert.True(Active("GameOverPanel"));
		Assert.Equal(1, Printed("interstitial shown"));
	}

	[Fact]
	public void Job07_PauseAndResume()
	{
		Play(1);
		// Escape pauses the game: time stops, the pause menu shows with PauseMenuOff false, the
		// action camera and timer hide, and one interstitial plays.
		Engine.PressKey(KeyCode.Escape);
		Engine.Frame();
		Assert.Equal(0, Time.timeScale);
		Assert.True(Active("PauseMenu"));
		Assert.False(C<Animator>("PauseMenu").GetBool("PauseMenuOff"));
		Assert.False(Active("ActionCam"));
		Assert.False(Active("Timer"));
		Assert.Equal(1, Printed("interstitial shown"));
		Manager.Resume();
		Engine.Frame();
		Assert.Equal(1, Time.timeScale);
		Assert.True(C<Animator>("PauseMenu").GetBool("PauseMenuOff"));
		Assert.True(Active("ActionCam") && Active("Timer") && Active("Crosshair1"));
		// Pausing, replaying and pressing the briefing's Play again must bring the crosshair back.
		Engine.PressKey(KeyCode.Escape);
		Engine.Frame();
		Manager.Replay();
		Engine.Frame();
		Manager.InstructionPlay();
		Engine.Frame();
		Assert.True(Active("Crosshair1"));
	}

	[Fact]
	public void Job08_GameOver()
	{
		Play(1);
		Gun gun = C<Gun>("Sniper1");
		gun.Zooming = true;
		// No frame runs after GameOver, so every effect checked below must happen inside the call
		// itself.
		Manager.GameOver();
		Assert.True(Active("GameOverPanel"));
		Assert.False(Active("ZoomSlider") || Active("Fire1") || Active("ActionCam"));
		Assert.False(gun.Zooming || gun.enabled);
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(1, Printed("interstitial shown"));
	}

	[Fact]
	public void Job09_LevelCompleteFromTheFade()
	{
		PlayerPrefs.SetInt("Coins", 100);
		PlayerPrefs.SetInt("DeerLevelCompleted", 2);
		Play(2);
		// With LevelManager disabled, completion has to come through the fader; the panel must
		// appear between 6.2 s and 7.2 s after Play.
		C<LevelManager>("LevelManager").enabled = false;
		Engine.Run(3);
		LevelManager.deers = 0;
		Engine.Run(3.2f);
		Assert.False(Active("LevelCompletePanel"));
		Engine.Run(1);
		Assert.True(Active("LevelCompletePanel"));
		Assert.InRange(C<SceneFadeInOut>("SceneFader").guiTexture.color.a, 0.7f, 0.8f);
		// 100 coins become 600, a reward of 500, and the completed count rises from 2 to 3.
		Assert.Equal(600, PlayerPrefs.GetInt("Coins"));
		Assert.Equal(3, PlayerPrefs.GetInt("DeerLevelCompleted"));
		Assert.False(Active("DeerImg") || Active("PauseButton"));
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(1, Printed("interstitial shown"));
	}

	[Fact]
	public void Job10_SceneButtons()
	{
		Level(1);
		Manager.Replay();
		// The count of 2 includes the load made by Level itself.
		Assert.Equal(2, Printed("Scene loaded: Forest_Scene"));
		Engine.PressKey(KeyCode.Escape);
		Engine.Frame();
		Manager.Home();
		Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
		// The loading screen with StartDeerlevel 1 leads to Forest_Scene within 2 s.
		SceneManager.LoadScene("Loading");
		Engine.Run(2);
		Assert.Equal("Forest_Scene", SceneManager.GetActiveScene().name);
		Level(1);
		Manager.NextLevel();
		// From level 1, NextLevel leads to MainMenu; this is the second MainMenu load, counting
		// the one made by Home.
		Assert.Equal(2, Printed("Scene loaded: MainMenu"));
	}

	[Fact]
	public void Job11_BriefingButtons()
	{
		Level(1);
		// Time is stopped first so that the test can see InstructionPlay restore timeScale to 1.
		Time.timeScale = 0;
		Manager.InstructionPlay();
		Assert.True(Active("ActionCam"));
		Assert.Equal(1, Time.timeScale);
		Assert.True(LevelManager.levelsActivated);
		Manager.closePanel(O("Briefing"));
		Assert.False(Active("Briefing"));
	}

	[Fact]
	public void Job12_RifleZoom()
	{
		Play(1);
		Slider slider = C<Slider>("ZoomSlider");
		Assert.Equal(2, slider.maxValue);
		Assert.True(slider.interactable);
		// Slider value 2 selects zoom index 2, which must give a field of view of 15 while zooming
		// and 60 otherwise.
		slider.value = 2;
		Manager.ChangeZoom(slider);
		Gun gun = C<Gun>("Sniper1");
		Assert.Equal(2, gun.IndexZoom);
		gun.Zooming = true;
		Engine.Frame();
		Assert.Equal(15, C<Camera>("Sniper1").fieldOfView);
		gun.Zooming = false;
		Engine.Frame();
		Assert.Equal(60, C<Camera>("Sniper1").fieldOfView);
	}

	[Fact]
	public void Job13_MusicToggle()
	{
		Level(1);
		// The first toggle mutes the game (volume 0) and shows MusicOn; the second restores volume
		// 1 and shows MusicOff.
		Manager.MusicToggle();
		Assert.Equal(0, AudioListener.volume);
		Assert.True(Active("MusicOn") && !Active("MusicOff"));
		Manager.MusicToggle();
		Assert.Equal(1, AudioListener.volume);
		Assert.True(Active("MusicOff") && !Active("MusicOn"));
	}

	[Fact]
	public void Job14_PreyKilled()
	{
		Play(3);
		// Placing the prey deer at (-40, 0, 63) must kill it within 0.3 s, without starting the
		// scene fade; the game over panel follows between 0.3 s and 1.6 s.
		Move("PreyDeer", -40, 0, 63);
		Engine.Run(0.3f);
		Assert.True(C<Animation>("PreyDeer").IsPlaying("death"));
		Assert.Equal(new[] { "deerDeath" }, C<AudioSource>("PreyDeer").played);
		Assert.False(C<SceneFadeInOut>("SceneFader").sceneStarting);
		Assert.False(Active("GameOverPanel"));
		Engine.Run(1.3f);
		Assert.True(Active("GameOverPanel"));
	}

	[Fact]
	public void Job15_Wolf()
	{
		Play(3);
		Engine.Run(0.5f);
		Vector3 start = O("Wolf1").transform.position;
		Assert.NotEqual(new Vector3(-40, 0, 60), start);
		// With the player at (-40, 1.5, 45), the wolf must roar and hold still within 0.9 s; it
		// then bites for 20 after 3 s more and again after 1.5 s.
		Move("Sniper1", -40, 1.5f, 45);
		Engine.Run(0.9f);
		Assert.Equal(new[] { "roar" }, C<AudioSource>("Wolf1").played);
		Assert.Equal(start, O("Wolf1").transform.position);
		Engine.Run(3);
		Assert.Equal(80, Health);
		Engine.Run(1.5f);
		Assert.Equal(60, Health);
	}

	[Fact]
	public void Job16_Bear()
	{
		Play(15);
		// The jeep is stopped so that the player stays where the test puts it; BearClaw must
		// appear between 1.9 s and 2.1 s.
		C<MoveJeep>("Pickup").enabled = false;
		Engine.Run(1.9f);
		Assert.False(Active("BearClaw"));
		Engine.Run(0.2f);
		Assert.True(Active("BearClaw"));
		Assert.Equal(0, SinkAfterASecondLift("Bear15"));
		Vector3 bear = O("Bear15").transform.position;
		Move("Sniper1", bear.x + 12, 1.5f, bear.z);
		BitesOnceThenAgain("Bear15");
	}

	[Fact]
	public void Job17_Lion()
	{
		Play(4);
		Engine.Frame();
		LoinMovement lion = C<LoinMovement>("Lion4_0");
		Animation poses = C<Animation>("Lion4_0");
		// An extra looping pose is added, yet with timethink 300 the lion must keep playing "idle"
		// through 30 frames.
		poses.AddClip("idle2", 1, WrapMode.Loop);
		lion.IdlePose = new[] { "idle", "idle2" };
		lion.state = 1;
		lion.timethink = 300;
		for (int i = 0; i < 30; i++)
		{
			Engine.Frame();
			Assert.True(poses.IsPlaying("idle"));
		}
		Move("Sniper1", -4, 1.5f, 38);
		BitesOnceThenAgain("Lion4_0");
	}

	[Fact]
	public void Job18_Animal()
	{
		Play(11);
		Engine.Frame();
		Assert.Equal(0, SinkAfterASecondLift("Beast1"));
		Vector3 start = O("Beast2").transform.position;
		// The offset (6, 11) puts the player about 12.5 units away (the square root of 36 + 121);
		// Beast2 must then run more than 8 units in 2 s without hurting the player.
		Move("Sniper1", start.x + 6, 1.5f, start.z + 11);
		Engine.Run(2);
		Assert.True(C<Animation>("Beast2").IsPlaying("Run"));
		Assert.True(Vector3.Distance(start, O("Beast2").transform.position) > 8);
		Assert.Equal(0, SinkAfterASecondLift("Beast2"));
		Assert.Equal(100, Health);
		Move("Sniper1", 4, 1.5f, 42);
		BitesOnceThenAgain("Beast0");
	}

	[Fact]
	public void Job19_FreeRoamingAnimal()
	{
		Play(15);
		AnimalMovementFree beast = C<AnimalMovementFree>("FreeBeast15");
		Vector3 start = beast.transform.position;
		// Sixty steps of 0.1 s give 6 s in which the beast must walk in state 0 at every step.
		for (int i = 0; i < 60; i++)
		{
			Engine.Run(0.1f);
			Assert.Equal(0, beast.state);
			Assert.True(C<Animation>("FreeBeast15").IsPlaying("walk"));
		}
		Assert.True(Vector3.Distance(start, beast.transform.position) > 8);
		Assert.Equal(0, SinkAfterASecondLift("FreeBeast15"));
		// At (-5, 0, 94) the beast must enter state 1 within 3 s; once Rock is moved far off, it
		// must return to state 0 within 17 s.
		Move("FreeBeast15", -5, 0, 94);
		Engine.Run(3);
		Assert.Equal(1, beast.state);
		Move("Rock", 100, 0, 0);
		Engine.Run(17);
		Assert.Equal(0, beast.state);
		C<MoveJeep>("Pickup").enabled = false;
		Move("Sniper1", beast.transform.position.x, 1.5f, beast.transform.position.z - 12);
		Engine.Run(1);
		Assert.Equal(0, SinkAfterASecondLift("FreeBeast15"));
		// With wild set and the player 2 units away, one bite must come within 0.5 s.
		beast.wild = true;
		Move("Sniper1", beast.transform.position.x, 1.5f, beast.transform.position.z - 2);
		Engine.Run(0.5f);
		Assert.Equal(new[] { "bite" }, C<AudioSource>("FreeBeast15").played);
	}

	[Fact]
	public void Job20_Deer()
	{
		Play(1);
		DeerMovement deer = C<DeerMovement>("Deer1_0");
		// SendMessage passes the boxed index 2; after 0.5 s the current waypoint must be
		// WayPoint3, and the running deer must cover 4 to 5.1 units in one second.
		deer.SendMessage("SetCurrWayPointIndex", 2);
		deer.timethink = 0;
		deer.running = true;
		Engine.Run(0.5f);
		Assert.Equal(O("WayPoint3").transform, deer.currWayPoint);
		Vector3 from = deer.transform.position;
		Engine.Run(1);
		Assert.InRange(Vector3.Distance(from, deer.transform.position), 4, 5.1f);
		Assert.True(C<Animation>("Deer1_0").IsPlaying("Run"));
		Assert.Equal(0, SinkAfterASecondLift("Deer1_0"));
	}

	[Fact]
	public void Job21_DeerUnderAttack()
	{
		IdleWolfInThePreysTrigger();
		// The idle wolf in the prey's trigger must kill the prey between 4.8 s and 5.1 s.
		Engine.Run(4.8f);
		Assert.False(Active("GameOverPanel"));
		Engine.Run(0.3f);
		Assert.True(C<Animation>("PreyDeer").IsPlaying("death"));
		Assert.True(Active("GameOverPanel"));
		Assert.Equal(1, Printed("interstitial shown"));
	}

	[Fact]
	public void Job22_EscapeZone()
	{
		Play(7);
		// In level 7, the game over line must be printed between 8 s and 14 s.
		Engine.Run(8);
		Assert.Equal(0, Printed("Game Over func here"));
		Engine.Run(6);
		Assert.True(Printed("Game Over func here") > 0);
		Assert.True(Active("GameOverPanel"));
	}

	[Fact]
	public void Job23_StaggeredRelease()
	{
		Play(14);
		// ReleasedDeer4 is released between 4.9 s and 5.1 s, and ReleasedDeer3 within 5 s after
		// that.
		Engine.Run(4.9f);
		Assert.False(Active("ReleasedDeer4"));
		Engine.Run(0.2f);
		Assert.True(Active("ReleasedDeer4"));
		Assert.False(Active("ReleasedDeer3"));
		Engine.Run(5);
		Assert.True(Active("ReleasedDeer3"));
		Move("ReleasedDeer3", 30, 0, 60);
		// Two frames are needed because Destroy only queues the object, which is removed at the
		// end of a frame.
		Engine.Frame();
		Engine.Frame();
		Assert.Null(O("ReleasedDeer3"));
		Assert.True(Active("GameOverPanel"));
	}

	[Fact]
	public void Job24_Spawner()
	{
		Play(1);
		C<AnimalSpawner>("AnimalSpawner").SpawnAnimal(O("DeerPrefab"), 3);
		// Level 1 starts with 2 deers, so spawning 3 gives 5.
		Assert.Equal(5, LevelManager.deers);
		Engine.Frame();
		var spawned = Engine.All.Where(o => o.name == "DeerPrefab(Clone)").Select(o => o.GetComponent<DeerMovement>()).ToArray();
		Assert.Equal(3, spawned.Length);
		var route = C<WaypointGroup>("Waypoints").wayPoints;
		foreach (DeerMovement deer in spawned)
		{
			int next = route.IndexOf(deer.currWayPoint);
			Assert.InRange(next, 1, 4);
			// Each clone must stand 2 units above the waypoint before its target, target indices
			// must lie between 1 and 4, and all three must differ.
			Assert.True(Vector3.Distance(route[next - 1].position + new Vector3(0, 2, 0), deer.transform.position) < 0.5f);
		}
		Assert.Equal(3, spawned.Select(d => d.currWayPoint).Distinct().Count());
	}

	[Fact]
	public void Job25_WaypointRoute()
	{
		Level(1);
		Assert.Equal(Enumerable.Range(0, 5).Select(i => O("WayPoint" + i).transform), C<WaypointGroup>("Waypoints").wayPoints);
		Engine.DrawGizmos();
		// A route of five waypoints draws five green spheres and four segments: three green and a
		// red last one from WayPoint3 to WayPoint4.
		Assert.Equal(5, Engine.Output.Count(l => l.StartsWith("gizmo sphere " + Color.green)));
		Assert.Equal(3, Engine.Output.Count(l => l.StartsWith("gizmo line " + Color.green)));
		Assert.Equal(1, Printed("gizmo line " + Color.red + " " + O("WayPoint3").transform.position + " " + O("WayPoint4").transform.position));
		C<WaypointGroup>("Waypoints").drawWaypoints = false;
		// With drawWaypoints off, drawing must add no output lines.
		int lines = Engine.Output.Count;
		Engine.DrawGizmos();
		Assert.Equal(lines, Engine.Output.Count);
	}

	[Fact]
	public void Job26_TouchAim()
	{
		Level(1);
		GunTOuch touch = C<GunTOuch>("GunTouch");
		touch.percentage = 0.25f;
		// Since Screen.height is 1080, a 540-pixel drag is half the screen. The numbers fit a
		// change of minus dx / 1080: a drag of -540 takes 0.25 to 0.75, and a drag of +270 takes
		// it back to 0.5.
		Engine.Drag(new Vector2(-540, 0));
		Engine.Frame();
		Assert.Equal(0.75f, touch.percentage, 3);
		Engine.Drag(new Vector2(270, 0));
		Engine.Frame();
		Assert.Equal(0.5f, touch.percentage, 3);
	}

	[Fact]
	public void Job27_MinimapMarkerGroup()
	{
		Level(1);
		RectTransform rect = C<MarkerGroup>("MarkerGroup").MarkerGroupRect;
		// The marker group's rect must be the object's own transform, which therefore has to be a
		// RectTransform.
		Assert.Same(O("MarkerGroup").transform, rect);
	}

	[Fact]
	public void Job28_PreyHitReport()
	{
		Play(3);
		// A frame with Rock at (20, 1.5, 70) must not print "prey"; a bullet at (20, 1, 70) must
		// print it exactly once within 0.5 s.
		Move("Rock", 20, 1.5f, 70);
		Engine.Frame();
		Assert.Equal(0, Printed("prey"));
		Move("AS_Bullet", 20, 1, 70);
		Engine.Run(0.5f);
		Assert.Equal(1, Printed("prey"));
	}

	[Fact]
	public void Job29_Jeep()
	{
		Level(6);
		Vector3 jeep = O("Pickup").transform.position, rifle = O("Sniper1").transform.position;
		Engine.Run(1);
		// In level 6 the jeep moves 3 units along x per second, and the rifle moves with it.
		Assert.Equal(jeep.x + 3, O("Pickup").transform.position.x, 1);
		Assert.Equal(rifle.x + 3, O("Sniper1").transform.position.x, 1);
		Level(1);
		Engine.Run(1);
		// In level 1 the jeep must stay at (0, 0, -5).
		Assert.Equal(new Vector3(0, 0, -5), O("Pickup").transform.position);
	}

	[Fact]
	public void Job30_SceneFade()
	{
		Level(1);
		SceneFadeInOut fade = C<SceneFadeInOut>("SceneFader");
		// The fader starts almost opaque and must be nearly clear after 3 s; clearing
		// sceneStarting makes it darken past 0.7 within a second.
		Assert.True(fade.guiTexture.color.a > 0.9f);
		Engine.Run(3);
		Assert.True(fade.guiTexture.color.a < 0.05f);
		fade.sceneStarting = false;
		Engine.Run(1);
		Assert.True(fade.guiTexture.color.a > 0.7f);
	}
}
