/*
 * Spawns one random power-up at a random object tagged spawnPoints, first five seconds after start
 * and then five seconds after each pickup clears powerUpSpawned. Update turns the flag back to
 * true as soon as it schedules a spawn, so each clearing queues one spawn.
 */
using UnityEngine;

public class PowerUpSpawnScript : MonoBehaviour
{
    GameObject[] spawnpoints;
    GameObject pointToSpawn;
    GameObject powerUpToSpawn;

    public GameObject[] powerUps;

    public bool powerUpSpawned;
       
    void Start()
    {
        powerUpSpawned = true;
        spawnpoints = GameObject.FindGameObjectsWithTag("spawnPoints");
        Invoke("SpawnPowerUp", 5.0f);
        
    }
    private void Update()
    {
        if (!powerUpSpawned)
        {
            Invoke("SpawnPowerUp", 5.0f);
            powerUpSpawned = true;
        }       
    }
    void SpawnPowerUp()
    {
        CalculatePointToSpawn();
        CalculatePowerUpToSpawn();

        Instantiate(powerUpToSpawn, pointToSpawn.transform);
        
        powerUpSpawned = true;
    }

    void CalculatePointToSpawn()
    {        
        // The integer Random.Range leaves out the upper bound, so i is always a valid index when
        // the list is not empty.
        int i = Random.Range(0, spawnpoints.Length);
        pointToSpawn = spawnpoints[i];
    }
    
    void CalculatePowerUpToSpawn()
    {
        int i = Random.Range(0, powerUps.Length);
        powerUpToSpawn = powerUps[i];
    }

}
