/*
 * Spawns the explosion particle prefab parented under the ball transform when called.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public ParticleSystem explosion;
    public Transform ballPos;
    public void InstatiateExplosionInstantiate()
    {
        Instantiate(explosion, ballPos);
    }
}
