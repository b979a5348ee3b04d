/*
 * Removes its own game object 1.5 seconds after it starts.
 */
using UnityEngine;

public class DestroyAfterTime : MonoBehaviour
{
    private void Start()
    {
        Invoke("LateDestroy", 1.5f);
    }

    void LateDestroy()
    {
        Destroy(gameObject);
    }
}
