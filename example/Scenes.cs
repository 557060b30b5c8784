using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the game's scenes in code: only the objects that the scripts look up, named and tagged as
/// they expect, with the inspector values that they read. No art: clips and sounds are named
/// placeholders.
/// </summary>
public static class Scenes
{
	/// <summary>Objects kept out of the scene for Instantiate to copy.</summary>
	public static readonly List<GameObject> Prefabs = new List<GameObject>();
	/// <summary>
	/// The route is five points that other objects are placed from by offset, such as the rock, the
	/// zones and the animals, so moving a point moves those objects too.
	/// </summary>
	static readonly Vector3[] wayPoints =
	{
		new Vector3(0, 0.5f, 50), new Vector3(30, 0.5f, 60), new Vector3(40, 0.5f, 90), new Vector3(10, 0.5f, 100), new Vector3(-20, 0.5f, 80)
	};

	public static void Register()
	{
		Engine.Scenes["Loading"] = Loading;
		Engine.Scenes["MainMenu"] = MainMenu;
		// All three level names run the same builder, so the scenes differ only by the name that
		// gets loaded.
		Engine.Scenes["Forest_Scene"] = Engine.Scenes["Snow_Scene"] = Engine.Scenes["Desert_Scene"] = Game;
	}

	/// <summary>An object of the scene, active or not, or a prefab, by name.</summary>
	public static GameObject Named(string name)
	{
		// Live scene objects come before prefabs, and the first match wins, so with duplicate
		// names the object created first is returned.
		return Engine.All.Concat(Prefabs).FirstOrDefault(o => o.name == name);
	}

	/// <summary>
	/// The position is set before SetParent, so the given position is in world space. Activation
	/// comes last, after the tag and parent are in place.
	/// </summary>
	static GameObject Make(string name, Vector3 position, GameObject parent = null, string tag = "Untagged", bool active = true)
	{
		GameObject o = new GameObject(name);
		o.tag = tag;
		o.transform.position = position;
		if (parent != null) o.transform.SetParent(parent.transform);
		o.SetActive(active);
		return o;
	}

	static T With<T>(GameObject o) where T : Component { return o.AddComponent<T>(); }

	static BoxCollider Box(GameObject o, Vector3 center, Vector3 size, bool trigger = false)
	{
		BoxCollider box = With<BoxCollider>(o);
		box.center = center;
		box.size = size;
		box.isTrigger = trigger;
		return box;
	}

	static void Loading()
	{
		Image bar = With<Image>(Make("LoadingBar", Vector3.zero));
		bar.fillAmount = 0;
		Loadiing loader = With<Loadiing>(Make("Loader", Vector3.zero));
		loader.loading = bar;
		loader.loadTxt = With<Text>(Make("LoadingText", Vector3.zero));
		loader.speed = 2;
	}

	static void MainMenu()
	{
		// This makes fifteen icons numbered 1 to 15. Each has a disabled Button and a Lock child,
		// which is child 0 of its icon.
		for (int i = 1; i <= 15; i++)
		{
			GameObject icon = Make("LevelIcon" + i, Vector3.zero);
			With<Button>(icon).enabled = false;
			With<LevelIconController>(icon).level = i;
			Make("Lock" + i, Vector3.zero, icon);
		}
	}

