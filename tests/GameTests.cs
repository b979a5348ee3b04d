/*
 * Drives the game end to end through Program.Start and typed Program.Run commands ("click
 * Type.Method", "wait seconds", "hold Key", "release Key"), then checks live objects, ES3 save
 * keys, the active scene and captured console output. The constructor resets every engine global
 * the tests touch and points saves at a new temporary folder, so each test starts from an empty
 * save and the main menu. The helpers find live objects by exact name and read their UI text or
 * images. Several tests call Program.Start again mid-test so that values written with ES3.Save are
 * read back as a new session would.
 */
using System;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The tests share the engine's state, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test a job of the game, run through Host's scenes and typed commands, then the rules that
/// the jobs rest on. Each starts from a fresh save folder in the main menu.
/// </summary>
public class GameTests
{
    readonly StringWriter output = new StringWriter();

    /// <summary>
    /// Resets shared engine state before each test, because xUnit builds a new instance for every
    /// test and all of them share one static engine.
    /// </summary>
    public GameTests()
    {
        // A new temporary folder per test keeps ES3 keys such as Highscore and collisionAmount
        // from leaking between tests.
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        Application.quitRequested = false;
        // Slow-motion and pause tests leave timeScale at 0.25 or stopped, so it is put back to
        // normal here.
        Time.timeScale = 1;
        // A fixed seed makes random outcomes, such as the 1 to 5 coins per paddle hit, repeat from
        // run to run.
        UnityEngine.Random.InitState(1);
        // Releases every key so that a key held at the end of one test is not still held in the
        // next.
        foreach (KeyCode key in Enum.GetValues<KeyCode>())
        {
            Input.Release(key);
        }
        // Captures console output, where played sounds appear as "sound: Name" lines that later
        // tests search.
        Console.SetOut(output);
        Program.Start();
    }

    /// <summary>
    /// Sends each command to Program.Run in order and ignores its return value;
    /// QuitFromMainMenuEndsTheProgram checks that value directly.
    /// </summary>
    static void Run(params string[] commands)
    {
        foreach (string command in commands)
        {
            Program.Run(command);
        }
    }

    /// <summary>
    /// Opens the blue colour chooser, clicks a level button and waits 0.05 s so the level's scene
    /// and ball exist before the test goes on.
    /// </summary>
    static void PlayBlue(string button = "LoadFirstLevel")
    {
        Run("click HandleMainMenu.ShowBlueLevel", "click RedVsBlueSceneHandler." + button, "wait 0.05");
    }

    /// <summary>
    /// Returns null when no live object has the name, which the Assert.Null checks rely on to prove
    /// something is gone.
    /// </summary>
    static GameObject Named(string name) => Engine.Live.FirstOrDefault(g => g.name == name);
    static string Text(string name) => Named(name).GetComponent<Text>().text;
    static string Tmp(string name) => Named(name).GetComponent<TextMeshProUGUI>().text;
    static Image Picture(string name) => Named(name).GetComponent<Image>();
    static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();

    /// <summary>
    /// Spawns the power-up prefab at the given index as a child of the ball, so it overlaps the
    /// ball, then waits 0.05 s for the pickup to happen.
    /// </summary>
    static GameObject PickUp(int powerUp, string ball = "Ball(Clone)")
    {
        GameObject pickUp = UnityEngine.Object.Instantiate(Find<PowerUpSpawnScript>().powerUps[powerUp], Named(ball).transform);
        Run("wait 0.05");
        return pickUp;
    }

    [Fact]
    public void MainMenuShowsSavedProgressAndStoresHighscoreOnFirstRun()
    {
        // An empty save folder loads Highscore as 0.
        Assert.Equal(0f, ES3.Load<float>("Highscore"));
        ES3.Save("orangeUnlocked", true);
        ES3.Save("timerBuyed", true);
        ES3.Save("Highscore", 57f);
        // Restarts so the main menu reads the keys just saved.
        Program.Start();
        Assert.Equal("Unlocked", Text("OrangeBuy"));
        Assert.Equal("1000 Coins", Text("GreenBuy"));
        Assert.Equal("Unlocked", Text("TimerBuy"));
        Assert.Equal("57", Tmp("Highscore"));
    }

