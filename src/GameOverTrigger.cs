/*
 * Ends the game as soon as a Target collider enters this trigger.
 */
using UnityEngine;

public class GameOverTrigger : MonoBehaviour {

	void OnTriggerEnter (Collider col)
	{
			if (col.gameObject.tag == "Target") {
				print ("Game Over func here");
				GameManagerScript.Instance.GameOver ();
			}
	}
}
