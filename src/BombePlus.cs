/*
 * Power-up. On the first ball contact it asks ballpositionFollower for a second, fake ball, plays
 * the pickup sound and a particle burst, hides its sprite, and destroys itself a second later.
 */
using UnityEngine;

public class BombePlus : MonoBehaviour
{
    private ballpositionFollower ballScript;
    public ParticleSystem destroyParticle;
    public SpriteRenderer skin;
    /// <summary>
    /// Set by the first ball contact; later contacts skip the spawn, sound and particle but still
    /// hide the sprite and schedule LateDestroy.
    /// </summary>
    private bool collected = false;
    private AudioManager audioManager;

    private void Start()
    {
        ballScript = FindObjectOfType<ballpositionFollower>();
        audioManager = FindObjectsOfType<AudioManager>()[0];
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Only a ball uses up the pickup; any other collider passes through.
        if (collision.gameObject.GetComponent<BallBehaviour>() == null)
        {
            return;
        }
        if (collision.gameObject.name == "Ball(Clone)" && !collected)
        {
            // SpawnNewFakeBall does nothing during game over or while a fake ball is already in
            // play, but the pickup sound plays regardless.
            ballScript.SpawnNewFakeBall();
            audioManager.Play("PickUp");
        }
        if (collision.gameObject.name == "BallLila(Clone)" && !collected)
        {
            ballScript.SpawnNewFakeBall();
            audioManager.Play("PickUp");
        }
        if (collision.gameObject.name == "BallGreen(Clone)" && !collected)
        {
            ballScript.SpawnNewFakeBall();
            audioManager.Play("PickUp");
        }
        if (collision.gameObject.name == "BallTimeMode(Clone)" && !collected)
        {
            ballScript.SpawnNewFakeBall();
            audioManager.Play("PickUp");
        }
        if (collision.gameObject.name == "BallTimeModeOrange(Clone)" && !collected)
        {
            ballScript.SpawnNewFakeBall();
            audioManager.Play("PickUp");
        }
        if (collision.gameObject.name == "BallTimeModeGreen(Clone)" && !collected)
        {
            ballScript.SpawnNewFakeBall();
            audioManager.Play("PickUp");
        }

        // This particle plays for the first ball, even when SpawnNewFakeBall spawns nothing.
        if (!collected)
        {
            Instantiate(destroyParticle, transform);
        }
        
        collected = true;
        skin.enabled = false;
        
        // The particle is parented here, so it lasts only until this object is destroyed one
        // second later.
        Invoke("LateDestroy", 1f);
    }

    private void LateDestroy()
    {
        Destroy(gameObject);
    }
}
