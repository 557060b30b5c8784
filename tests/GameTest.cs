using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from a reset stand-in, seeded, with the example's scenes.</summary>
public abstract class GameTest
{
	protected GameTest()
	{
		Engine.Reset(1);
		Scenes.Register();
	}

	protected static GameObject O(string name) { return Scenes.Named(name); }
	protected static T C<T>(string name) where T : class { return O(name).GetComponent<T>(); }
	protected static int Printed(string line) { return Engine.Output.Count(l => l == line); }
	protected static bool Active(string name) { return O(name).activeInHierarchy; }
	protected static float Health { get { return GameObject.FindWithTag("Player").GetComponent<SelfDamage>().health; } }
	protected static GameManagerScript Manager { get { return GameManagerScript.Instance; } }

	/// <summary>Opens level n's scene with the rifle picked, after its first frame.</summary>
	protected static void Level(int n, int sniper = 1)
	{
		PlayerPrefs.SetInt("StartDeerlevel", n);
		PlayerPrefs.SetInt("Sniper", sniper);
		SceneManager.LoadScene("Forest_Scene");
		Engine.Frame();
	}

	/// <summary>Level n after the briefing's Play button.</summary>
	protected static void Play(int n, int sniper = 1)
	{
		Level(n, sniper);
		Manager.InstructionPlay();
		Engine.Frame();
	}

	/// <summary>Level 3 with Wolf1, a Target, standing idle inside the prey deer's trigger.</summary>
	protected static void IdleWolfInThePreysTrigger()
	{
		Play(3);
		WolfMovement wolf = C<WolfMovement>("Wolf1");
		wolf.prey = false;
		wolf.idle = true;
		Move("Wolf1", 24, 0, 70);
	}

	protected static void Move(string name, float x, float y, float z) { O(name).transform.position = new Vector3(x, y, z); }

	/// <summary>After its roar, a predator that reaches the player bites once, then again
	/// attackTime (1.5 s) later with a follow-up attack, 20 damage each.</summary>
	protected static void BitesOnceThenAgain(string name)
	{
		Engine.Run(3.5f);
		Assert.Equal(new[] { "roar", "bite" }, C<AudioSource>(name).played);
		Assert.Equal(80, Health);
		Engine.Run(1.5f);
		Assert.Equal(new[] { "roar", "bite", "bite" }, C<AudioSource>(name).played);
		Assert.True(C<Animation>(name).IsPlaying("attack2"));
		Assert.Equal(60, Health);
	}

	/// <summary>Lifts a body 3 units and checks that it lands on the ground, then lifts it again and
	/// returns how far it sinks on the next frame: 0 when landing ended the first fall.</summary>
	protected static float SinkAfterASecondLift(string name)
	{
		Transform body = O(name).transform;
		body.position += new Vector3(0, 3, 0);
		Engine.Run(1);
		Assert.Equal(0, body.position.y);
		body.position += new Vector3(0, 3, 0);
		float lifted = body.position.y;
		Engine.Frame();
		return lifted - body.position.y;
	}
}