	static void Game()
	{
		// Without this, reloading a level would keep the previous build's deer prefab alongside
		// the new one that is added near the end.
		Prefabs.Clear();
		// The box centre is at -0.5 and it is 1 tall, so the ground spans y from -1 to 0 and its
		// top is at y 0.
		Box(Make("Ground", Vector3.zero), new Vector3(0, -0.5f, 0), new Vector3(400, 1, 400));
		GameObject route = Make("Waypoints", Vector3.zero);
		With<WaypointGroup>(route);
		for (int i = 0; i < wayPoints.Length; i++) Make("WayPoint" + i, wayPoints[i], route);
		// The rock sits halfway between WayPoint3 (10, 0.5, 100) and WayPoint4 (-20, 0.5, 80), at
		// (-5, 0.5, 90). Its box runs from 0.25 - 0.75 to 0.25 + 0.75 relative to that point.
		Box(Make("Rock", (wayPoints[3] + wayPoints[4]) / 2, null, "Enivorment"), new Vector3(0, 0.25f, 0), new Vector3(3, 1.5f, 3));

		GameManagerScript manager = With<GameManagerScript>(Make("GUI_Manager", Vector3.zero));
		manager.zoomSlider = With<Slider>(Make("ZoomSlider", Vector3.zero));
		manager.deerImg = Make("DeerImg", Vector3.zero);
		manager.timer = Make("Timer", Vector3.zero);
		With<Text>(manager.timer);
		With<Timer>(manager.timer);
		manager.fire1 = Make("Fire1", Vector3.zero);
		manager.fire2 = Make("Fire2", Vector3.zero);
		manager.holdButton = Make("HoldButton", Vector3.zero);
		manager.pauseButton = Make("PauseButton", Vector3.zero);
		// The action camera and the three panels start inactive; the scripts are the ones that
		// switch them on.
		manager.actionCam = Make("ActionCam", Vector3.zero, null, "Untagged", false);
		With<Camera>(manager.actionCam);
		manager.PauseMenuPanel = Make("PauseMenu", Vector3.zero, null, "Untagged", false);
		With<Animator>(manager.PauseMenuPanel);
		manager.gameOverPanel = Make("GameOverPanel", Vector3.zero, null, "Untagged", false);
		manager.levelCompletePanel = Make("LevelCompletePanel", Vector3.zero, null, "Untagged", false);
		manager.musicButton2 = Make("MusicButton", Vector3.zero);
		manager.musicOff = Make("MusicOff", Vector3.zero);
		manager.musicOn = Make("MusicOn", Vector3.zero, null, "Untagged", false);

		GameObject levelObject = Make("LevelManager", Vector3.zero);
		LevelManager levels = With<LevelManager>(levelObject);
		GameObject briefing = Make("Briefing", Vector3.zero);
		levels.canvas = With<Canvas>(briefing);
		levels.canvas.enabled = false;
		With<TextTyper>(levelObject).text = With<Text>(Make("BriefingText", Vector3.zero, briefing));
		levels.remainingDeers = With<Text>(Make("RemainingText", Vector3.zero));
		// This gives fifteen values, 60, 70 and so on up to 200, one for each level index from 0
		// to 14.
		levels.timers = Enumerable.Range(0, 15).Select(i => 60f + 10 * i).ToArray();
		// There are fourteen spawn points, Spawn1 to Spawn14, at x = 2i: Spawn1 is at (2, 1.5, 0)
		// and Spawn14 at (28, 1.5, 0).
		levels.spawnPoint = Enumerable.Range(1, 14).Select(i => Make("Spawn" + i, new Vector3(i * 2, 1.5f, 0))).ToArray();
		levels.pickup = Make("Pickup", new Vector3(0, 0, -5));
		// LookRotation(right) turns forward to (1, 0, 0), so MoveJeep, once enabled, drives the
		// pickup along +x.
		levels.pickup.transform.rotation = Quaternion.LookRotation(Vector3.right);
		With<MoveJeep>(levels.pickup).enabled = false;
		GameObject[] rifles = Enumerable.Range(1, 4).Select(i => Rifle(i, levels.pickup)).ToArray();
		levels.Sniper1 = rifles[0];
		levels.Sniper2 = rifles[1];
		levels.Sniper3 = rifles[2];
		levels.Sniper4 = rifles[3];
		// finalSniper is the same object as Sniper1, not a fifth rifle.
		levels.finalSniper = rifles[0];
		// These are fifteen inactive level roots; index n - 1 holds level n, which is the indexing
		// FillLevels uses.
		levels.level = Enumerable.Range(1, 15).Select(i => Make("Level" + i, Vector3.zero, null, "Untagged", false)).ToArray();
		FillLevels(levels.level);

		GameObject fader = Make("SceneFader", Vector3.zero);
		With<GUITexture>(fader);
		With<SceneFadeInOut>(fader);
		With<GunTOuch>(Make("GunTouch", Vector3.zero)).speed = 1;
		With<MarkerGroup>(Make("MarkerGroup", Vector3.zero));
		With<AnimalSpawner>(Make("AnimalSpawner", Vector3.zero));
		// The deer is built with no parent and inactive, then KeepOut removes it from the scene
		// list. After that, only Named and Instantiate can reach it.
		Prefabs.Add(Engine.KeepOut(Deer(null, "DeerPrefab", Vector3.zero, false)));
		Box(Make("AS_Bullet", new Vector3(0, 50, -50)), Vector3.zero, new Vector3(0.2f, 0.2f, 0.2f));
	}

