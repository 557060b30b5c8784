/*
 * Prints "prey" when a physics collision involves an object named AS_Bullet.
 */
using UnityEngine;

public class AnimalPrey : MonoBehaviour {
	void Start () {
	
	}
	
	void Update () {
	
	}
	
	void OnCollisionEnter(Collision col)
	{
		if (col.gameObject.name == "AS_Bullet") {
		print ("prey");			}
	
	}
}
