/*
 * Moves this object to a random height between -5 and 5 at x 0.
 */
using UnityEngine;

public class RandomizeSpawnPoint : MonoBehaviour
{
    public void RandomizeSpawn()
    {
        float y = Random.Range(5.0f, -5.0f);
        gameObject.transform.position = new Vector2(0, y);
    }
}
