/*
 * Second, temporary ball spawned by a power-up. It launches to the right and bounces off both
 * paddles by the same offset rule as the main ball, but at a fixed speed. Each player hit pays 1
 * to 5 coins, and every collision costs one hitpoint. At zero hitpoints or on either goal it marks
 * itself destroyed, triggers ballpositionFollower's fake explosion, clears
 * PowerUpSpawnScript.powerUpSpawned and destroys itself, without spawning a replacement.
 */
using UnityEngine;
using UnityEngine.UI;

public class FakeBallBehaviour : MonoBehaviour
{
    private Rigidbody2D rb;
    public Text lebensAnzeige;
    /// <summary>
    /// Unlike the main ball, this speed is never raised on bounces.
    /// </summary>
    [SerializeField] private float speed = 10f;
    public float hitpoints = 30f;
    private Vector2 dir;
    public bool isInEnemyField = false; 
    public bool destroyed = false;
    private ballpositionFollower gameManager;
    public GameObject playerHit;
    public GameObject enemyHit;
    /// <summary>
    /// Found through its own "FakeHitPoint" tag, so it is a separate marker from the main ball's
    /// "HitPoint" one.
    /// </summary>
    private GameObject hitPoint;
    private PowerUpSpawnScript spawnScript;
    private AudioManager audioManager;

    // Start is called before the first frame update
    void Start()
    {
        audioManager = FindObjectsOfType<AudioManager>()[0];
        InitAll();
        rb.velocity = Vector2.right * speed;
        hitPoint = GameObject.FindGameObjectWithTag("FakeHitPoint");
        // The label is set unconditionally, because this ball has no time mode.
        lebensAnzeige.text = hitpoints.ToString();
    }

    // Update is called once per frame
    void Update()
    {
        // Goal hits also set destroyed, so the explosion cannot fire a second time when a goal hit
        // in the same frame also brings the hitpoints to zero.
        if (hitpoints <= 0 && !destroyed)
        {
            destroyed = true;
            gameManager.instantiateFakeBoom();
            spawnScript.powerUpSpawned = false;
            Destroy(gameObject);
        }
    }
    
    private void OnCollisionEnter2D(Collision2D  col)
    {
        if (col.gameObject.name == "Player")
        {
            //Berechnung vom abgelenkten Ball
            float y = hitObject(transform.position, col.transform.position, col.collider.bounds.size.y);
            dir = new Vector2(1, y).normalized;
            // Rounded Random.Range(1f, 5f) pays 1 to 5 coins per player hit.
            col.gameObject.GetComponent<PlayerScript>().increaseCollisionAmount(Mathf.Round(Random.Range(1f, 5f)));
            hitPoint.transform.position = col.GetContact(0).point;
            Instantiate(playerHit, hitPoint.transform);
            HandleBounce(dir);
        }
        
        if (col.gameObject.name == "Enemy")
        {
            //Berechnung vom abgelenkten Ball
            float y = hitObject(transform.position, col.transform.position, col.collider.bounds.size.y);
            dir = new Vector2(-1, -y).normalized;
            HandleBounce(dir);
            hitPoint.transform.position = col.GetContact(0).point;
            Instantiate(enemyHit, hitPoint.transform);
        }

        if (col.gameObject.name == "Goall")
        {
            destroyed = true;
            gameManager.instantiateFakeBoom();
            spawnScript.powerUpSpawned = false;
            Destroy(gameObject);
        }
        
        if (col.gameObject.name == "Goalr")
        {
            destroyed = true;
            gameManager.instantiateFakeBoom();
            spawnScript.powerUpSpawned = false;
            Destroy(gameObject);
        }

        audioManager.Play("BallHit");
        // Runs after every collision, goals included; starting from 30 hitpoints, the ball lasts
        // at most 30 collisions before Update explodes it.
        Damage();
    }

    /// <summary>
    /// Same ratio as in BallBehaviour: a 0.5 offset on a paddle of height 2 gives 0.25.
    /// </summary>
    private float hitObject(Vector2 ballPos, Vector2 hitPos, float hitheight)
    {
        return (ballPos.y - hitPos.y) / hitheight;
    }

    public void HandleBounce(Vector2 dir)
    {
        rb.velocity = dir * speed;
    }

    public void InitAll()
    {
        gameManager = FindObjectOfType<ballpositionFollower>();
        rb = GetComponent<Rigidbody2D>();
        spawnScript = FindObjectOfType<PowerUpSpawnScript>();
    }

    public void Damage()
    {
        hitpoints -= 1;
        lebensAnzeige.text = hitpoints.ToString();
    }
}
