/*
 * Destroys any Target that enters this trigger and ends the game. Every five seconds it also
 * activates one more deer, counting back from the array's end.
 */
using UnityEngine;

public class GameOverTrigger10 : MonoBehaviour
{
    public GameObject[] deers;
    int i;
    void Start()
    {
        i = 1;
        InvokeRepeating("ActivateDeers", 5, 5);
    }
    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "Target")
        {
            Destroy(col.gameObject);
            GameManagerScript.Instance.GameOver();
        }
    }

    void ActivateDeers()
    {
        if (i < deers.Length)
        {
            // With four deers it activates indices 3, 2 and 1, then stops.
            deers[deers.Length - i].SetActive(true);
            i++;
        }
    }
}