    [Fact]
    public void ColourChoiceOpensBlueAndOnlyUnlockedColours()
    {
        Run("click HandleMainMenu.ShowOrangeLevel");
        Assert.Null(Named("LevelChooseOrange"));
        Assert.True(Named("NotUnlockedYet").GetComponent<Text>().enabled);
        // The "not unlocked" notice hides itself within 1.6 s.
        Run("wait 1.6");
        Assert.False(Named("NotUnlockedYet").GetComponent<Text>().enabled);
        Run("click HandleMainMenu.ShowBlueLevel");
        Assert.NotNull(Named("LevelChooseBlue"));
        Assert.Null(Named("LevelColorChoose"));

        ES3.Save("greenUnlocked", true);
        Program.Start();
        Run("click HandleMainMenu.ShowGreenLevel");
        Assert.NotNull(Named("LevelChooseGreen"));
    }

    [Fact]
    public void StoreSellsItemsForSavedCoinsAndKeepsThem()
    {
        // 3500 coins minus orange (1000), green and the start timer leaves the 500 shown below, so
        // green and the timer together cost 2000.
        ES3.Save("collisionAmount", 3500f);
        Program.Start();
        Run("click StoreScript.BuyOrangeLevel", "click StoreScript.BuyGreenLevel", "click StoreScript.BuyTimerAtStart");
        Assert.Equal("500 Coins", Tmp("Coins"));
        // The second timer costs 1000 and only 500 remain, so the purchase is refused with a
        // notice.
        Run("click StoreScript.BuySecondTimer");
        Assert.NotNull(Named("NotEnoughCoins"));
        Run("wait 1.6");
        Assert.Null(Named("NotEnoughCoins"));

        Program.Start();
        Assert.Equal(500f, ES3.Load<float>("collisionAmount"));
        Assert.Equal(new[] { "Unlocked", "Unlocked", "Unlocked", "1000 Coins" }, new[] { "OrangeBuy", "GreenBuy", "TimerBuy", "SecondTimerBuy" }.Select(Text));
    }

    [Fact]
    public void ItemBoughtOnceIsNotChargedAgain()
    {
        ES3.Save("collisionAmount", 2500f);
        Program.Start();
        // 2500 minus one orange purchase is 1500, so neither the repeated click nor the click
        // after restarting charges again.
        Run("click StoreScript.BuyOrangeLevel", "click StoreScript.BuyOrangeLevel");
        Program.Start();
        Run("click StoreScript.BuyOrangeLevel");
        Assert.Equal(1500f, ES3.Load<float>("collisionAmount"));
        Assert.Null(Named("NotEnoughCoins"));
    }

    [Fact]
    public void LevelButtonsLoadBuildIndicesOneToEighteen()
    {
        ES3.Save("orangeUnlocked", true);
        ES3.Save("greenUnlocked", true);
        string[] buttons = { "LoadFirstLevel", "LoadSecondLevel", "LoadThirdLevel", "LoadFourLevel", "LoadFiveLevel", "LoadSixLevel" };
        // Each colour owns six consecutive build indices: blue 1 to 6, orange 7 to 12, green 13 to
        // 18.
        foreach (var (colour, handler, first) in new[] { ("Blue", "RedVsBlueSceneHandler", 1), ("Orange", "OrangeVsLilaSceneHandler", 7), ("Green", "GreenvsYellowLevelHandler", 13) })
        {
            for (int i = 0; i < 6; i++)
            {
                // Restarts each time so every button is clicked from the main menu.
                Program.Start();
                Run("click HandleMainMenu.Show" + colour + "Level", "click " + handler + "." + buttons[i], "wait 0.05");
                Assert.Equal(first + i, SceneManager.GetActiveScene().buildIndex);
            }
        }
    }

    [Fact]
    public void PaddleMovesWithWAndSAndStopsOnRelease()
    {
        PlayBlue();
        Transform player = Named("Player").transform;
        // Holding W for 0.3 s lifts the paddle to between 2.5 and 3.5; the short wait after
        // release lets any movement settle.
        Run("hold W", "wait 0.3", "release W", "wait 0.05");
        float top = player.position.y;
        Assert.InRange(top, 2.5f, 3.5f);
        Run("wait 0.5");
        // The paddle does not drift once W is released.
        Assert.Equal(top, player.position.y);
        Run("hold S", "wait 0.3", "release S");
        Assert.True(player.position.y < top - 2.5f);
    }

