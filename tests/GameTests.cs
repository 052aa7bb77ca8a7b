/*
 * Drives the game from end to end: the constructor gives each test a fresh game by clearing the
 * game assembly's static fields and calling Scenes.Start, and the test then acts through menu
 * buttons, held keys, mouse motion and direct calls on components. Time moves only through Run,
 * which steps the engine in fixed 0.02 second frames. So 50 frames are one second of game time,
 * and the frame counts in the assertions convert that way. Helpers find live objects by type,
 * stations by colour and audio sources by sound name, and RunUntil caps any wait at 5000 frames.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game afresh as the player does, on the example's scenes, and drives it
/// through menu clicks and input.
/// </summary>
public class GameTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so every test starts from NewGame and no game
    /// state carries over from the one before.
    /// </summary>
    public GameTests() => NewGame();

    /// <summary>
    /// Constants and readonly fields are skipped and keep their values; every other static field of
    /// every type in the game's assembly, public or private, is set with null before the scenes
    /// start again.
    /// </summary>
    static void NewGame()
    {
        // The game's static state as a new run has it.
        foreach (var type in typeof(Ship).Assembly.GetTypes())
            foreach (var field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                if (!field.IsLiteral && !field.IsInitOnly)
                    field.SetValue(null, null);
        Scenes.Start();
    }

    static void Run(int frames, params KeyCode[] keys) => Run(frames, 0, keys);

    /// <summary>
    /// Each call is one frame of 0.02 s with the given horizontal mouse movement and the listed
    /// keys held, so Run(50, KeyCode.W) is one second of holding W.
    /// </summary>
    static void Run(int frames, float mouseX, params KeyCode[] keys)
    {
        for (var i = 0; i < frames; i++)
            Engine.Frame(0.02f, mouseX, 0, keys);
    }

    static void RunUntil(Func<bool> done)
    {
        // The cap is 5000 frames, 100 seconds of game time; if the condition is still false by
        // then, the assertion fails the test instead of looping forever.
        for (var i = 0; i < 5000 && !done(); i++)
            Run(1);
        Assert.True(done());
    }

    static T Find<T>() where T : Object => Object.FindObjectOfType<T>();

    static Station StationOf(GameColor color) => Object.FindObjectsOfType<Station>().Single(s => s.Color == color);

    /// <summary>
    /// Single throws when no sound, or more than one, has that name.
    /// </summary>
    static AudioSource Source(string name) => AudioManager.Instance.sounds.Single(s => s.name == name).source;

    /// <summary>
    /// Clicks Play and skips the intro.
    /// </summary>
    static Ship Play()
    {
        Find<MainMenu>().Button_Play();
        // The frame with Escape held skips the intro and sets the time scale back to 1, as the
        // intro test checks.
        Run(1, KeyCode.Escape);
        return Find<Ship>();
    }

    static Enemy FirstEnemy()
    {
        // The first enemy spawns about two seconds in, between frames 99 and 101 after Play.
        RunUntil(() => Find<Enemy>() != null);
        return Find<Enemy>();
    }

    [Fact]
    public void PlayLoadsTheGamePausedWithTheIntroAndTheMusic()
    {
        Assert.IsType<MainMenuState>(StateManager.CurrentGameState);
        Find<MainMenu>().Button_Play();
        Assert.IsType<InGameState>(StateManager.CurrentGameState);
        Assert.Null(Find<MainMenu>());
        Assert.NotNull(Find<StateManager>());
        Assert.NotNull(Find<Ship>());
        Assert.Equal(0, Time.timeScale);
        Assert.NotNull(Find<ScrollingText>());
        Assert.True(Source("PlayerEngineStart").isPlaying);
        // At 390 frames (7.8 s) the theme has not started, and by 410 frames (8.2 s) it plays and
        // loops, even though the time scale is 0 during the intro.
        Run(390);
        Assert.False(Source("Theme").isPlaying);
        Run(20);
        Assert.True(Source("Theme").isPlaying && Source("Theme").loop);
    }

    [Fact]
    public void QuitEndsTheProgram()
    {
        var quit = false;
        Application.quitting += () => quit = true;
        Find<MainMenu>().Button_Quit();
        Assert.True(quit);
    }

    [Fact]
    public void IntroUnpausesWhenEscapedOrScrolledToTheEnd()
    {
        Find<MainMenu>().Button_Play();
        Run(10);
        Assert.Equal(0, Time.timeScale);
        Run(1, KeyCode.Escape);
        Assert.Equal(1, Time.timeScale);
        Assert.Null(Find<ScrollingText>());

        NewGame();
        Find<MainMenu>().Button_Play();
        // Left alone, the intro ends between 490 frames (9.8 s) and 510 frames (10.2 s).
        Run(490);
        Assert.Equal(0, Time.timeScale);
        Run(20);
        Assert.Equal(1, Time.timeScale);
        Assert.Null(Find<ScrollingText>());
    }

    [Fact]
    public void ShipFliesBanksAndTurnsWithTheCameraBehind()
    {
        var ship = Play();
        Run(50, KeyCode.W);
        // Fifty frames of W move the ship to z of about 10, to one decimal, which is 10 units a
        // second.
        Assert.Equal(10, ship.transform.position.z, 1);
        Run(200, KeyCode.D);
        Assert.True(ship.transform.position.x > 5);
        // An euler z between 314 and 317 means the ship is banked about 45 degrees while turning
        // right.
        Assert.InRange(ship.transform.rotation.eulerAngles.z, 314, 317);
        // A mouse x of 1 for one second turns the ship's yaw to between 5 and 90 degrees.
        Run(50, 1f);
        Assert.InRange(ship.transform.rotation.eulerAngles.y, 5, 90);
        Assert.True(Find<FollowTransform>().transform.position.z > 0);
    }

    [Fact]
    public void HeldFireShootsBulletsThatHurtEnemiesAndExpire()
    {
        Play();
        var enemy = FirstEnemy();
        Run(1);
        // Placing the enemy 10 units ahead puts it in the bullets' path; each frame with Mouse0
        // held adds one bullet, so two frames make two.
        enemy.transform.position = new Vector3(0, 0, 10);
        Run(2, KeyCode.Mouse0);
        Assert.Equal(2, Object.FindObjectsOfType<Bullet>().Length);
        Assert.True(Source("CannonOn").isPlaying);
        Run(15);
        Assert.True(Source("CannonOff").isPlaying);
        // Each bullet takes 1 health, and the bullets are gone once they hit.
        Assert.Equal(enemy.MaxHealth - 2, enemy.Health);
        Assert.Empty(Object.FindObjectsOfType<Bullet>());

        // Moved out of the path, the bullets hit nothing: they are still there after 92 frames
        // (1.84 s) and gone by 112 frames (2.24 s).
        enemy.transform.position = new Vector3(0, 100, 0);
        Run(2, KeyCode.Mouse0);
        Run(90);
        Assert.Equal(2, Object.FindObjectsOfType<Bullet>().Length);
        Run(20);
        Assert.Empty(Object.FindObjectsOfType<Bullet>());
    }

    [Fact]
    public void EnemiesSpawnChaseAndHitTheirStations()
    {
        Play();
        var red = StationOf(GameColor.Red);
        // Twenty damage leaves green and blue at no health, so red is the only live station for
        // enemies to go after.
        StationOf(GameColor.Green).TakeDamage(20);
        StationOf(GameColor.Blue).TakeDamage(20);
        Run(99);
        Assert.Null(Find<Enemy>());
        Run(2);
        var first = Find<DefaultEnemy>();
        Run(150);
        Assert.NotNull(Find<GlueEnemy>());
        Run(50);
        Assert.Equal(2, Object.FindObjectsOfType<DefaultEnemy>().Length);
        RunUntil(() => first == null);
        // The first default enemy takes 2 health from red's 20 and removes itself on the hit.
        Assert.Equal(18, red.Health);

        // The glue enemy sticks and drains its damage per second.
        var spawner = Find<EnemySpawner>().gameObject;
        // With the spawner off and the default enemies gone, only the glue enemy can damage red.
        spawner.SetActive(false);
        foreach (var enemy in Object.FindObjectsOfType<DefaultEnemy>())
            Object.Destroy(enemy.gameObject);
        RunUntil(() => red.Health < 18);
        var health = red.Health;
        Run(50);
        // Fifty frames is one second, so a fall of 2 (to two decimals) gives a drain of 2 a
        // second.
        Assert.Equal(health - 2, red.Health, 2);

        // With no live station left, enemies remove themselves, even one that has yet to start.
        spawner.SetActive(true);
        RunUntil(() => Find<DefaultEnemy>() != null);
        red.TakeDamage(20);
        // Console.Error is captured for this one frame, so anything written to it while the
        // enemies remove themselves fails the test.
        var stderr = Console.Error;
        var errors = new StringWriter();
        Console.SetError(errors);
        Run(1);
        Console.SetError(stderr);
        Assert.Null(Find<Enemy>());
        Assert.Empty(errors.ToString());
    }

    [Fact]
    public void DeadEnemiesFireTheEventAndSometimesDropMaterial()
    {
        Play();
        var enemy = FirstEnemy();
        var deaths = 0;
        Enemy.OnEnemyDeath += e => deaths++;
        for (var i = 0; i < 20; i++)
        {
            // Two bullets in one frame kill once.
            var copy = Object.Instantiate(enemy);
            copy.TakeDamage(3);
            copy.TakeDamage(3);
        }
        Run(1);
        Assert.Equal(20, deaths);
        // Drops are random; between 6 and 18 of the 20 deaths drop material.
        Assert.InRange(Object.FindObjectsOfType<ResourceMaterial>().Length, 6, 18);
        // After a frame the dead copies are gone, leaving only the original enemy.
        Assert.Single(Object.FindObjectsOfType<Enemy>());
    }

    [Fact]
    public void FlyingIntoMaterialAddsItsAmountToItsColour()
    {
        var ship = Play();
        var enemy = FirstEnemy();
        // Enemies are killed one at a time, up to 20, until one drops material.
        for (var i = 0; i < 20 && Find<ResourceMaterial>() == null; i++)
            Object.Instantiate(enemy).Die();
        var material = Find<ResourceMaterial>();
        // The material is 5 units ahead; 30 frames of W is 0.6 s at 10 units a second, which flies
        // the ship about 6 units and into it.
        material.transform.position = ship.transform.position + new Vector3(0, 0, 5);
        ship.RepairGaugeColor = material.Color;
        // Setting the gauge of the material's colour to 10 keeps the sum below the MaxRepairGauge
        // clamp, so the gauge goes up by exactly Amount.
        ship.RepairGauge = 10;
        var gauge = ship.GetSpecificRepairGaugeAmount(material.Color);
        Run(30, KeyCode.W);
        Assert.Equal(gauge + material.Amount, ship.GetSpecificRepairGaugeAmount(material.Color));
        Assert.Null(Find<ResourceMaterial>());
    }

    [Fact]
    public void RayRepairsOnlyAStationOfItsColour()
    {
        var ship = Play();
        var red = StationOf(GameColor.Red);
        red.TakeDamage(10);
        // After 2.5 s of flying forward (about 25 units), the ray is fired while Q switches the
        // colour to green; a green ray spends green gauge and leaves red at 10.
        Run(125, KeyCode.W);
        Run(50, KeyCode.Mouse1, KeyCode.Q);
        Assert.Equal(GameColor.Green, ship.RepairGaugeColor);
        Assert.Equal(Color.green, Find<RepairRay>().GetComponent<ParticleSystem>().main.startColor);
        Assert.True(ship.isRepairing);
        Assert.True(ship.GetSpecificRepairGaugeAmount(GameColor.Green) < 100);
        Assert.Equal(10, red.Health);

        // E switches to red, and in one second the ray takes red from 10 to above 15.
        Run(50, KeyCode.Mouse1, KeyCode.E);
        Assert.Equal(GameColor.Red, ship.RepairGaugeColor);
        Assert.True(red.Health > 15);

        Run(3);
        var bars = Object.FindObjectsOfType<FillBar>();
        Assert.Equal(Color.red, bars.Single(b => b.isSelected).Color);
        // The selected bar's slider shows that colour's gauge over 100, so a full gauge of 100
        // reads 1.
        Assert.Equal(ship.GetSpecificRepairGaugeAmount(GameColor.Red) / 100, bars.Single(b => b.isSelected).GetComponentInChildren<Slider>().value, 5);
    }

    [Fact]
    public void LosingEveryStationEndsTheGame()
    {
        Play();
        // Play uses one frame to escape the intro, and the 450 frames after it are the 9.0 seconds
        // shown on the game-over text.
        Run(450);
        var stations = Object.FindObjectsOfType<Station>();
        var lost = 0;
        Station.OnStationDestruction += s => lost++;
        stations[0].TakeDamage(20);
        stations[1].TakeDamage(20);
        // Losing two of the three stations does not end the game; the third stops time and
        // switches from the theme to the game-over sound.
        Assert.Equal(1, Time.timeScale);
        stations[2].TakeDamage(20);
        Assert.Equal(3, lost);
        Assert.Equal(0, Time.timeScale);
        Assert.False(Source("Theme").isPlaying);
        Assert.True(Source("GameOver").isPlaying);
        Assert.Equal("You survived 9.0 seconds", Find<Text>().text);

        // Back in the menu, a new game ends only when its own stations are lost.
        StateManager.CurrentGameState = new MainMenuState();
        Play();
        // After going back to the menu and starting again, losing one station of the new game does
        // not stop time.
        StationOf(GameColor.Red).TakeDamage(20);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void SoundsPlayOnceLoopThemesStopAndFadeIn()
    {
        Find<MainMenu>().Button_Play();
        var audio = AudioManager.Instance;
        // A name with no sound is ignored rather than thrown on.
        audio.Play("Unknown");
        audio.Play("Theme");
        Assert.True(Source("Theme").loop);
        audio.Play("CannonOn");
        Run(25);
        audio.Play("CannonOn");
        Run(30);
        // Playing CannonOn a second time does not make it loop: 30 frames after the replay it has
        // stopped.
        Assert.False(Source("CannonOn").isPlaying);

        audio.Play("DangerTheme", 0, 0.08f);
        // Started with a target volume of 0.08, DangerTheme begins at 0.01 and fades in over 450
        // frames (9 s) to between 0.08 and 0.095.
        Assert.Equal(0.01f, Source("DangerTheme").volume, 3);
        Run(450);
        Assert.InRange(Source("DangerTheme").volume, 0.08f, 0.095f);
        Assert.True(Source("DangerTheme").isPlaying);
        audio.Stop("DangerTheme");
        Assert.False(Source("DangerTheme").isPlaying);
    }

    [Fact]
    public void EnemyHealthClampsAndDiesAtZero()
    {
        Play();
        var enemy = FirstEnemy();
        var deaths = 0;
        Enemy.OnEnemyDeath += e => deaths++;
        enemy.Health = 10;
        // A health above the maximum is clamped down to MaxHealth.
        Assert.Equal(enemy.MaxHealth, enemy.Health);
        enemy.TakeDamage(1);
        Assert.Equal(enemy.MaxHealth - 1, enemy.Health);
        Assert.Equal(0, deaths);
        // One damage then five kills the enemy, so MaxHealth is at most 6, and the death event is
        // raised as soon as health reaches zero.
        enemy.TakeDamage(5);
        Assert.Equal(1, deaths);
        Run(1);
        // Comparing with == relies on UnityEngine.Object's equality, which treats a destroyed
        // object as null even though the reference is still set.
        Assert.True(enemy == null);
    }

    [Fact]
    public void StationTakesDamageWhileAliveAndIsRepairedOnlyInItsColour()
    {
        Play();
        var station = StationOf(GameColor.Green);
        var lost = 0;
        Station.OnStationDestruction += s => lost++;
        station.TakeDamage(5);
        // A station's full health is 20: five damage leaves 15, a red repair of a green station
        // fails, and a green repair of 30 is capped at 20.
        Assert.False(station.TryRepair(GameColor.Red, 3));
        Assert.Equal(15, station.Health);
        Assert.True(station.TryRepair(GameColor.Green, 30));
        Assert.Equal(20, station.Health);
        // The first hit of 25 destroys the station and raises the event once; the second hit on a
        // dead station raises nothing more, and health stays at 0 rather than going negative.
        station.TakeDamage(25);
        station.TakeDamage(5);
        Assert.False(station.Alive);
        Assert.Equal(1, lost);
        Assert.False(station.TryRepair(GameColor.Green, 5));
        Assert.Equal(0, station.Health);
    }

    [Fact]
    public void RepairGaugeClampsAndAnEmptyGaugeStopsTheRay()
    {
        var ship = Play();
        ship.RepairGauge = 500;
        Assert.Equal(ship.MaxRepairGauge, ship.RepairGauge);
        ship.RepairGauge = -5;
        Assert.Equal(0, ship.RepairGauge);
        // A gauge of 0.5 lasts between 2 and 7 frames of the ray; once it is empty the ray stops,
        // its particles stop and the gauge rests at 0.
        ship.RepairGauge = 0.5f;
        Run(2, KeyCode.Mouse1);
        Assert.True(ship.isRepairing);
        Run(5, KeyCode.Mouse1);
        Assert.False(ship.isRepairing);
        Assert.False(Find<RepairRay>().GetComponent<ParticleSystem>().isPlaying);
        Assert.Equal(0, ship.RepairGauge);
    }

    /// <summary>
    /// Logs each state callback under its name so the test can check their order; a SceneId of -1
    /// loads no scene, while 0 loads the scene that holds the main menu.
    /// </summary>
    class Recorder(string name, int sceneId, List<string> log) : IGameState
    {
        public int SceneId => sceneId;
        public void OnSetup() => log.Add(name + " setup");
        public void OnSceneLoaded() => log.Add(name + " loaded");
        public void OnExitState(IGameState newState) => log.Add(name + " exit");
        public void OnUpdate(float dt) { }
    }

    [Fact]
    public void StateChangeExitsNotifiesSetsUpThenLoads()
    {
        var log = new List<string>();
        StateManager.OnStateChange += s => log.Add("change");
        StateManager.CurrentGameState = new Recorder("a", -1, log);
        StateManager.CurrentGameState = new Recorder("b", 0, log);
        // The expected order is: the old state exits, OnStateChange fires, the new state sets up,
        // and then its scene loads and OnSceneLoaded runs, but only for a state that has a scene.
        Assert.Equal(new[] { "change", "a setup", "a exit", "change", "b setup", "b loaded" }, log);
        Assert.NotNull(Find<MainMenu>());
    }
}
