/*
 * A health pickup used up by a ball on trigger contact. The ball's lastHitWasPlayer flag picks
 * whether the player or the enemy gains a life; then a pickup sound plays and the spawner's
 * powerUpSpawned flag is cleared so PowerUpSpawnScript queues the next pickup. Six name checks run
 * the same steps for six ball clone names. A ball with any other name still hides the pickup, but
 * heals no one. The collected flag limits healing and the burst particle to the first ball
 * contact, and the object removes itself three seconds after contact.
 */
using UnityEngine;

public class LifeUp : MonoBehaviour
{
    PowerUpSpawnScript spawnScript;
    PlayerScript player;
    EnemyScript enemy;
    public ParticleSystem destroyParticle;
    public SpriteRenderer skin ;
    bool collected = false;
    AudioManager audioManager;

    private void Start()
    {
        // The first AudioManager found is the one used; an empty result makes this index throw.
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
        // Names must match exactly, so a ball with any other name skips healing and goes straight
        // to the hide-and-destroy steps at the end.
        if (collision.gameObject.name == "Ball(Clone)" && !collected)
        {
            BallBehaviour ball = collision.gameObject.GetComponent<BallBehaviour>();
            // This check and the one below cover both values of the flag, so exactly one side is
            // healed for each matching ball.
            if (ball.lastHitWasPlayer)
            {
                // PlayerScript.RegainHealth does nothing at three lives, so a pickup taken at full
                // health is spent with no gain.
                player.RegainHealth();
                print("playerhealed");
            }
            if (!ball.lastHitWasPlayer)
            {
                enemy.RegainHealth();
                print("gegnerhealed");
            }
            
            
            audioManager.Play("PickUp");
            // Clearing this flag makes PowerUpSpawnScript.Update schedule the next spawn five
            // seconds later.
            spawnScript.powerUpSpawned = false;
        }
        // This branch and the ones below repeat the Ball(Clone) steps for the other ball names.
        if (collision.gameObject.name == "BallLila(Clone)" && !collected)
        {
            BallBehaviour ball = collision.gameObject.GetComponent<BallBehaviour>();
            if (ball.lastHitWasPlayer)
            {
                player.RegainHealth();
                print("playerhealed");
            }
            if (!ball.lastHitWasPlayer)
            {
                enemy.RegainHealth();
                print("gegnerhealed");
            }

            audioManager.Play("PickUp");
            spawnScript.powerUpSpawned = false;
        }
        if (collision.gameObject.name == "BallGreen(Clone)" && !collected)
        {
            BallBehaviour ball = collision.gameObject.GetComponent<BallBehaviour>();
            if (ball.lastHitWasPlayer)
            {
                player.RegainHealth();
                print("playerhealed");
            }
            if (!ball.lastHitWasPlayer)
            {
                enemy.RegainHealth();
                print("gegnerhealed");
            }

            audioManager.Play("PickUp");
            spawnScript.powerUpSpawned = false;
        }
        if (collision.gameObject.name == "BallTimeMode(Clone)" && !collected)
        {
            BallBehaviour ball = collision.gameObject.GetComponent<BallBehaviour>();
            if (ball.lastHitWasPlayer)
            {
                player.RegainHealth();
                print("playerhealed");
            }
            if (!ball.lastHitWasPlayer)
            {
                enemy.RegainHealth();
                print("gegnerhealed");
            }
            
            
            audioManager.Play("PickUp");
            spawnScript.powerUpSpawned = false;
        }
        if (collision.gameObject.name == "BallTimeModeOrange(Clone)" && !collected)
        {
            BallBehaviour ball = collision.gameObject.GetComponent<BallBehaviour>();
            if (ball.lastHitWasPlayer)
            {
                player.RegainHealth();
                print("playerhealed");
            }
            if (!ball.lastHitWasPlayer)
            {
                enemy.RegainHealth();
                print("gegnerhealed");
            }

            audioManager.Play("PickUp");
            spawnScript.powerUpSpawned = false;
        }
        if (collision.gameObject.name == "BallTimeModeGreen(Clone)" && !collected)
        {
            BallBehaviour ball = collision.gameObject.GetComponent<BallBehaviour>();
            if (ball.lastHitWasPlayer)
            {
                player.RegainHealth();
                print("playerhealed");
            }
            if (!ball.lastHitWasPlayer)
            {
                enemy.RegainHealth();
                print("gegnerhealed");
            }

            audioManager.Play("PickUp");
            spawnScript.powerUpSpawned = false;
        }
        // This is checked before collected is set below, so the burst spawns only once.
        if (!collected)
        {
            // The particle is parented to the pickup, so it is destroyed together with it.
            Instantiate(destroyParticle, transform);            
        }
        // This runs for every ball contact, the first and any later one.
        collected = true;
        // Only the sprite is hidden, so the child particle keeps playing until LateDestroy removes
        // the object.
        skin.enabled = false;
        Invoke("LateDestroy", 3.0f);
    }

    void LateDestroy()
    {
        Destroy(gameObject);
    }
    
}
