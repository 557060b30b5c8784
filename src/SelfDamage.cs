using UnityEngine;

/// <summary>
/// The player's health. At 0 or below gameOver is set for GameManagerScript to end the game.
/// </summary>
public class SelfDamage : MonoBehaviour
{
	public float health = 100;
	public static bool gameOver;

	public void Damage (float amount)
	{
		health -= amount;
		if (health <= 0)
		{
			gameOver = true;
		}
	}
}