	/// <summary>A rifle on the pickup: inactive until LevelManager picks it, with its look point
	/// as child 0.</summary>
	static GameObject Rifle(int i, GameObject pickup)
	{
		// The rifle's world position is 1.5 above the pickup at (0, 0, -5). It is tagged Player
		// and stays inactive until it is chosen.
		GameObject rifle = Make("Sniper" + i, new Vector3(0, 1.5f, -5), pickup, "Player", false);
		Make("LookPoint" + i, new Vector3(0, 1.5f, -5), rifle);
		Gun gun = With<Gun>(rifle);
		// Sniper2 has a single zoom step of 30; the other three rifles have 40, 25 and 15.
		gun.ZoomFOVLists = i == 2 ? new float[] { 30 } : new float[] { 40, 25, 15 };
		gun.crosshairImg = Make("Crosshair" + i, Vector3.zero, rifle);
		With<Camera>(rifle);
		With<SelfDamage>(rifle);
		return rifle;
	}

	static void FillLevels(GameObject[] level)
	{
		// Levels 1, 2, 5, 6, 9 and 10 each get four walking deer, 3 to the right of WayPoint0 to
		// WayPoint3 and 0.5 lower, so their feet are at y 0. For example, Deer1_0 is at (3, 0,
		// 50).
		foreach (int n in new[] { 1, 2, 5, 6, 9, 10 })
			for (int i = 0; i < 4; i++) Deer(level[n - 1], "Deer" + n + "_" + i, wayPoints[i] + new Vector3(3, -0.5f, 0), false);

		// Level 3 is the prey level: one deer tagged "prey" and three wolves with their prey flag
		// set.
		GameObject prey = Make("PreyDeer", new Vector3(20, 0, 70), level[2], "prey");
		Make("PreyLookPoint", new Vector3(20, 1, 70), prey);
		Clips(prey, "death");
		With<AudioSource>(prey).clip = new AudioClip("deerDeath");
		With<AnimalPrey>(prey);
		Box(prey, new Vector3(0, 1, 0), new Vector3(1, 2, 2));
		// The second box is an 8 by 8 trigger around the 1 by 2 solid body, so DeerTriggered can
		// react when something comes near.
		Box(prey, new Vector3(0, 1, 0), new Vector3(8, 2, 8), true);
		With<DeerTriggered>(prey);
		Vector3[] wolves = { new Vector3(-40, 0, 60), new Vector3(-10, 0, 120), new Vector3(-60, 0, 100) };
		for (int i = 0; i < 3; i++) Predator<WolfMovement>(level[2], "Wolf" + (i + 1), wolves[i]).prey = true;

		// Levels 4, 8 and 12 each get three lions, 4 to the left of WayPoint0 to WayPoint2.
		foreach (int n in new[] { 4, 8, 12 })
			for (int i = 0; i < 3; i++) Predator<LoinMovement>(level[n - 1], "Lion" + n + "_" + i, wayPoints[i] + new Vector3(-4, -0.5f, 0));

		// Level 7 has a trigger zone at WayPoint1 and three running deer at x -10, -14 and -18.
		GameObject escape = Make("EscapeZone", wayPoints[1], level[6]);
		With<GameOverTrigger>(escape);
		Box(escape, Vector3.zero, new Vector3(4, 3, 4), true);
		for (int i = 0; i < 3; i++) Deer(level[6], "RunningDeer" + i, new Vector3(-10 - 4 * i, 0, 40), true);

		// Level 11 has three beasts; only Beast0 and Beast1 are wild.
		for (int i = 0; i < 3; i++) Predator<AnimalMovement>(level[10], "Beast" + i, wayPoints[i] + new Vector3(4, -0.5f, 4)).wild = i < 2;
		for (int i = 0; i < 4; i++) Predator<WolfMovement>(level[12], "Wolf13_" + i, wayPoints[i] + new Vector3(-4, -0.5f, 4));

		// Level 14 has five deer stored in GameOverTrigger10.deers in order; only ReleasedDeer0
		// starts active.
		GameObject release = Make("ReleaseZone", wayPoints[1], level[13]);
		Box(release, Vector3.zero, new Vector3(4, 3, 4), true);
		With<GameOverTrigger10>(release).deers = Enumerable.Range(0, 5)
			.Select(i => Deer(level[13], "ReleasedDeer" + i, new Vector3(-30 - 4 * i, 0, 30), true, i == 0)).ToArray();

		Predator<WolfMovement>(level[14], "Wolf15", wayPoints[0] + new Vector3(-4, -0.5f, 0));
		BearMovement bear = Predator<BearMovement>(level[14], "Bear15", wayPoints[1] + new Vector3(-4, -0.5f, 0));
		// The claw is a child of the bear, 1 up and 1 toward +z from it, and is inactive until
		// switched on.
		bear.attackCollider = Make("BearClaw", bear.transform.position + new Vector3(0, 1, 1), bear.gameObject, "Untagged", false);
		Box(bear.attackCollider, Vector3.zero, new Vector3(1, 1, 1), true);
		Predator<LoinMovement>(level[14], "Lion15", wayPoints[2] + new Vector3(-4, -0.5f, 0));
		Predator<AnimalMovementFree>(level[14], "FreeBeast15", wayPoints[3] + new Vector3(-4, -0.5f, 0));
	}

