/*
 * AI paddle with its life display. Each frame it reads the tracked ball's height and, while the
 * ball is in its half and it is not stunned, moves vertically toward it; otherwise it holds still.
 * Explosions call Damage, which stuns it for 1.3 s and, outside endless mode, removes a life,
 * updates three life icons through their animators and starts the death animation at zero. In
 * endless mode the icons are hidden and each hit instead pays the player 50 coins.
 * ballpositionFollower hands it each new ball through SetNewBall.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnemyScript : MonoBehaviour
{
    private float speed = 10f;
    private Rigidbody2D rb;
    public GameObject deathParticle;
    private PlayerScript player;
    /// <summary>
    /// Ranges from 0 to 3; Damage lowers it and RegainHealth raises it, never above 3.
    /// </summary>
    private float health = 3;
    public BallBehaviour ball;
    private float yPos;
    public Image life1;
    public Image life2;
    public Image life3;
    public GameEndManager endManager;
    private Animator life1Anim;
    private Animator life2Anim;
    private Animator life3Anim;
    private Animator enemyAnim;
    /// <summary>
    /// False from a hit until SetMayWalkTrue runs 1.3 s later.
    /// </summary>
    private bool mayWalk = true;
    public bool endless;
    private AudioManager audioManager;
    private Color startColor;
    
    void Start()
    {
        audioManager = FindObjectsOfType<AudioManager>()[0];
        InitAnimator();
        InitAll();
        if (!endless)
        {
            // Saves the icons' original tint so RegainHealth can restore it after Damage has
            // turned a lost life white.
            startColor = life1.color;
            // life3 is the first to be lost, so it starts out as the active icon.
            life3Anim.SetBool("isActive", true);
        }
        else
        {
            life1.enabled = false;
            life2.enabled = false;
            life3.enabled = false;
        }
    }

    void Update()
    {
        if (ball != null)
        {
            // If the ball is gone, yPos keeps its last value.
            yPos = ball.transform.position.y;
        }
    
        if (ball.isInEnemyField && mayWalk)
        {
            HandleMovement();
        }
        else
        {
            rb.velocity = Vector2.zero;
        }
        
        if (health == 0 && !endless)
        {
            Die();
        }
    }

    public void HandleMovement()
    {
        //Ballweg.y > Spielfiguren Position.y + 0.2f
        if (yPos >= transform.position.y && yPos - transform.position.y >= 0.2f)
        {
            rb.velocity = new Vector2(0, speed);
        }

        //Ballweg.y < Spielfiguren Position.y - 0.2f
        else if (yPos <= transform.position.y && yPos - transform.position.y <= -0.2f)
        {
            rb.velocity = new Vector2(0, -speed);
        }

        else
        {
            rb.velocity = Vector2.zero;
        }
    }

    public void Damage()
    {
        if (!endless)
        {
            // Velocity is zeroed here, and Update holds it at zero while mayWalk is false.
            rb.velocity = Vector2.zero;
            mayWalk = false;
            health -= 1;
            enemyAnim.SetBool("damaged", true);
            Invoke("SetMayWalkTrue", 1.3f);

            // Lives are lost in the order life3, life2, life1. Each branch marks the lost icon
            // damaged and white and activates the next icon.
            if (health == 2)
            {
                life3Anim.SetBool("damaged", true);
                life3Anim.SetBool("revived", false);
                life2Anim.SetBool("isActive", true);
                life3.color = Color.white;
            }

            else if (health == 1)
            {
                life2Anim.SetBool("revived", false);
                life2Anim.SetBool("damaged", true);
                life1Anim.SetBool("isActive", true);
                life2.color = Color.white;
            }

            else if (health == 0)
            {
                life1Anim.SetBool("revived", false);
                life1Anim.SetBool("damaged", true);
                life1.color = Color.white;
                Die();
            }
        }
        else
        {
            // In endless mode health is never changed, so the enemy cannot die.
            player.increaseCollisionAmount(50);
        }
    }

    public void Die()
    {
        enemyAnim.SetBool("dead", true);
    }

    public void SetNewBall(GameObject objekt)
    {
        ball = objekt.GetComponent<BallBehaviour>();
    }

    private void InitAnimator()
    {
        life3Anim = life3.GetComponent<Animator>();
        life2Anim = life2.GetComponent<Animator>();
        life1Anim = life1.GetComponent<Animator>();
        enemyAnim = GetComponent<Animator>();
    }

    public void SetMayWalkTrue()
    {
        mayWalk = true;
        enemyAnim.SetBool("damaged", false);
    }

    public void HandleDeath()
    {
        audioManager.Play("PlayerExplosion");
        Instantiate(deathParticle, transform);
        // Plays the explosion sound and particle, then calls endManager.Win, which ends the round.
        endManager.Win();
    }

    /// <summary>
    /// Each call restores one life: going from 2 to 3 revives life3, and going from 1 to 2 revives
    /// life2. Going from 0 to 1 changes only the count, with no icon update.
    /// </summary>
    public void RegainHealth()
    {
        if (health < 3)
        {
            health += 1;

            if (health == 3)
            {
                life3Anim.SetBool("revived", true);
                life3Anim.SetBool("isActive", false);
                life2Anim.SetBool("isActive", false);
                life3.color = startColor;
            }
            else if (health == 2)
            {
                life2Anim.SetBool("revived", true);
                life3Anim.SetBool("isActive", false);
                life1Anim.SetBool("isActive", false);
                life2.color = startColor;
            }
        }
    }

    private void InitAll()
    {
        rb = GetComponent<Rigidbody2D>();
        player = FindObjectOfType<PlayerScript>();
    }
}
