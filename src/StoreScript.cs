/*
 * The shop screen. On start it loads the saved coin total from the collisionAmount key. Buying the
 * orange or green level or the first or second timer costs 1000 coins; each purchase updates the
 * three coin labels, saves the new total and marks the item unlocked. Timer purchases also save
 * their own keys, which SlowMoShower and PlayerScript check for, while level purchases are passed
 * to the main menu. When coins fall short for an item not yet owned, a message shows for 1.5
 * seconds. The Set methods mark items as already owned, so their buy buttons then do nothing.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class StoreScript : MonoBehaviour
{
    public TextMeshProUGUI coinAmountShower;
    public TextMeshProUGUI coinAmountShower2;
    public TextMeshProUGUI coinAmountShower3;
    /// <summary>
    /// Stays 0 when no save exists, so every purchase then shows the not-enough message.
    /// </summary>
    float coinAmount;
    /// <summary>
    /// One price shared by all four items.
    /// </summary>
    float levelCosts = 1000;
    public HandleMainMenu mainMenu;
    public Text orangeBuyText;
    public Text greenBuyText;
    public Text timerBuyText;
    public Text secondTimerBuyText;

    public GameObject notEnoughCoinsText;


    bool greenBuyed;
    bool orangeBuyed;
    bool timerBuyed;
    bool secondTimerBuyed;
    void Start()
    {
        if (ES3.KeyExists("collisionAmount"))
        {
            LoadCoinAmount();
        }
    }
    public void BuyOrangeLevel()
    {
        // An equal amount is enough: 1000 coins buys the item and leaves 0. Clicking an item
        // already owned does nothing and shows no message.
        if(coinAmount >= levelCosts && !orangeBuyed)
        {
            SubtractLevelCosts();
            mainMenu.OrangeUnlocked();
            orangeBuyText.text = "Unlocked";
            orangeBuyed = true;
        }
       else if (!orangeBuyed)
        {
            HandleNotEnoughCoins();
        }
        
    }
    public void BuyGreenLevel()
    {
        if (coinAmount >= levelCosts && !greenBuyed)
        {
            SubtractLevelCosts();
            mainMenu.GreenUnlocked();
            greenBuyText.text = "Unlocked";
            greenBuyed = true;
        }
        else if (!greenBuyed)
        {
            HandleNotEnoughCoins();
        }
    }

    void SubtractLevelCosts()
    {
        coinAmount -= levelCosts;
        // For example, 2500 coins before a purchase shows "1500 Coins".
        coinAmountShower.text = string.Format("{0} Coins", coinAmount);
        coinAmountShower2.text = string.Format("{0} Coins", coinAmount);
        coinAmountShower3.text = string.Format("{0} Coins", coinAmount);
        // The reduced total is saved at once, so PlayerScript.ToMainMenu later adds match coins on
        // top of it.
        ES3.Save<float>("collisionAmount", coinAmount);
    }

    void LoadCoinAmount()
    {        
        coinAmount = ES3.Load<float>("collisionAmount");
        coinAmountShower.text = string.Format("{0} Coins", coinAmount);
        coinAmountShower2.text = string.Format("{0} Coins", coinAmount);
        coinAmountShower3.text = string.Format("{0} Coins", coinAmount);
    }
    void HandleNotEnoughCoins()
    {
        notEnoughCoinsText.SetActive(true);
        // The hide uses scaled time, so a zero time scale would keep the message showing.
        Invoke("HideNotEnoughCoins", 1.5f);
    }
    void HideNotEnoughCoins()
    {
        notEnoughCoinsText.SetActive(false);
    }

    public void SetGreenBuyed()
    {
        greenBuyText.text = "Unlocked";
        greenBuyed = true;
    }
    public void SetOrangeBuyed()
    {
        orangeBuyText.text = "Unlocked";
        orangeBuyed = true;
    }
    public void SetTimerBuyed()
    {
        timerBuyText.text = "Unlocked";
        timerBuyed = true;
    }
    public void SetSecondTimerBuyed()
    {
        secondTimerBuyText.text = "Unlocked";
        secondTimerBuyed = true;
    }

    public void BuyTimerAtStart()
    {
        if (coinAmount >= levelCosts && !timerBuyed)
        {
            SubtractLevelCosts();
            timerBuyText.text = "Unlocked";
            timerBuyed = true;
            // SlowMoShower checks only that this key exists, not its value.
            ES3.Save<bool>("timerBuyed", timerBuyed);
        }
        else if (!timerBuyed)
        {
            HandleNotEnoughCoins();
        }
    }

    public void BuySecondTimer()
    {
        if (coinAmount >= levelCosts && !secondTimerBuyed)
        {
            SubtractLevelCosts();
            secondTimerBuyText.text = "Unlocked";
            secondTimerBuyed = true;
            // PlayerScript.SlowMo allows a second clock once this key exists.
            ES3.Save<bool>("secondTimerBuyed", secondTimerBuyed);
        }
        else if (!secondTimerBuyed)
        {
            HandleNotEnoughCoins();
        }
    }
}
