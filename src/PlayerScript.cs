/*
 * Drives the player paddle and its match state. W and S set a vertical velocity, and Damage and
 * RegainHealth step health and swap the three life icons' animator flags and colours. Coins gained
 * in the match add to collisionAmount, show a brief "+n" popup and, at most once per match, a
 * highscore banner with quarter-speed time. Escape pauses by setting the time scale to zero until
 * Continue or ToMainMenu sets it back to 1, and ToMainMenu adds the match's coins to the saved
 * total. Slow motion is handed to the SlowMoShower found on slowMoShower.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PlayerScript : MonoBehaviour
{
    [SerializeField]
    float speed = 10;
    /// <summary>
    /// Starts at 3 and changes by 1 through Damage and RegainHealth; whole numbers are exact in
    /// float, so the comparisons with 0 to 3 match exactly.
    /// </summary>
    float health = 3;
    /// <summary>
    /// False while the player is stunned after damage; HandleMovement then leaves the zero velocity
    /// that Damage set.
    /// </summary>
    bool mayWalk = true;

    public ParticleSystem bitCoin;

    /// <summary>
    /// Coins collected this match; ToMainMenu adds this to the saved total.
    /// </summary>
    public float collisionAmount;
    /// <summary>
    /// Keeps the last pressed direction between frames: 1 for W, -1 for S, and 0 after either key
    /// is released. With both keys held, S wins because it is checked second.
    /// </summary>
    float direction;
    
    Rigidbody2D rb;

    public Image life1;
    public Image life2;
    public Image life3;
    
    public Image slowMoShower;

    Animator life1Anim;
    Animator life2Anim;
    Animator life3Anim;

   public Animator playerAnimator;
   public Animator coinCounterAnimator;

    public GameObject deathParticle;
    public GameObject pausemenu;
    public GameObject highscoreShower;

    public GameEndManager endManager;

    public Text collisionAmountShower;
    public Text bitcoinAmountShower;

    /// <summary>
    /// The life icon colour from before any damage, restored on healing; Damage turns icons white.
    /// </summary>
    Color startColor;

    bool maySlowMo = false;
    /// <summary>
    /// Once true, increaseCollisionAmount skips the highscore check for the rest of the match.
    /// </summary>
    bool highScoreShown = false;

    SlowMoShower shower;
    AudioManager audioManager;
    public AudioManager highscoreAudio;

    /// <summary>
    /// True while the pause menu is open, so holding Escape does not reopen it every frame.
    /// </summary>
    public bool mainmenuActive;

    private void Start()
    {
        Debug.Log(Application.persistentDataPath);
        startColor = life1.color;
        
        rb = GetComponent<Rigidbody2D>();        
        
        InitAnimator();

        // This must run before SlowMo, which reads shower.
        HandleSlowMo();

        audioManager = FindObjectsOfType<AudioManager>()[0];
    }
    

    void Update()
    {
        if (Input.GetKey(KeyCode.W))
        {  
            direction = 1;
        }
        if (Input.GetKey(KeyCode.S))
        {
            direction = -1;
        }
        // Releasing either key stops movement, even if the other key is still held.
        if (Input.GetKeyUp(KeyCode.W))
        {
            direction = 0;
        }
        if (Input.GetKeyUp(KeyCode.S))
        {
            direction = 0;
        }

        HandleMovement(direction);
      

        // This is checked every frame, so Die keeps setting the dead flag while health is zero.
        if (health == 0)
        {
            Die();
        }
        if (Input.GetKey(KeyCode.Escape) && !mainmenuActive)
        {            
            pausemenu.SetActive(true);
            mainmenuActive = true;
           // A zero time scale also holds pending Invoke calls, such as SetMayWalkTrue, until time
           // runs again.
           Time.timeScale = 0;
        }
    }

    void HandleMovement(float dir)
    {
        if (mayWalk)
        {
            // Only the y part is set, so any horizontal velocity is cleared each frame.
            rb.velocity = new Vector2(0, dir) * speed;
        }
    }

    public void Damage()
    {
        rb.velocity = Vector2.zero;
        mayWalk = false;
        
        health -= 1;

        playerAnimator.SetBool("damaged", true);

        // The stun lasts 1.3 seconds of scaled time, so it lasts longer while slow motion is
        // active.
        Invoke("SetMayWalkTrue", 1.3f);

        // The health left after the decrement picks the icon to dim. Going from 3 to 2 dims life3
        // and marks life2 active; going from 2 to 1 dims life2 and marks life1 active; at 0, life1
        // is dimmed and Die is called.
        switch (health)
        {
            case 2:
                life3Anim.SetBool("damaged", true);
                life3Anim.SetBool("revived", false);
                life2Anim.SetBool("isActive", true);
                life3.color = Color.white;
                break;
            case 1:
                life2Anim.SetBool("damaged", true);
                life2Anim.SetBool("revived", false);
                life1Anim.SetBool("isActive", true);
                life2.color = Color.white;
                break;
            case 0:                
                life1Anim.SetBool("revived", false);
                life1Anim.SetBool("damaged", true);
                life1.color = Color.white;
                Die();
                break;
            // Health below 0 lands here and changes no icon.
            default:
                break;
        }

    }

    public void Die()
    {
        playerAnimator.SetBool("dead", true);
    }

    void InitAnimator()
    {
        life3Anim = life3.GetComponent<Animator>();
        life2Anim = life2.GetComponent<Animator>();
        life1Anim = life1.GetComponent<Animator>();
        playerAnimator = GetComponent<Animator>();

        // Only the top icon starts active; Damage and RegainHealth then move the active flag down
        // and up.
        life3Anim.SetBool("isActive", true);
    }

    public void SetMayWalkTrue()
    {
        mayWalk = true;
        playerAnimator.SetBool("damaged", false);
    }

    public void HandleDeath()
    {
        audioManager.Play("PlayerExplosion");
        Instantiate(deathParticle, this.transform);
        endManager.Lose();
        
    }

    public void RegainHealth()
    {
        if (health < 3)
        {
            health += 1;
            // This mirrors Damage: going from 2 to 3 revives life3 and clears life2's active flag,
            // and going from 1 to 2 revives life2. Going from 0 to 1 falls to default, so life1
            // keeps its damaged look.
            switch (health)
            {
                case 3:
                    life3Anim.SetBool("revived", true);
                    life2Anim.SetBool("isActive", false);
                    life3.color = startColor;
                    break;
                case 2:
                    life2Anim.SetBool("revived", true);
                    life1Anim.SetBool("isActive", false);
                    life2.color = startColor;
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// The first pickup starts clock1. Once clock1 is active, a pickup starts clock2 only if the
    /// secondTimerBuyed key exists; otherwise nothing happens here.
    /// </summary>
    public void SlowMo()
    {
        if (!shower.clock1active)
        {           
            shower.clock1.enabled = true;
            shower.reduceFill();
            shower.clock1active = true;
        }
       else if (shower.clock1active && ES3.KeyExists("secondTimerBuyed"))
        {
            // clock2 is refilled because an earlier run may have drained it.
            shower.clock2.fillAmount = 1;
           shower.clock2.enabled = true;
            shower.reduceFill();
            shower.clock2active = true;
        }

    }
    
    public void HandleSlowMo()
    {
        maySlowMo = false;
        shower = slowMoShower.GetComponent<SlowMoShower>();
    }
    
    public void increaseCollisionAmount(float amount)
    {
        audioManager.Play("CoinCollection");
        collisionAmount += amount;
        collisionAmountShower.text = collisionAmount.ToString();
        HandleCoinShower(amount);
        // After the banner has shown once, no further loads of the saved Highscore are made.
        if (!highScoreShown)
        {
            CheckForHighscore();
        }
    }

    public void StartBitcoinparticle()
    {
        bitCoin.Play();
        coinCounterAnimator.SetBool("collected", true);
    }

    void HandleCoinShower(float amount)
    {
        bitcoinAmountShower.enabled = true;
        // For an amount of 5 this shows "+5", hidden again after half a second of scaled time.
        bitcoinAmountShower.text = string.Format("+{0}", amount); 
        Invoke("hidebitcoinAmountShower", 0.5f);
    }
    void hidebitcoinAmountShower()
    {
        bitcoinAmountShower.enabled = false;
        coinCounterAnimator.SetBool("collected", false);
    }

    public void ToMainMenu()
    {
        float savedCoinAmount = 0;
        // With no saved key, the total starts at 0.
        if (ES3.KeyExists("collisionAmount"))
        {
            savedCoinAmount = ES3.Load<float>("collisionAmount");
        }
        // Normal time is restored before the scene loads, since the pause menu had set it to 0.
        Time.timeScale = 1;
        savedCoinAmount += collisionAmount;
        ES3.Save<float>("collisionAmount", savedCoinAmount);
        audioManager.Play("Click");
        SceneManager.LoadScene(0);
    }

    public void Continue()
    {
        Time.timeScale = 1;
        mainmenuActive = false;
        pausemenu.SetActive(false);

    }

    void CheckForHighscore()
    {
        
        // Compares the running coin count with the saved Highscore; nothing in this class writes
        // that key.
        if (collisionAmount > ES3.Load<float>("Highscore"))
        {
            highscoreAudio.Play("highscore");
            highScoreShown = true;
            highscoreShower.SetActive(true);
            // Invoke uses scaled time, so at quarter speed the 0.5 s delay lasts two real seconds.
            Time.timeScale = 0.25f;
            
            Invoke("HideHighscore", 0.5f);
        }
    }
    public void HideHighscore()
    {
        highscoreShower.SetActive(false);
        Time.timeScale = 1;
    }
}
