/*
 * Restores saved unlock and purchase flags from ES3 at startup, passes them to the store and shows
 * the saved highscore, creating it as zero if absent. The unlock methods set a flag and save it at
 * once. The show methods swap the colour chooser for a level panel only when that colour's flag is
 * set, otherwise flashing a locked message for 1.5 seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
public class HandleMainMenu : MonoBehaviour
{

    public GameObject levelColorchoose;
    public GameObject levelChooseBlue;
    public GameObject levelChooseOrange;
    public GameObject levelChooseGreen;
    public Text notUnlockedYet;
    public bool orangeUnlocked;
    public bool greenUnlocked;
    public AudioManager audioManager;
    public StoreScript store;
    public TextMeshProUGUI highscoreShower;
    void Start()
    {
        // Hidden at start; it is only shown briefly after a locked colour is picked.
        notUnlockedYet.enabled = false;
       if (ES3.KeyExists("orangeUnlocked"))
        {
            orangeUnlocked = ES3.Load<bool>("orangeUnlocked");
        }
       if(ES3.KeyExists("greenUnlocked"))
        {
            greenUnlocked = ES3.Load<bool>("greenUnlocked");
        }
        // Only the key's existence is checked for the timers, not its stored value.
        if (ES3.KeyExists("timerBuyed"))
        {
            store.SetTimerBuyed();
        }

        if (ES3.KeyExists("secondTimerBuyed"))
        {
            store.SetSecondTimerBuyed();
        }
        // Runs after both flags are loaded, so the store reflects saved unlocks.
        if (greenUnlocked)
        {
            store.SetGreenBuyed();
        }
        if(orangeUnlocked)
        {
            store.SetOrangeBuyed();
        }
        if(ES3.KeyExists("Highscore"))
        {
            highscoreShower.text = ES3.Load("Highscore").ToString();
        }
        else
        {
            // Seeds the key so later loads find a value; the displayed text is left unchanged on
            // first run.
            ES3.Save<float>("Highscore", 0);
        }
    }

    void Update()
    {
        
    }
    public void OrangeUnlocked()
    {
        orangeUnlocked = true;
        ES3.Save<bool>("orangeUnlocked", orangeUnlocked);
    }
    public void GreenUnlocked()
    {
        greenUnlocked = true;
        ES3.Save<bool>("greenUnlocked", greenUnlocked);
    }
    public void ShowGreenLevel()
    {
        if(greenUnlocked)
        {
            levelColorchoose.SetActive(false);
            levelChooseGreen.SetActive(true);
        }
        else
        {
            notUnlockedYet.enabled = true;
            // Invoke looks the method up by name, so this string must match the hide method's
            // name.
            Invoke("HideNotUnlockedYetText", 1.5f);
        }
       
    }
    public void ShowOrangeLevel()
    {
        if(orangeUnlocked)
        {
            levelColorchoose.SetActive(false);
            levelChooseOrange.SetActive(true);
        }
        else
        {
            notUnlockedYet.enabled = true;
            Invoke("HideNotUnlockedYetText", 1.5f);
        }
        
    }
    /// <summary>
    /// Blue has no unlock check and always opens.
    /// </summary>
    public void ShowBlueLevel()
    {
        levelColorchoose.SetActive(false);
        levelChooseBlue.SetActive(true);
    }
    void HideNotUnlockedYetText()
    {
        notUnlockedYet.enabled = false;
    }
    public void PlayClick()
    {
        audioManager.Play("Click");
    }
    public void Close()
    {
        Application.Quit();
    }
}