    [Fact]
    public void BallBouncesOffPaddlesAndWallsSpeedsUpAndGivesCoins()
    {
        PlayBlue();
        GameObject ball = Named("Ball(Clone)");
        Rigidbody2D body = ball.GetComponent<Rigidbody2D>();
        // After 1.3 s the ball has bounced off the enemy paddle, is moving left at 10 and has lost
        // one of its 30 hitpoints.
        Run("wait 1.3");
        Assert.Equal(new Vector2(-10, 0), body.velocity);
        Assert.Equal("29", Text("Hitpoints"));
        // The player paddle hit turns the ball around, raises its speed from 10 to 11, costs a
        // hitpoint and pays 1 to 5 coins, shown as "+n".
        Run("wait 2.2");
        Assert.Equal(new Vector2(11, 0), body.velocity);
        Assert.Equal("28", Text("Hitpoints"));
        int coins = int.Parse(Text("Coins"));
        Assert.InRange(coins, 1, 5);
        Assert.Equal("+" + coins, Text("CoinGain"));

        // Sends the ball up into the top wall; the bounce flips its vertical speed and also costs
        // a hitpoint.
        ball.transform.position = new Vector3(0, 5.5f, 0);
        body.velocity = new Vector2(1, 10);
        Run("wait 0.5");
        Assert.True(body.velocity.y < 0);
        Assert.Equal("27", Text("Hitpoints"));
    }

    [Fact]
    public void EnemyFollowsBallOnlyInItsHalf()
    {
        PlayBlue();
        Transform enemy = Named("Enemy").transform;
        // With the ball placed at x = -6, the enemy has not moved after 0.3 s but has moved up
        // towards the ball by 0.9 s.
        Named("Ball(Clone)").transform.position = new Vector3(-6, 4, 0);
        Run("wait 0.3");
        Assert.Equal(0, enemy.position.y);
        Run("wait 0.6");
        Assert.True(enemy.position.y > 0);
    }

    [Fact]
    public void BallExplodesAtGoalAndNewBallComes()
    {
        PlayBlue();
        // The paddle is moved out of the ball's path, so the returning ball reaches the player's
        // goal; a life icon turning white marks that life as lost.
        Run("hold W", "wait 0.3", "release W", "wait 3.7");
        Assert.Null(Named("Ball(Clone)"));
        Assert.Equal(Color.white, Picture("PlayerLife3").color);
        Assert.NotEqual(Color.white, Picture("EnemyLife3").color);
        Assert.Contains("sound: BallExplosion", output.ToString());
        // A new ball is served after the 4 s wait.
        Run("wait 4");
        Assert.NotNull(Named("Ball(Clone)"));

        // A ball with one hitpoint left explodes once at a goal.
        GameObject ball = Named("Ball(Clone)");
        ball.GetComponent<BallBehaviour>().hitpoints = 1;
        ball.transform.position = new Vector3(13.2f, 4, 0);
        ball.GetComponent<Rigidbody2D>().velocity = new Vector2(10, 0);
        Run("wait 0.1");
        Assert.Equal(Color.white, Picture("EnemyLife3").color);
        Assert.NotEqual(Color.white, Picture("EnemyLife2").color);
        Run("wait 4.1");
        // Exactly one replacement ball appears, so the zero hitpoints and the goal together cost
        // one life and one respawn.
        Assert.Single(Engine.Live, g => g.name == "Ball(Clone)");
    }

    [Fact]
    public void BallThatLeavesTheFieldOrRunsOutOfHitpointsIsReplaced()
    {
        PlayBlue();
        GameObject ball = Named("Ball(Clone)");
        // A ball placed outside the field is replaced at once rather than after the 4 s respawn
        // delay used for explosions.
        ball.transform.position = new Vector3(0, 20, 0);
        Run("wait 0.05");
        GameObject next = Named("Ball(Clone)");
        Assert.NotSame(ball, next);
        Assert.Single(Engine.Live, g => g.name == "Ball(Clone)");

        next.GetComponent<BallBehaviour>().hitpoints = 0;
        Run("wait 0.05");
        Assert.Null(Named("Ball(Clone)"));
        Assert.NotNull(Named("Explosion(Clone)"));
        Run("wait 4");
        Assert.NotNull(Named("Ball(Clone)"));
    }

