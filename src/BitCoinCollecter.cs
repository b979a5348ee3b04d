/*
 * Coin pickup. The first ball entering its trigger pays the player 10 to 50 coins, starts the
 * player's coin particle and resets PowerUpSpawnScript.powerUpSpawned. It then hides its sprite,
 * spawns a burst, and destroys itself one second later.
 */
using UnityEngine;

public class BitCoinCollecter : MonoBehaviour
{
    private PlayerScript player;
    private PowerUpSpawnScript spawnScript;
    private float coinAmount;
    public ParticleSystem destroyParticle;
    public SpriteRenderer skin;
    /// <summary>
    /// Stops a second payout while the object lingers before LateDestroy runs.
    /// </summary>
    private bool collected = false;

    private void Start()
    {
        spawnScript = FindObjectOfType<PowerUpSpawnScript>();
        player = FindObjectOfType<PlayerScript>();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Only a ball uses up the pickup; any other collider passes through.
        if (collision.gameObject.GetComponent<BallBehaviour>() == null)
        {
            return;
        }
        // The six branches differ only in the ball name. A ball with BallBehaviour under another
        // name still uses up the pickup below, but pays nothing.
        if (collision.gameObject.name == "Ball(Clone)" && !collected)
        {
            // Random.Range(1f, 5f) rounded gives 1 to 5, so the award is 10 to 50 in steps of 10;
            // 3.6 rounds to 4, for 40 coins. The values 1 and 5 each cover only half-width
            // intervals, so they come up about half as often.
            coinAmount = 10 * Mathf.Round(Random.Range(1f, 5f));
            player.increaseCollisionAmount(coinAmount);
            player.StartBitcoinparticle();
            spawnScript.powerUpSpawned = false;
        }
        if (collision.gameObject.name == "BallLila(Clone)" && !collected)
        {
            coinAmount = 10 * Mathf.Round(Random.Range(1f, 5f));
            player.increaseCollisionAmount(coinAmount);
            player.StartBitcoinparticle();
            spawnScript.powerUpSpawned = false;
        }
        if (collision.gameObject.name == "BallGreen(Clone)" && !collected)
        {
            coinAmount = 10 * Mathf.Round(Random.Range(1f, 5f));
            player.increaseCollisionAmount(coinAmount);
            player.StartBitcoinparticle();
            spawnScript.powerUpSpawned = false;
        }
        if (collision.gameObject.name == "BallTimeMode(Clone)" && !collected)
        {
            coinAmount = 10 * Mathf.Round(Random.Range(1f, 5f));
            player.increaseCollisionAmount(coinAmount);
            player.StartBitcoinparticle();
            spawnScript.powerUpSpawned = false;
        }
        if (collision.gameObject.name == "BallTimeModeOrange(Clone)" && !collected)
        {
            coinAmount = 10 * Mathf.Round(Random.Range(1f, 5f));
            player.increaseCollisionAmount(coinAmount);
            player.StartBitcoinparticle();
            spawnScript.powerUpSpawned = false;
        }
        if (collision.gameObject.name == "BallTimeModeGreen(Clone)" && !collected)
        {
            coinAmount = 10 * Mathf.Round(Random.Range(1f, 5f));
            player.increaseCollisionAmount(coinAmount);
            player.StartBitcoinparticle();
            spawnScript.powerUpSpawned = false;
        }

        // Reached for every ball contact, so the pickup is used up by the first ball.
        collected = true;
        skin.enabled = false;
        Instantiate(destroyParticle, transform);
        // The one-second delay gives destroyParticle time to play; it is parented to this object
        // and is removed along with it.
        Invoke("LateDestroy", 1f);
    }

    private void LateDestroy()
    {
        Destroy(gameObject);
    }
}