	static void Clips(GameObject o, params string[] names)
	{
		Animation clips = With<Animation>(o);
		foreach (string name in names)
		{
			// Clips named roar or death, or containing "ttack" (attack, attack2, preyAttack), play
			// once; every other clip loops. Death is 2 long and the rest are 1.
			bool once = name == "roar" || name == "death" || name.Contains("ttack");
			clips.AddClip(name, name == "death" ? 2 : 1, once ? WrapMode.Once : WrapMode.Loop);
		}
	}

	/// <summary>A body that walks on the ground: a character controller whose feet are at its
	/// position.</summary>
	static GameObject Body(GameObject level, string name, Vector3 position, bool active = true)
	{
		// Every body is tagged Target. The controller's centre is 1 up, so the given position is
		// where the feet are.
		GameObject o = Make(name, position, level, "Target", active);
		With<CharacterController>(o).center = new Vector3(0, 1, 0);
		return o;
	}

	static GameObject Deer(GameObject level, string name, Vector3 position, bool running, bool active = true)
	{
		GameObject o = Body(level, name, position, active);
		Clips(o, "walk", "idle", "Run");
		DeerMovement deer = With<DeerMovement>(o);
		deer.moveSpeed = 1.5f;
		deer.runSpeed = 5;
		deer.running = running;
		deer.minDist = 2;
		deer.DistanceToGround = 1;
		deer.walkPose = "walk";
		deer.IdlePose1 = deer.IdlePose2 = "idle";
		return o;
	}

	static T Predator<T>(GameObject level, string name, Vector3 position) where T : MonoBehaviour
	{
		GameObject o = Body(level, name, position);
		Clips(o, "walk", "idle", "Run", "roar", "attack", "attack2", "preyAttack");
		AudioClip[] sounds = { new AudioClip("roar"), new AudioClip("bite") };
		// With dynamic, one builder can set like-named fields on unrelated scripts. A script that
		// lacks any of the fields set below throws a binder error at that line.
		dynamic m = With<T>(o);
		With<AudioSource>(o);
		m.moveSpeed = 2f;
		m.runSpeed = 6f;
		m.minDist = 2f;
		m.DistanceToGround = 1f;
		m.walkPose = "walk";
		m.IdlePose = new[] { "idle" };
		m.attackAnimations = new[] { "attack", "attack2" };
		m.preyAttackAnim = "preyAttack";
		m.chaseDistance = 25f;
		m.attackDistance = 2.5f;
		m.preyAttackDist = 3.5f;
		m.attackTime = 1.5f;
		m.playerDamage = 20f;
		// The sound field is chosen by script type: wolfSounds for wolves, loinSounds for bears
		// and lions, and animalSounds for the rest.
		if (m is WolfMovement) m.wolfSounds = sounds;
		else if (m is BearMovement || m is LoinMovement) m.loinSounds = sounds;
		else m.animalSounds = sounds;
		return (T)m;
	}
}
