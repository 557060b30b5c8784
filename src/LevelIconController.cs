/*
 * Enables a level button when its level is at most the saved unlocked level, which is read once in
 * Start, and hides the button's first child.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelIconController : MonoBehaviour {
    public int level;
    int n;

	void Start () {
        // Defaults to 1, so with no saved progress only level 1 and below are open.
        n = PlayerPrefs.GetInt("DeerLevelCompleted", 1);
    }
	
	void Update () {
	    if(level<=n)
        {
            this.GetComponent<Button>().enabled=true;
            if (transform.childCount > 0)
            {
                transform.GetChild(0).gameObject.SetActive(false);
            }
        }
        else
        {
            this.GetComponent<Button>().enabled = false;
        }
	}
}
