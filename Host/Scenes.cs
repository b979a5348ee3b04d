/*
 * Builds every scene of the game in code: Register fills SceneManager.buildList with the main menu
 * at index 0 and eighteen level builders after it, and SceneManager.Load runs a builder after
 * clearing the old scene's objects, then wakes what it made. Each builder creates GameObjects
 * through the helpers below, adds the game's scripts and sets the fields they read, linking them
 * to labels, images, sound managers and each other. Objects made by Prefab take no part in frames;
 * only their Instantiate copies do. A level's colours, ball prefab and time mode follow from its
 * index alone.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The build list: each scene's objects made in code and wired as the inspector wires them, with
/// blank art.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Indexed by a level's colour set, 0 to 2; the player's and enemy's life images take their
    /// colours from these two arrays.
    /// </summary>
    static readonly Color[] PlayerColours = { new Color(0, 0, 1), new Color(1, 0.5f, 0), new Color(0, 1, 0) };
    static readonly Color[] EnemyColours = { new Color(1, 0, 0), new Color(0.6f, 0.4f, 0.8f), new Color(1, 1, 0) };
    static readonly string[] Balls = { "Ball", "BallLila", "BallGreen" };
    static readonly string[] TimeModeBalls = { "BallTimeMode", "BallTimeModeOrange", "BallTimeModeGreen" };

    /// <summary>
    /// 0 the main menu; 1-6 red against blue, 7-12 orange against lila, 13-18 green against
    /// yellow, the last three of each in time mode.
    /// </summary>
    public static void Register()
    {
        SceneManager.buildList.Clear();
        SceneManager.buildList.Add(("MainMenu", MainMenu));
        for (int i = 1; i <= 18; i++)
        {
            // A copy made for each iteration: the for loop's i is one variable shared by every
            // lambda, so capturing it would make every level build with index 19.
            int index = i;
            SceneManager.buildList.Add(("Level" + i, () => Level(index)));
        }
    }

    static void MainMenu()
    {
        var menu = Make("MainMenu").AddComponent<HandleMainMenu>();
        menu.levelColorchoose = Label("LevelColorChoose", "Blue | Orange | Green").gameObject;
        menu.levelChooseBlue = Panel<RedVsBlueSceneHandler>("LevelChooseBlue", "Red vs Blue: levels 1-6");
        menu.levelChooseOrange = Panel<OrangeVsLilaSceneHandler>("LevelChooseOrange", "Orange vs Lila: levels 1-6");
        menu.levelChooseGreen = Panel<GreenvsYellowLevelHandler>("LevelChooseGreen", "Green vs Yellow: levels 1-6");
        menu.notUnlockedYet = Label("NotUnlockedYet", "Not unlocked yet");
        menu.audioManager = Sounds("AudioManager", "Click");
        menu.highscoreShower = Tmp("Highscore", "0");
        var store = Make("Store").AddComponent<StoreScript>();
        store.coinAmountShower = Tmp("Coins", "0 Coins");
        store.coinAmountShower2 = Tmp("LevelStoreCoins", "0 Coins");
        store.coinAmountShower3 = Tmp("TimerStoreCoins", "0 Coins");
        store.orangeBuyText = Label("OrangeBuy", "1000 Coins");
        store.greenBuyText = Label("GreenBuy", "1000 Coins");
        store.timerBuyText = Label("TimerBuy", "1000 Coins");
        store.secondTimerBuyText = Label("SecondTimerBuy", "1000 Coins");
        store.notEnoughCoinsText = Label("NotEnoughCoins", "Not enough coins", false).gameObject;
        store.mainMenu = menu;
        menu.store = store;
        Make("IconPreview").AddComponent<IconPreview>().icons = new[] { new Sprite(), new Sprite(), new Sprite() };
    }

    static void Level(int index)
    {
        // Levels 1-6 give colour set 0, 7-12 give 1, 13-18 give 2; for level 10, (10 - 1) / 6 = 1
        // and (10 - 1) % 6 = 3, so it is a time-mode level with the orange set.
        int colour = (index - 1) / 6;
        bool timeMode = (index - 1) % 6 >= 3;
        // Each clip gets its own AudioSource on this object, and AudioManager.Play finds sources
        // by clip name, so a name not listed here plays nothing.
        AudioManager sounds = Sounds("AudioManager", "BallHit", "PickUp", "CoinCollection", "PlayerExplosion", "BallExplosion", "Victory", "GameOver", "Click");
        AudioManager highscoreSounds = Sounds("HighscoreAudio", "highscore");

        // The field, about 28 x 12: walls above and below, the goals behind the paddles.
        Solid("WallTop", 0, 6.5f, 32, 1);
        // The walls' inner edges lie at y = ±6 (6.5 minus half of 1) and the goals' at x = ±14 (15
        // minus half of 2), which is where the 28 x 12 comes from.
        Solid("WallBottom", 0, -6.5f, 32, 1);
        Solid("Goall", -15, 0, 2, 14);
        Solid("Goalr", 15, 0, 2, 14);
        // Centred at x = 7 and 14 wide, this trigger covers x from 0 to 14, the enemy's half of
        // the field.
        Box(Make("EnemyField", 7, 0), 14, 12, true).AddComponent<BallInEnemyFieldCheck>();
        // Covers x from -16 to 16 and y from -8 to 8, walls and goals included; as a trigger it
        // only receives enter and exit messages.
        var field = Box(Make("Field"), 32, 16, true).AddComponent<BallDisapers>();

        GameObject playerHit = Effect("PlayerHit"), enemyHit = Effect("EnemyHit"), death = Effect("DeathParticle");
        ParticleSystem boom = Effect("Explosion").GetComponent<ParticleSystem>();
        ParticleSystem pickUpParticle = Effect("PickUpParticle").GetComponent<ParticleSystem>();

        // Not kinematic, so contacts with walls and paddles push it out and turn its velocity.
        GameObject ballPrefab = Moving(Prefab(timeMode ? TimeModeBalls[colour] : Balls[colour]), false, 0.5f, 0.5f);
        ballPrefab.tag = "Ball";
        var ball = ballPrefab.AddComponent<BallBehaviour>();
        ball.timeMode = timeMode;
        // Parented to the prefab, which sits at the origin, so its local position is zero and it
        // rides on the ball; Instantiate points each clone's lebensAnzeige at that clone's own
        // label.
        ball.lebensAnzeige = Label("Hitpoints", "30", true, ballPrefab.transform);
        ball.playerHit = playerHit;
        ball.enemyHit = enemyHit;
        GameObject fakeBallPrefab = Moving(Prefab("FakeBall"), false, 0.5f, 0.5f);
        var fakeBall = fakeBallPrefab.AddComponent<FakeBallBehaviour>();
        fakeBall.lebensAnzeige = Label("Hitpoints", "30", true, fakeBallPrefab.transform);
        fakeBall.playerHit = playerHit;
        fakeBall.enemyHit = enemyHit;

        GameObject spawn = Make("SpawnPoint");
        spawn.AddComponent<RandomizeSpawnPoint>();
        var follower = Make("BallPositionFollower").AddComponent<ballpositionFollower>();
        follower.ballPrefab = ballPrefab;
        follower.fakeBallPrefab = fakeBallPrefab;
        follower.boom = boom;
        follower.spawn = spawn;
        follower.audioManager = sounds;
        field.textField = follower;
        // The one ball built with the scene: a live copy under the spawn point, woken at once,
        // whose world position follows the spawn point's while it stays its child; the enemy and
        // the game manager below point at this copy.
        GameObject firstBall = Object.Instantiate(ballPrefab, spawn.transform);
        Make("HitPoint").tag = "HitPoint";
        Make("FakeHitPoint").tag = "FakeHitPoint";

        var end = Make("GameEndManager").AddComponent<GameEndManager>();
        end.ball = follower;
        end.win = Particles("WinParticles");
        end.lose = Particles("LoseParticles");
        // These start inactive, so no script on them runs and Show lists none of them until they
        // are activated.
        end.winText = Label("WinText", "You win!", false).gameObject;
        end.loseText = Label("LoseText", "You lose!", false).gameObject;
        end.backGround = Picture("EndBackground", new Color(0, 0, 0), false).gameObject;

        var player = Paddle("Player", -12).AddComponent<PlayerScript>();
        player.bitCoin = Make("CoinParticle").AddComponent<ParticleSystem>();
        player.life1 = Life("PlayerLife1", PlayerColours[colour]);
        player.life2 = Life("PlayerLife2", PlayerColours[colour]);
        player.life3 = Life("PlayerLife3", PlayerColours[colour]);
        player.collisionAmountShower = Label("Coins", "0");
        player.coinCounterAnimator = player.collisionAmountShower.gameObject.AddComponent<Animator>();
        player.bitcoinAmountShower = Label("CoinGain", "");
        player.bitcoinAmountShower.enabled = false;
        player.deathParticle = death;
        player.pausemenu = Label("PauseMenu", "Paused: Continue | Main menu", false).gameObject;
        player.highscoreShower = Label("HighscorePopup", "New highscore!", false).gameObject;
        player.endManager = end;
        player.highscoreAudio = highscoreSounds;

        Image clock1 = Picture("Clock1", Color.white);
        var shower = clock1.gameObject.AddComponent<SlowMoShower>();
        shower.clock1 = clock1;
        shower.clock2 = Picture("Clock2", Color.white);
        shower.postProcessVolume = Make("PostProcessing").AddComponent<PostProcessVolume>();
        // The player gets the first clock's Image, while the SlowMoShower on that same object
        // holds both clocks and the post-processing volume, whose weight starts at 0.
        player.slowMoShower = clock1;

        var enemy = Paddle("Enemy", 12).AddComponent<EnemyScript>();
        enemy.deathParticle = death;
        enemy.ball = firstBall.GetComponent<BallBehaviour>();
        enemy.life1 = Life("EnemyLife1", EnemyColours[colour]);
        enemy.life2 = Life("EnemyLife2", EnemyColours[colour]);
        enemy.life3 = Life("EnemyLife3", EnemyColours[colour]);
        enemy.endManager = end;
        // Time-mode levels, the last three of each colour set, make the enemy endless.
        enemy.endless = timeMode;

        var gameManager = Make("GameManager").AddComponent<GameManager>();
        gameManager.explosion = boom;
        gameManager.ballPos = firstBall.transform;

        foreach (float y in new[] { -3f, 0f, 3f })
        {
            Make("PowerUpPoint", 0, y).tag = "spawnPoints";
        }
        Make("PowerUpSpawner").AddComponent<PowerUpSpawnScript>().powerUps = new[]
        {
            PickUp<BitCoinCollecter>("BitCoinCollecter", pickUpParticle),
            PickUp<BombePlus>("BombePlus", pickUpParticle),
            PickUp<LifeUp>("LifeUp", pickUpParticle),
            PickUp<SlowMoPowerUp>("SlowMoPowerUp", pickUpParticle)
        };
    }

    static GameObject Make(string name, float x = 0, float y = 0)
    {
        var g = new GameObject(name);
        // z is always 0; the object joins the scene being built, since Load clears the old objects
        // before calling the builder.
        g.transform.position = new Vector3(x, y, 0);
        return g;
    }

    /// <summary>
    /// An object in no scene, only copied by Instantiate.
    /// </summary>
    static GameObject Prefab(string name)
    {
        GameObject g = Make(name);
        // A template never counts as active in hierarchy, so it gets no Awake, Start or Update, no
        // physics and no tag or type lookups; its copies are not templates.
        g.template = true;
        return g;
    }

    static Text Label(string name, string text, bool active = true, Transform parent = null)
    {
        GameObject g = Make(name);
        // SetParent keeps the world position, the origin, so under a parent at the origin the
        // local position is zero.
        g.transform.SetParent(parent);
        g.SetActive(active);
        Text label = g.AddComponent<Text>();
        label.text = text;
        return label;
    }

    static TextMeshProUGUI Tmp(string name, string text)
    {
        TextMeshProUGUI label = Make(name).AddComponent<TextMeshProUGUI>();
        label.text = text;
        return label;
    }

    static GameObject Panel<T>(string name, string text) where T : Component, new()
    {
        // The panel and its T start inactive; T is woken only after the panel is activated and a
        // frame runs.
        GameObject g = Label(name, text, false).gameObject;
        g.AddComponent<T>();
        return g;
    }

    static Image Picture(string name, Color color, bool active = true)
    {
        GameObject g = Make(name);
        g.SetActive(active);
        Image image = g.AddComponent<Image>();
        image.color = color;
        return image;
    }

    static Image Life(string name, Color color)
    {
        Image image = Picture(name, color);
        image.gameObject.AddComponent<Animator>();
        return image;
    }

    static AudioManager Sounds(string name, params string[] clips)
    {
        GameObject g = Make(name);
        var manager = g.AddComponent<AudioManager>();
        manager.sounds = clips.Select(clip =>
        {
            var source = g.AddComponent<AudioSource>();
            source.clip = new AudioClip { name = clip };
            return source;
        }).ToArray();
        return manager;
    }

    static GameObject Box(GameObject g, float width, float height, bool trigger)
    {
        var box = g.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
        return g;
    }

    static void Solid(string name, float x, float y, float width, float height)
    {
        // A wall has no body, and physics only checks pairs where one side has a body, so walls
        // never meet each other.
        Box(Make(name, x, y), width, height, false);
    }

    static GameObject Moving(GameObject g, bool kinematic, float width, float height)
    {
        g.AddComponent<Rigidbody2D>().isKinematic = kinematic;
        g.AddComponent<SpriteRenderer>();
        return Box(g, width, height, false);
    }

    /// <summary>
    /// A paddle whose death animation ends in the HandleDeath event.
    /// </summary>
    static GameObject Paddle(string name, float x)
    {
        // A kinematic 0.5 x 2.5 box: the ball bounces off it, and the paddle is never pushed.
        GameObject g = Moving(Make(name, x, 0), true, 0.5f, 2.5f);
        // Setting the Animator bool dead to true sends HandleDeath to every script on the paddle;
        // setting it again while it is already true sends nothing.
        g.AddComponent<Animator>().events["dead"] = "HandleDeath";
        return g;
    }

    static GameObject Effect(string name)
    {
        GameObject g = Prefab(name);
        g.AddComponent<ParticleSystem>();
        g.AddComponent<DestroyAfterTime>();
        return g;
    }

    static ParticleHandler Particles(string name)
    {
        GameObject g = Make(name);
        g.AddComponent<ParticleSystem>();
        return g.AddComponent<ParticleHandler>();
    }

    static GameObject PickUp<T>(string name, ParticleSystem particle) where T : Component, new()
    {
        GameObject g = Box(Prefab(name), 1, 1, true);
        SpriteRenderer skin = g.AddComponent<SpriteRenderer>();
        T script = g.AddComponent<T>();
        // Every T must declare public fields named skin and destroyParticle, else GetField returns
        // null and SetValue throws.
        typeof(T).GetField("skin").SetValue(script, skin);
        typeof(T).GetField("destroyParticle").SetValue(script, particle);
        return g;
    }
}
