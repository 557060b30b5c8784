/*
 * Ends the game when a Target collider stays in this trigger for five seconds of contact; any exit
 * resets the count.
 */
using UnityEngine;

public class DeerTriggered : MonoBehaviour {
	double time;
	bool once;

	void OnTriggerStay (Collider col)
	{
			if (col.gameObject.tag == "Target") {
			time += Time.deltaTime * 2;

			if (time >= 10 && !once) {
				GetComponent<Animation> ().Play ("death");
				once = true;

				GameManagerScript.Instance.GameOver ();
			}
		}
	}

	void OnTriggerExit ()
	{
		time = 0;
	}
}
