using UnityEngine;
using System.Collections.Generic;

public class AnimalSpawner : MonoBehaviour
{
    private WaypointGroup waypointGroup;
    private Transform spawnPosition;
    private int spawnPoint;
    private List<int> spawnlist = new List<int>();

    // Use this for initialization
    void Start()
    {
           waypointGroup = FindObjectOfType<WaypointGroup>();
    }

    public void SpawnAnimal(GameObject animal, int quantity)
    {
        for (int i =0; i< quantity;i++)
        {
            spawnPosition = waypointGroup.wayPoints[GetSpawnPoint()];

            // Spawns two units above the waypoint.
            GameObject deer = Instantiate(animal, new Vector3(spawnPosition.position.x, spawnPosition.position.y+2, spawnPosition.position.z), spawnPosition.rotation);
            LevelManager.deers++;
            deer.SendMessage("SetCurrWayPointIndex", waypointGroup.wayPoints.IndexOf(spawnPosition));
        }
    }

    private int GetSpawnPoint()
    {
        // Integer Random.Range excludes its maximum, so indices run 0 to Count-2; with 5
        // waypoints, 0 to 3. Once every one of them is used, they may all be used again.
        if (spawnlist.Count >= waypointGroup.wayPoints.Count-1)
            spawnlist.Clear();
        spawnPoint = Random.Range(0, waypointGroup.wayPoints.Count-1);
        // Redraws until the index was unused by any earlier spawn since the list was cleared.
        if (spawnlist.Contains(spawnPoint))
            return GetSpawnPoint();
        else
        {
            spawnlist.Add(spawnPoint);
            return spawnPoint;
        }
    }
}