    [Fact]
    public void PowerUpsSpawnAndWork()
    {
        // A saved highscore of 1000 keeps the highscore popup, and its slow motion, out of this
        // test.
        ES3.Save("Highscore", 1000f);
        PlayBlue();
        Run("wait 5.1");
        // After 5.1 s exactly one power-up hangs under a parent tagged spawnPoints.
        Assert.Single(Engine.Live, g => g.name.EndsWith("(Clone)") && g.transform.parent?.gameObject.tag == "spawnPoints");

        float coins = Find<PlayerScript>().collisionAmount;
        PickUp(0);
        float gained = Find<PlayerScript>().collisionAmount - coins;
        // Coin pickups pay a multiple of 10 from 10 to 50.
        Assert.True(gained % 10 == 0 && gained >= 10 && gained <= 50);
        PickUp(1);
        Assert.NotNull(Named("FakeBall(Clone)"));
        // Takes a player life so the life pickup below has one to restore, shown by PlayerLife3
        // turning blue.
        Find<PlayerScript>().Damage();
        // The main ball is marked as last hit by the player before it takes the pickups checked
        // below.
        Named("Ball(Clone)").GetComponent<BallBehaviour>().lastHitWasPlayer = true;
        // The extra ball passes through the pickups; the main ball then takes them.
        GameObject[] pickUps = { PickUp(0, "FakeBall(Clone)"), PickUp(2, "FakeBall(Clone)"), PickUp(3, "FakeBall(Clone)") };
        coins = Find<PlayerScript>().collisionAmount;
        foreach (GameObject pickUp in pickUps)
        {
            // Moves the pickups onto the main ball so it takes them in the next step.
            pickUp.transform.SetParent(Named("Ball(Clone)").transform);
            pickUp.transform.localPosition = Vector3.zero;
        }
        Run("wait 0.05");
        Assert.True(Find<PlayerScript>().collisionAmount > coins);
        Assert.Equal(new Color(0, 0, 1), Picture("PlayerLife3").color);
        Assert.True(Picture("Clock1").enabled);
    }

