/*
 * Drives the main ball. It launches to the right at start, and on each collision it bends its
 * course off the paddle it hits, raises its speed, loses a hitpoint and plays a hit sound. Hitting
 * either goal, or running out of hitpoints outside time mode, marks it destroyed. It then asks
 * ballpositionFollower for the explosion, which damages nearby paddles and queues the next ball,
 * and destroys itself. BallDisapers reads the shared destroyed flag before it spawns a replacement
 * of its own.
 */
using UnityEngine;
using UnityEngine.UI;

public class BallBehaviour : MonoBehaviour
{
    private Rigidbody2D rb;
    private Vector2 dir;
    /// <summary>
    /// Starts at 10 and rises by 1 per collision, up to 30. HandleBounce runs before the increment,
    /// so each raise takes effect from the next bounce.
    /// </summary>
    private float speed = 10f;
    public float hitpoints = 30f;
    public bool isInEnemyField = false; 
    public bool destroyed = false;
    public bool lastHitWasPlayer;
    private ballpositionFollower gameManager;
    public Text lebensAnzeige;
    public GameObject playerHit;
    public GameObject enemyHit;
    private GameObject hitPoint;
    /// <summary>
    /// In time mode the hitpoint countdown, its label and the zero-hitpoint explosion are all
    /// skipped.
    /// </summary>
    public bool timeMode;
    private AudioManager audioManager;
    
    // Start is called before the first frame update
    void Start()
    {
        audioManager = FindObjectsOfType<AudioManager>()[0];
        // InitAll must run first so that rb is set before the launch velocity is assigned.
        InitAll();
        rb.velocity = Vector2.right * speed;
        if (!timeMode)
        {
            lebensAnzeige.text = hitpoints.ToString();
        }
        hitPoint = GameObject.FindGameObjectWithTag("HitPoint");
    }

    // Update is called once per frame
    void Update()
    {
        if (hitpoints <= 0 && !timeMode && !destroyed)
        {
            destroyed = true;
            gameManager.instantiateBoom();
            Destroy(gameObject);
        }
    }
    
    private void OnCollisionEnter2D(Collision2D  col)
    {
        
        if (col.gameObject.name == "Player")
        {
            //Berechnung vom abgelenkten Ball
            float y = hitObject(transform.position, col.transform.position, col.collider.bounds.size.y);
            // x is fixed at +1, so the ball leaves the player moving right; with y = 0.25 the
            // direction is (1, 0.25) normalized, about (0.97, 0.24).
            dir = new Vector2(1, y).normalized;
            hitPoint.transform.position = col.GetContact(0).point;
            PlayerScript playerScript = col.gameObject.GetComponent<PlayerScript>();
            playerScript.increaseCollisionAmount(Mathf.Round(Random.Range(1f, 5f)));
            playerScript.StartBitcoinparticle();
            Instantiate(playerHit, hitPoint.transform);
            HandleBounce(dir);
            lastHitWasPlayer = true;
        }
        
        if (col.gameObject.name == "Enemy")
        {
            //Berechnung vom abgelenkten Ball
            float y = hitObject(transform.position, col.transform.position, col.collider.bounds.size.y);
            // The ball leaves to the left and the vertical sign is flipped, so a ball striking
            // above the enemy's centre leaves heading downward.
            dir = new Vector2(-1, -y).normalized;
            HandleBounce(dir);
            lastHitWasPlayer = false;
            hitPoint.transform.position = col.GetContact(0).point;
            Instantiate(enemyHit, hitPoint.transform);
        }

        if (col.gameObject.name == "Goall")
        {
            // Set before Destroy so neither Update nor the trigger that fires as the ball leaves the
            // field spawns a second replacement.
            destroyed = true;
            gameManager.instantiateBoom();
            Destroy(gameObject);
        }

        if (col.gameObject.name == "Goalr")
        {
            destroyed = true;
            gameManager.instantiateBoom();
            Destroy(gameObject);
        }

        //erhöhung der Ballgeschwindigkeit mit jedem Bounce
        if (speed < 30)
        {
          // This runs after every collision, goal hits included, so the speed goes 10, 11, … up to
          // 30 and then stays there.
          speed = speed + 1; 
        }

        if (!timeMode)
        {
            // This also runs on goal hits after Destroy was requested, which is possible because
            // Unity carries out Destroy only at the end of the frame.
            Damage();
        }

        audioManager.Play("BallHit");
    }

    /// <summary>
    /// Returns the ball's vertical offset from the paddle centre as a fraction of the paddle
    /// height. A ball at y = 1.5 against a paddle at y = 1 with height 2 gives 0.25, and a
    /// dead-centre hit gives 0, a flat rebound.
    /// </summary>
    private float hitObject(Vector2 ballPos, Vector2 hitPos, float hitheight)
    {
        return (ballPos.y - hitPos.y) / hitheight;
    }

    public void HandleBounce(Vector2 dir)
    {
        // Replaces the velocity outright, so both direction and speed come from this call.
        rb.velocity = dir * speed;
    }

    public void Damage()
    {
        // One hitpoint per collision; when this reaches 0, Update explodes the ball on the
        // following frame.
        hitpoints -= 1;
        lebensAnzeige.text = hitpoints.ToString();
    }
    
    public void InitAll()
    {
        gameManager = FindObjectOfType<ballpositionFollower>();
        rb = GetComponent<Rigidbody2D>();
    }


}
