/*
 * Spawns balls and produces explosions. instantiateBoom moves this object to the main ball, plays
 * a burst and a sound, damages every paddle within radius, and schedules a new ball four seconds
 * later. instantiateFakeBoom does the same at the fake ball, with no respawn, and frees the
 * fake-ball slot. New balls appear at a randomized spawn point, and the main ball is handed to the
 * enemy; gameOver blocks both kinds of spawn.
 */
using UnityEngine;

public class ballpositionFollower : MonoBehaviour
{
    public GameObject ball;
    public GameObject ball2;
    public GameObject ballPrefab;
    public GameObject fakeBallPrefab;
    /// <summary>
    /// Explosion reach in world units; the default of 20 can be overridden in the Inspector.
    /// </summary>
    [SerializeField] private float radius = 20f;
    public ParticleSystem boom;
    public GameObject spawn;
    private EnemyScript enemy;
    public bool gameOver;
    public AudioManager audioManager;
    /// <summary>
    /// Limits play to one fake ball at a time; only instantiateFakeBoom clears it.
    /// </summary>
    private bool secondBallInGame;


    public void Start()
    {
        ball = GameObject.FindGameObjectWithTag("Ball");
        enemy = FindObjectOfType<EnemyScript>();
    }

    public void instantiateBoom()
    {
        if (ball != null)
        {
            // If the ball is already gone, the explosion happens at this object's last position.
            transform.position = ball.transform.position;
        }

        Instantiate(boom, transform);
        audioManager.Play("BallExplosion");
        Explode();
        // The wait uses scaled time, so SlowMo stretches it.
        Invoke("SpawnNewBall", 4);
    }
    
    public void instantiateFakeBoom()
    {
        if (ball2 != null)
        {
            transform.position = ball2.transform.position;
        }
        audioManager.Play("BallExplosion");
        Instantiate(boom, transform);
        Explode();
        secondBallInGame = false;
    }

    public void SpawnNewBall()
    {
        if (!gameOver)
        {
            spawn.GetComponent<RandomizeSpawnPoint>().RandomizeSpawn();
            // The new ball becomes a child of the spawn object, after RandomizeSpawn has moved it.
            ball = Instantiate(ballPrefab, spawn.transform);
            enemy.SetNewBall(ball);
            print("newballspawnde");
        }
    }

    public void SpawnNewFakeBall()
    {
        if (!gameOver && !secondBallInGame)
        {
            spawn.GetComponent<RandomizeSpawnPoint>().RandomizeSpawn();
            ball2 = Instantiate(fakeBallPrefab, spawn.transform);
            secondBallInGame = true;
            print("newfakeballspawned");
        }
    }

    public void Explode()
    {
        // Collects every 2D collider within radius of this object, and each collider whose object
        // is named "Player" or "Enemy" triggers one Damage call.
        Collider2D[] colliders = Physics2D.OverlapCircleAll(new Vector2(transform.position.x, transform.position.y), radius);

        foreach (Collider2D c in colliders)
        {
            if (c.gameObject.name == "Player")
            {
                c.GetComponent<PlayerScript>().Damage();
                print("autsch");
            }

            if (c.gameObject.name == "Enemy")
            {
                c.GetComponent<EnemyScript>().Damage();
                print("wixxer");
            }
        }
    }
}