    [Fact]
    public void SlowMotionDrainsClockAndEasesTime()
    {
        ES3.Save("collisionAmount", 1000f);
        Program.Start();
        // Buying the start timer makes Clock1 full and visible when the level begins.
        Run("click StoreScript.BuyTimerAtStart");
        PlayBlue();
        Image clock = Picture("Clock1");
        Assert.True(clock.enabled);
        Assert.Equal(1, clock.fillAmount);
        // One second of holding the mouse drains about a quarter of the clock, so a full clock
        // lasts about four seconds.
        Run("hold Mouse0", "wait 1");
        Assert.Equal(0.75f, clock.fillAmount, 0.02f);
        Assert.Equal(0.25f, Time.timeScale);
        // The post-processing volume is almost fully blended in while slow motion runs.
        Assert.True(Find<PostProcessVolume>().weight > 0.9f);
        Run("release Mouse0", "wait 1");
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void SlowMotionClockStopsAtEmpty()
    {
        ES3.Save("collisionAmount", 1000f);
        Program.Start();
        Run("click StoreScript.BuyTimerAtStart");
        PlayBlue();
        // Holding longer than the clock lasts empties it, hides it and returns time to normal even
        // though the button stays held.
        Run("hold Mouse0", "wait 4.5");
        Assert.False(Picture("Clock1").enabled);
        Run("wait 1");
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void SecondClockNeedsSecondTimer()
    {
        PlayBlue();
        PickUp(3);
        PickUp(3);
        Assert.False(Picture("Clock2").enabled);

        // The flag is saved without a restart, so the pickup below shows it is read when the clock
        // is picked up.
        ES3.Save("secondTimerBuyed", true);
        PickUp(3);
        Assert.True(Picture("Clock2").enabled);
    }

    [Fact]
    public void EscapePausesAndContinueResumes()
    {
        PlayBlue();
        // One press of Escape opens the pause menu and stops the ball.
        Run("hold Escape", "wait 0.05", "release Escape");
        Assert.NotNull(Named("PauseMenu"));
        Transform ball = Named("Ball(Clone)").transform;
        Vector3 where = ball.position;
        Run("wait 1");
        Assert.Equal(where, ball.position);
        Run("click PlayerScript.Continue", "wait 0.5");
        Assert.Null(Named("PauseMenu"));
        Assert.NotEqual(where, ball.position);
    }

    [Fact]
    public void PauseMenuButtonSavesRunCoinsAndOpensMainMenu()
    {
        // 100 coins are already saved, so the check below shows the run's coins are added to them,
        // not written over them.
        ES3.Save("collisionAmount", 100f);
        Program.Start();
        PlayBlue();
        Run("wait 3.5", "hold Escape", "wait 0.05", "release Escape");
        float coins = Find<PlayerScript>().collisionAmount;
        Assert.True(coins > 0);
        Run("click PlayerScript.ToMainMenu", "wait 0.05");
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        // Leaving from the pause menu puts time back to normal.
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(100 + coins, ES3.Load<float>("collisionAmount"));
    }

    [Fact]
    public void HighscorePopupShowsWhenRunCoinsPassSavedHighscore()
    {
        PlayBlue();
        // With no saved highscore, the first coins earned pass it, which opens the popup and slows
        // time to 0.25 with a sound.
        Run("wait 3.5");
        Assert.NotNull(Named("HighscorePopup"));
        Assert.Equal(0.25f, Time.timeScale);
        Assert.Contains("sound: highscore", output.ToString());
        // The popup closes itself within 2.5 s and time returns to normal.
        Run("wait 2.5");
        Assert.Null(Named("HighscorePopup"));
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void NoHighscorePopupBelowSavedHighscore()
    {
        // 100 is more than the run earns in 3.5 s, so no popup appears.
        ES3.Save("Highscore", 100f);
        PlayBlue();
        Run("wait 3.5");
        Assert.True(Find<PlayerScript>().collisionAmount > 0);
        Assert.Null(Named("HighscorePopup"));
    }

    [Fact]
    public void EnemyLastLifeWinsAndRestartSavesCoins()
    {
        PlayBlue();
        // Three hits take the enemy's last life and win; with no hits earned yet, the coin display
        // shows 100.
        for (int i = 0; i < 3; i++)
        {
            Find<EnemyScript>().Damage();
        }
        Assert.NotNull(Named("WinText"));
        Assert.Equal("100", Text("Coins"));
        // Restart reloads the same level, build index 1, after saving the run's 100 coins as both
        // coins and the new highscore.
        Run("click GameEndManager.Restart", "wait 1");
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.Null(Named("WinText"));
        Assert.Equal(100f, ES3.Load<float>("collisionAmount"));
        Assert.Equal(100f, ES3.Load<float>("Highscore"));
    }

    [Fact]
    public void PlayerLastLifeLosesAndBackToMainMenuSavesCoinsOnFirstRun()
    {
        PlayBlue();
        // Sets the run's coins directly so the saved amount is known after losing.
        Find<PlayerScript>().collisionAmount = 40;
        for (int i = 0; i < 3; i++)
        {
            Find<PlayerScript>().Damage();
        }
        Assert.NotNull(Named("LoseText"));
        Assert.Null(Named("WinText"));
        Run("click GameEndManager.BackToMainMenu", "wait 0.3");
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal(40f, ES3.Load<float>("collisionAmount"));
        Assert.Equal(40f, ES3.Load<float>("Highscore"));
    }

    [Fact]
    public void TimeModeBallKeepsHitpointsAndEndlessEnemyPaysCoins()
    {
        // The fourth blue level is time mode: it hides the enemy's lives and serves a BallTimeMode
        // ball.
        PlayBlue("LoadFourLevel");
        Assert.False(Picture("EnemyLife1").enabled);
        GameObject ball = Named("BallTimeMode(Clone)");
        Run("wait 1.3");
        // The ball still has all 30 hitpoints after the enemy hit that costs a normal ball one.
        Assert.Equal(30f, ball.GetComponent<BallBehaviour>().hitpoints);
        ball.transform.position = new Vector3(13.2f, 4, 0);
        ball.GetComponent<Rigidbody2D>().velocity = new Vector2(10, 0);
        Run("wait 0.1");
        // A goal against the endless enemy pays 50 coins and ends nothing.
        Assert.Equal("50", Text("Coins"));
        Assert.Null(Named("WinText"));
    }

    [Fact]
    public void QuitFromMainMenuEndsTheProgram()
    {
        // Program.Run returns false once the main menu's Close is clicked.
        Assert.False(Program.Run("click HandleMainMenu.Close"));
    }

    [Fact]
    public void EffectsComeAndGo()
    {
        // Three menu icons have sprites assigned.
        Assert.Equal(3, Engine.Live.Count(g => g.name.StartsWith("icon") && g.GetComponent<Image>().sprite != null));
        PlayBlue();
        // The hit effect appears at the first enemy hit and is gone 1.6 s later.
        Run("wait 1.2");
        Assert.NotNull(Named("EnemyHit(Clone)"));
        Run("wait 1.6");
        Assert.Null(Named("EnemyHit(Clone)"));

        Transform ball = Named("Ball(Clone)").transform;
        // Explosions spawn at the ball's position.
        Run("click GameManager.InstatiateExplosionInstantiate", "wait 0.5");
        Assert.Equal(ball.position, Named("Explosion(Clone)").transform.position);

        ParticleSystem win = Named("WinParticles").GetComponent<ParticleSystem>();
        Assert.False(win.isPlaying);
        Run("click GameEndManager.Win");
        Assert.True(win.isPlaying);
        Run("click ParticleHandler.StopParticle");
        Assert.False(win.isPlaying);

        // SlowMo and SetTimeToNormal switch time between 0.25 and 1.
        Run("click GameEndManager.SlowMo");
        Assert.Equal(0.25f, Time.timeScale);
        Run("click GameEndManager.SetTimeToNormal", "click GameEndManager.PlayChlickSound");
        Assert.Equal(1, Time.timeScale);
        Assert.Contains("sound: Click", output.ToString());
    }
}
