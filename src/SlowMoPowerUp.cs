/*
 * A slow-motion pickup that works like LifeUp. When one of six named ball clones first touches it,
 * it plays the pickup sound, calls PlayerScript.SlowMo to start a clock on the SlowMoShower, sets
 * the slowMoShower image fill to full and clears the spawner flag so the next pickup is queued.
 * Any ball contact then hides the sprite and removes the object one second later. The collected
 * flag limits these effects and the burst particle to the first contact.
 */
using UnityEngine;

public class SlowMoPowerUp : MonoBehaviour
{
    PowerUpSpawnScript spawnScript;
    PlayerScript player;
    EnemyScript enemy;
    public ParticleSystem destroyParticle;
    public SpriteRenderer skin;
    bool collected = false;
    AudioManager audioManager;

    private void Start()
    {
        // The first AudioManager found is used; an empty result makes this index throw.
        audioManager = FindObjectsOfType<AudioManager>()[0];
        spawnScript = FindObjectOfType<PowerUpSpawnScript>();
        player = FindObjectOfType<PlayerScript>();
        enemy = FindObjectOfType<EnemyScript>();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Only a ball uses up the pickup; any other collider passes through.
        if (collision.gameObject.GetComponent<BallBehaviour>() == null)
        {
            return;
        }
        if (collision.gameObject.name == "BallLila(Clone)" && !collected)
        {
            audioManager.Play("PickUp");
            player.SlowMo();
            player.slowMoShower.fillAmount = 1;
            spawnScript.powerUpSpawned = false;
        }
        if (collision.gameObject.name == "Ball(Clone)" && !collected)
        {
            audioManager.Play("PickUp");
            player.SlowMo();
            player.slowMoShower.fillAmount = 1;
            spawnScript.powerUpSpawned = false;
        }
        if (collision.gameObject.name == "BallGreen(Clone)" && !collected)
        {
            audioManager.Play("PickUp");
            // The steps come in a different order here than in the other branches, but the result
            // is the same because none of them depends on another.
            spawnScript.powerUpSpawned = false;
            player.SlowMo();
            player.slowMoShower.fillAmount = 1;
        }
        if (collision.gameObject.name == "BallTimeMode(Clone)" && !collected)
        {
            audioManager.Play("PickUp");
            player.SlowMo();
            player.slowMoShower.fillAmount = 1;
            spawnScript.powerUpSpawned = false;
        }
        if (collision.gameObject.name == "BallTimeModeOrange(Clone)" && !collected)
        {
            audioManager.Play("PickUp");
            player.SlowMo();
            player.slowMoShower.fillAmount = 1;
            spawnScript.powerUpSpawned = false;
        }
        if (collision.gameObject.name == "BallTimeModeGreen(Clone)" && !collected)
        {
            audioManager.Play("PickUp");
            player.SlowMo();
            player.slowMoShower.fillAmount = 1;
            spawnScript.powerUpSpawned = false;
        }
        // This is checked before collected is set, so only the first ball contact spawns the
        // burst.
        if (!collected)
        {           
            Instantiate(destroyParticle, transform);
        }
        collected = true;
        skin.enabled = false;
        // The delay is one second here against three in LifeUp; the hidden sprite leaves the child
        // particle playing until then.
        Invoke("LateDestroy", 1.0f);
    }

    void LateDestroy()
    {        
        Destroy(gameObject);
    }

}
