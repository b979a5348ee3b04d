/*
 * Handles the end of a round and leaving it. Win and Lose play a sound, show their particles, text
 * and backdrop, and set ballpositionFollower.gameOver so that no more balls spawn; Win also awards
 * 100 coins. Restart and BackToMainMenu add the round's coins to the total stored under
 * "collisionAmount", raise "Highscore" when it is beaten, and load the next scene after 0.2 s.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameEndManager : MonoBehaviour
{
    public ballpositionFollower ball;
    public ParticleHandler lose;
    public ParticleHandler win;
    public GameObject loseText;
    public GameObject winText;
    public GameObject backGround;
    public PlayerScript player;
    private float coinAmount;
    private AudioManager audioManager;
    // Start is called before the first frame update
    void Start()
    {
        audioManager = FindObjectsOfType<AudioManager>()[0];
        player = FindObjectOfType<PlayerScript>();
        //get saved coins
        if (ES3.KeyExists("collisionAmount"))
        {
            // Loaded once at scene start, and Restart adds to this value.
            coinAmount = ES3.Load<float>("collisionAmount");
        }
    }

    //save collected coins after game is restarted
    public void Restart()
    {
        coinAmount += player.collisionAmount;
        ES3.Save("collisionAmount", coinAmount);
        // CheckForNewHighscore runs immediately, before the delayed scene load takes place.
        Invoke("RestartScene", 0.2f);
        CheckForNewHighscore();
    }
    
    public void Win()
    {
        player.increaseCollisionAmount(100);
        audioManager.Play("Victory");
        ball.gameOver = true;
        win.StartParticle();
        backGround.SetActive(true);
        winText.SetActive(true);
        // Puts time back to normal a second later. Invoke counts scaled time, so at SlowMo's 0.25
        // this wait lasts about 4 real seconds.
        Invoke("SetTimeToNormal", 1f);
    }
    
    public void Lose()
    {
        audioManager.Play("GameOver");
        ball.gameOver = true;
        backGround.SetActive(true);
        lose.StartParticle();
        loseText.SetActive(true);
        Invoke("SetTimeToNormal", 1f);
    }
    
    //save coins before going to main menu
    public void BackToMainMenu()
    {
        // Without a saved key, coinAmount keeps the 0 that Start left.
        if (ES3.KeyExists("collisionAmount"))
        {
            // Reloads the stored total here instead of relying on the value read in Start.
            coinAmount = ES3.Load<float>("collisionAmount");
        }
        coinAmount += player.collisionAmount;
        ES3.Save("collisionAmount", coinAmount);
        Invoke("ToMainMenu", 0.2f);
        CheckForNewHighscore();
    }

    public void SetTimeToNormal()
    {
        Time.timeScale = 1;
        print("normal");
    }

    public void SlowMo()
    {
        Time.timeScale = 0.25f;
    }

    public void PlayChlickSound()
    {
        audioManager.Play("Click");
    }

    private void RestartScene()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    private void ToMainMenu()
    {
        SceneManager.LoadScene("MainMenu");
    }

    private void CheckForNewHighscore()
    {
        // Compares only this round's coins against the high score, not the stored total.
        if (player.collisionAmount > ES3.Load<float>("Highscore"))
        {
            ES3.Save("Highscore", player.collisionAmount);
        }
    }
}
