using UnityEngine;

/// <summary>
/// Drives the pickup forward while enabled. LevelManager enables it in the jeep levels.
/// </summary>
public class MoveJeep : MonoBehaviour
{
	public float speed = 3;

	void Update ()
	{
		transform.position += transform.forward * speed * Time.deltaTime;
	}
}
