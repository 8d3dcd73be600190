/*
 * Plays the game end to end through a GameScene driver: each test simulates touches, clicks, ad
 * results and elapsed time, then checks screens, scores, life, audio and spawned objects. A new
 * scene is built for each test, and a test can build another one partway through to start a second
 * run. Tests change static state such as Host.PointerOverUI, Application.internetReachability,
 * Time.timeScale and the DataBase and AudioManager singletons. Because of that shared state,
 * parallel runs are turned off.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;
using Screen = ScreenManager.ScreenType;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    GameScene g;
    AudioManager audio;

    public GameTests()
    {
        // xUnit creates a new class instance for each test, so every test starts without this
        // file. Rebuild does not delete it, so saved values carry into a rebuilt scene, and the
        // high score check relies on that.
        File.Delete(Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt"));
        Rebuild();
    }

    void Rebuild()
    {
        // Builds a fresh scene and fetches the audio singleton again, so the assertions read the
        // current run.
        g = new GameScene();
        audio = AudioManager.GetInstance();
    }

    // Shoots the start text; the first wave's first enemy appears at once.
    void Start()
    {
        g.Wait(1);
        g.Shoot(0, 1.1f);
        g.Wait(0.6f);
        Assert.Equal(Screen.Game, g.Screen);
    }

    string Text(string name) { return g.Texts[name].text; }

    /// <summary>
    /// Copies the enemies into an array, so later destructions leave the snapshot unchanged.
    /// Destroyed entries then compare equal to null under Unity's equality.
    /// </summary>
    GameObject[] Enemies { get { return g.Enemies.ToArray(); } }

    static GameObject[] Bullets { get { return GameObject.FindGameObjectsWithTag("Bullet"); } }

    // The first three enemies reach the player: life 100, 60, 20, 0.
    void Die()
    {
        g.Wait(5.3f);
        Assert.Equal(0, g.Player.Life.life.Value);
    }

    [Fact]
    public void ShootingTheStartTextStartsTheGame()
    {
        // The start track only begins after between 0.5 and 1 second has passed.
        g.Wait(0.5f);
        Assert.False(audio.trackStart.isPlaying);
        g.Wait(0.5f);
        Assert.True(audio.trackStart.isPlaying && audio.backgroundCity.isPlaying);
        Start();
        Assert.False(audio.trackStart.isPlaying);
        Assert.True(audio.trackMain.isPlaying);
    }

    [Fact]
    public void ADraggedHeldAndReleasedTouchFiresOneBulletAlongTheArrow()
    {
        // Dragging 40 to the right of the touch gives 20 degrees. Dragging 300 to the right gives
        // 45, the largest angle this test reaches. The force grows while the touch is held.
        g.Touch(500, 100);
        g.Wait(0.1f);
        g.Move(540, 100);
        Assert.Equal(20, g.Player.Angle.Value);
        g.Move(800, 100);
        Assert.Equal(45, g.Player.Angle.Value);
        Assert.Equal(0.1f, g.Player.ForceMultiplier.Value, 3);
        g.Wait(0.5f);
        Assert.Equal(0.2f, g.Player.ForceMultiplier.Value, 3);
        g.Release();
        g.Wait(0.06f);
        var bullets = Bullets;
        Assert.Single(bullets);
        var velocity = bullets[0].GetComponent<Rigidbody2D>().velocity;
        // Equal x and y components mean the bullet flies along the 45 degree aim. After release
        // the angle resets to 0, while the animator's Angle float reads 1.
        Assert.Equal(velocity.x, velocity.y, 3);
        Assert.True(velocity.x > 0);
        Assert.Equal(0, g.Player.Angle.Value);
        Assert.Equal(1, g.Player.GetComponent<Animator>().GetFloat("Angle"));
    }

    [Fact]
    public void AShotHeldPastForceMaxIsCancelled()
    {
        g.Touch(500, 100);
        // 5.5 seconds of holding is enough to pass the force maximum. The release after that fires
        // nothing.
        g.Wait(5.5f);
        Assert.True(g.Player.CanceledShoot.Value);
        g.Release();
        g.Wait(0.1f);
        Assert.Empty(Bullets);
    }

    [Fact]
    public void ATouchThatBeginsOverTheInterfaceAimsNothing()
    {
        // The flag is read when the touch begins, so the later drag is ignored and angle and force
        // stay 0.
        Host.PointerOverUI = true;
        g.Touch(500, 100);
        g.Wait(0.1f);
        g.Move(600, 100);
        g.Wait(0.6f);
        Assert.Equal(0, g.Player.Angle.Value);
        Assert.Equal(0, g.Player.ForceMultiplier.Value);
    }

    [Fact]
    public void AnExplosionKillsTheEnemiesInItsRadiusAndScoresThem()
    {
        Start();
        g.Wait(0.4f);
        g.Shoot(0, 1.1f);
        var bullet = Bullets.Single().GetComponent<Bullet>();
        var enemies = Enemies;
        Assert.Equal(2, enemies.Length);
        while (bullet.GetComponent<Rigidbody2D>().constraints != RigidbodyConstraints2D.FreezeAll) g.Wait(0.02f);
        var at = bullet.transform.position;
        // The 0.5 margin added to ExplosionRadius allows for the enemy's own size; exactly one
        // enemy falls inside it.
        var inside = enemies.Where(e => Distance(e.transform.position, at) <= bullet.ExplosionRadius + 0.5f).ToArray();
        Assert.Single(inside);
        // The kill lands one frame later. The enemy outside the radius survives, and the single
        // kill scores 10.
        g.Wait(0.02f);
        Assert.True(inside[0] == null);
        Assert.True(enemies.Single(e => e != inside[0]) != null);
        Assert.Equal("10", Text("ScoreText"));
    }

    /// <summary>
    /// Planar distance that ignores z.
    /// </summary>
    static float Distance(Vector3 a, Vector3 b) { return (float)Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y)); }

    [Fact]
    public void ABulletAndAnEnemyAreFreedOnceDestroyed()
    {
        Start();
        // Both references are taken inside Weak, so only the scene could keep the objects alive
        // after Explode destroys them.
        var enemy = Weak(() => Enemies.Single().GetComponent<Movement2D>());
        g.Shoot(0, 1.1f);
        var bullet = Weak(() => Bullets.Single().GetComponent<Bullet>());
        g.Click("Explode");
        g.Wait(1);
        Assert.False(Held(bullet));
        Assert.False(Held(enemy));
    }

    // Gets the object in a frame of its own, so that no local of the test holds it.
    [MethodImpl(MethodImplOptions.NoInlining)]
    static WeakReference Weak(Func<object> get) { return new WeakReference(get()); }

    // Whether anything still holds the object once garbage is collected.
    static bool Held(WeakReference o)
    {
        GC.Collect();
        GC.WaitForPendingFinalizers();
        return o.IsAlive;
    }

    [Fact]
    public void WavesFollowOneAnotherAndTheDifficultyAdvances()
    {
        Start();
        // The first wave places enemies at x -0.6 and then 0.6, one second apart. A lateral enemy
        // enters at (-3, 6) about four seconds in.
        Assert.Equal(new[] { -0.6f }, Enemies.Select(e => (float)Math.Round(e.transform.position.x, 2)));
        g.Wait(1);
        var second = Enemies.Single(e => e.name == "reto(Clone)" && e.transform.position.y > 4.5f);
        Assert.Equal(0.6f, second.transform.position.x, 2);
        g.Wait(1);
        Assert.Equal(3, Enemies.Length);
        Assert.DoesNotContain(Enemies, e => e.name.StartsWith("lateral"));
        g.Wait(2);
        var lateral = Enemies.Single(e => e.name == "lateral(Clone)");
        Assert.Equal(-3, lateral.transform.position.x, 0);
        Assert.Equal(6, lateral.transform.position.y, 2);
    }

    [Fact]
    public void AWaveEntryOutOfRangeSpawnsAtRandomInsideTheSpawnArea()
    {
        // Every level's spawner list becomes 20 lateral entries with x = 200. That x is out of
        // range, so each spawn lands at random, and all y values must stay within 4 to 6.
        foreach (var level in DataBase.GetInstance().Levels.levels)
            level.spawner = Enumerable.Range(0, 20).Select(i => new SpawnerData { id = "lateral", x = 200 }).ToArray();
        Start();
        g.Wait(1);
        Assert.True(Enemies.Length >= 20);
        Assert.All(Enemies, e => Assert.InRange(e.transform.position.y, 4, 6));
    }

    [Fact]
    public void EnemiesMoveByTheirMovementAndTheDespawnerRemovesThem()
    {
        Start();
        var enemy = Enemies.Single();
        var before = enemy.transform.position;
        g.Wait(1);
        // A straight-moving enemy falls 2.5 per second with x unchanged. A lateral one moves 0.5
        // per second in x with y unchanged. The despawner has removed the first enemy by about
        // five seconds.
        Assert.Equal(before.y - 2.5f, enemy.transform.position.y, 2);
        Assert.Equal(before.x, enemy.transform.position.x);
        g.Wait(3);
        var lateral = Enemies.Single(e => e.name == "lateral(Clone)");
        before = lateral.transform.position;
        g.Wait(1);
        Assert.Equal(before.x + 0.5f, lateral.transform.position.x, 2);
        Assert.Equal(before.y, lateral.transform.position.y);
        Assert.True(enemy == null);
    }

    [Fact]
    public void AnEnemyReachingThePlayerTakesLife()
    {
        Start();
        Assert.Equal("100", Text("HealthText"));
        // The first enemy reaches the player at about 3.3 seconds, taking 40 life. At 60 the bar
        // fills to 0.6, turns to (1, 200/255, 0) and plays the damage sound. At 20 it turns red
        // and the dying sound plays.
        g.Wait(3.3f);
        Assert.Equal(60, g.Player.Life.life.Value);
        Assert.Equal("60", Text("HealthText"));
        Assert.Equal(0.6f, g.LifeBar.fillAmount);
        Assert.Equal(new Color(1, 200 / 255f, 0), g.LifeBar.color);
        Assert.True(audio.damageAudio.isPlaying);
        Assert.False(audio.dyingAudio.isPlaying);
        g.Wait(1);
        Assert.Equal("20", Text("HealthText"));
        Assert.Equal(Color.red, g.LifeBar.color);
        Assert.True(audio.dyingAudio.isPlaying);
    }

    [Fact]
    public void DeathGoesToContinueOnlineAndToResultsOfflineOrAfterAContinue()
    {
        Start();
        Die();
        Assert.Equal(Screen.Continue, g.Screen);
        // The ad result is set before the click, which is what lets the continue succeed.
        g.Ad("finished");
        g.Click("ContinueAd");
        g.Wait(0.02f);
        Assert.Equal(Screen.Game, g.Screen);
        // A player may continue only once, so the second death goes straight to results.
        g.Player.Life.Damage(100);
        Assert.Equal(Screen.Resultado, g.Screen);

        Rebuild();
        // Offline, death skips the Continue screen.
        Application.internetReachability = NetworkReachability.NotReachable;
        Start();
        Die();
        Assert.Equal(Screen.Resultado, g.Screen);
    }

    [Fact]
    public void ABulletExplodingAtTheStartTextWhileContinueIsUpLeavesTheScreenOnContinue()
    {
        Start();
        g.Wait(4.2f);
        // At 4.2 seconds the third enemy is about to kill the player. A weak shot lands near the
        // start text at (0, 2) while the Continue screen is up.
        g.Shoot(0, 0.5f);
        var bullet = Bullets.Single();
        while (bullet.GetComponent<Rigidbody2D>().constraints != RigidbodyConstraints2D.FreezeAll) g.Wait(0.02f);
        Assert.Equal(Screen.Continue, g.Screen);
        // Within the explosion radius (1) plus the start text collider's (1.5) of where it stands.
        Assert.True(Distance(bullet.transform.position, new Vector3(0, 2, 0)) < 2.5f);
        g.Wait(1);
        Assert.Equal(Screen.Continue, g.Screen);
        Assert.Equal(0, g.Player.Life.life.Value);
    }

    [Fact]
    public void AFinishedContinueAdRevivesThePlayerAndTheWaveGoesOn()
    {
        Start();
        Die();
        g.Ad("finished");
        g.Click("ContinueAd");
        g.Wait(0.02f);
        Assert.Equal(Screen.Game, g.Screen);
        Assert.Equal("100", Text("HealthText"));
        // A revive fires the cloud's res trigger once, clears the player's Death flag and lets the
        // wave carry on.
        Assert.Equal(1, GameObject.Find("Cloud").GetComponent<Animator>().TriggerCount("res"));
        Assert.False(g.Player.GetComponent<Animator>().GetBool("Death"));
        g.Wait(1.5f);
        Assert.Contains(Enemies, e => e.name == "lateral(Clone)");
    }

    [Fact]
    public void AContinueAdThatIsSkippedFailsOrIsNotReadyDoesNotRevive()
    {
        Start();
        Die();
        // A skipped ad sends the player to results, a failed one to UnavailableAd. With no ad
        // result set, the click goes to UnavailableAd at once. OK on that panel resumes the game
        // at full life.
        g.Ad("skipped");
        g.Click("ContinueAd");
        g.Wait(0.02f);
        Assert.Equal(Screen.Resultado, g.Screen);

        Rebuild();
        Start();
        Die();
        g.Ad("failed");
        g.Click("ContinueAd");
        g.Wait(0.02f);
        Assert.Equal(Screen.UnavailableAd, g.Screen);

        Rebuild();
        Start();
        Die();
        g.Click("ContinueAd");
        Assert.Equal(Screen.UnavailableAd, g.Screen);
        Assert.True(GameObject.Find("UnavailableAdPanel").activeSelf);
        g.Click("UnavailableOk");
        Assert.Equal(Screen.Game, g.Screen);
        Assert.Equal("100", Text("HealthText"));
    }

    [Fact]
    public void TheExplodeAllPowerUpDestroysEveryEnemyWhileItLasts()
    {
        Start();
        g.Wait(1);
        Assert.Equal(2, Enemies.Length);
        // Each click spends one of three charges and clears every enemy on screen. With no charges
        // left, a click leaves new enemies alive.
        g.Click("Explode");
        Assert.Empty(Enemies);
        Assert.Equal("x2", Text("PowerUpCount"));
        g.Click("Explode");
        g.Click("Explode");
        g.Wait(1);
        g.Click("Explode");
        Assert.Equal("x0", Text("PowerUpCount"));
        Assert.NotEmpty(Enemies);

        g.Click("Pause");
        g.Click("PauseQuit");
        g.Click("ResultsQuit");
        // Reaches the power-up screen from a finished game. A finished ad restocks to x3 and
        // starts the game.
        g.Click("StartPowerUp");
        g.Ad("finished");
        g.Click("PowerUpAd");
        g.Wait(0.02f);
        Assert.Equal("x3", Text("PowerUpStock"));
        Assert.Equal(Screen.Game, g.Screen);
    }

    [Fact]
    public void APowerUpAdThatFailsOrIsSkippedGivesNothing()
    {
        g.Click("StartPowerUp");
        g.Ad("failed");
        g.Click("PowerUpAd");
        g.Wait(0.02f);
        // A failed ad stays on the power-up screen. A skipped one still starts the game with the
        // default x3.
        Assert.Equal(Screen.PowerUp, g.Screen);
        g.Ad("skipped");
        g.Click("PowerUpAd");
        g.Wait(0.02f);
        Assert.Equal(Screen.Game, g.Screen);
        Assert.Equal("x3", Text("PowerUpCount"));
    }

    [Fact]
    public void PauseFreezesTheGameAndContinueResumesIt()
    {
        Start();
        g.Touch(500, 100);
        g.Wait(1.1f);
        g.Release();
        g.Wait(0.1f);
        var bullet = Bullets.Single().GetComponent<Bullet>();
        var enemy = Enemies.First();
        int count = Enemies.Length;
        g.Click("Pause");
        // Pausing sets the time scale to 0, deactivates live bullets and freezes enemies and
        // spawning. Continue reactivates the bullet, which is gone within a second.
        Assert.Equal(0, Time.timeScale);
        Assert.False(bullet.gameObject.activeSelf);
        var at = enemy.transform.position;
        g.Wait(2);
        Assert.Equal(at.y, enemy.transform.position.y);
        Assert.Equal(count, Enemies.Length);
        Assert.True(bullet != null);
        g.Click("PauseContinue");
        Assert.Equal(Screen.Game, g.Screen);
        Assert.True(bullet.gameObject.activeSelf);
        g.Wait(1);
        Assert.True(enemy.transform.position.y < at.y);
        Assert.True(bullet == null);

        // Sending the app to the background pauses it the same way.
        Host.Background(true);
        Assert.Equal(Screen.Pause, g.Screen);
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void ResultsShowTheScoreAndAHigherScoreRaisesTheHighScore()
    {
        Application.internetReachability = NetworkReachability.NotReachable;
        Start();
        g.Wait(0.4f);
        g.Shoot(0, 1.1f);
        g.Wait(0.6f);
        Die();
        Assert.Equal(Screen.Resultado, g.Screen);
        // One kill gives a score of 10, which becomes the first high score.
        Assert.Equal("10", Text("ScoreResultText"));
        Assert.Equal("10", Text("HighScoreResultText"));

        g.Click("Restart");
        Assert.Equal("0", Text("ScoreText"));
        g.Wait(5.1f);
        // Restart resets the score and replays the waves from the first one. A lower second score
        // leaves the high score at 10.
        Assert.Equal(-0.6f, Enemies.Single(e => e.name == "reto(Clone)" && e.transform.position.y > 4.5f).transform.position.x, 2);
        Die();
        Assert.Equal("10", Text("HighScoreResultText"));

        Rebuild();
        g.Wait(0.1f);
        // The high score survives a rebuilt scene and shows on the start screen.
        Assert.Equal("10", Text("HighScoreText"));
    }

    [Fact]
    public void SettingsSetVolumesAndVibrationAndBackReturns()
    {
        g.Click("StartConfig");
        g.Toggle("Music");
        float volume;
        // Turning a toggle off sets its mixer's Volume to -80, and turning it on sets it back to
        // 0.
        Assert.True(g.MusicMixer.GetFloat("Volume", out volume) && volume == -80);
        g.Toggle("Music");
        Assert.True(g.MusicMixer.GetFloat("Volume", out volume) && volume == 0);
        g.Toggle("Sound");
        Assert.True(g.SoundMixer.GetFloat("Volume", out volume) && volume == -80);
        Assert.True(VibrationManager.GetInstance().VibrationActive);
        g.Toggle("Vibration");
        // Turning vibration off gives no vibration; turning it back on vibrates once.
        Assert.Equal(0, Host.Vibrations);
        g.Toggle("Vibration");
        Assert.Equal(1, Host.Vibrations);
        // ConfigBack returns to whichever screen opened the settings: Start here, Pause below.
        g.Click("ConfigBack");
        Assert.Equal(Screen.Start, g.Screen);

        Start();
        g.Click("Pause");
        g.Click("PauseConfig");
        g.Click("Credits");
        g.Click("CreditsBack");
        g.Click("ConfigBack");
        Assert.Equal(Screen.Pause, g.Screen);
    }

    [Fact]
    public void TheStoreButtonOpensTheStorePage()
    {
        g.Click("Store");
        Assert.Equal("market://details?id=com.example.cloudshooter", Host.OpenedURL);
    }

    [Fact]
    public void EachPanelShowsOnlyOnItsScreen()
    {
        // The empty step checks the first screen. After every click exactly one panel is active,
        // and its key is the current screen.
        foreach (var step in new[] { "", "StartConfig", "HowToPlay", "TutorialBack", "Credits", "CreditsBack", "ConfigBack", "StartPowerUp" })
        {
            if (step != "") g.Click(step);
            Assert.Equal(new[] { g.Screen }, g.Panels.Where(p => p.Value.activeSelf).Select(p => p.Key));
        }
    }

    [Fact]
    public void TheSceneEffectsPlay()
    {
        var camera = GameObject.Find("Camera").transform;
        // Send calls the named method on the named object. A shake moves the camera off the origin
        // and brings it back within 0.2 seconds.
        g.Send("Camera", "Shake");
        Assert.NotEqual(0, Math.Abs(camera.position.x) + Math.Abs(camera.position.y));
        g.Wait(0.2f);
        Assert.Equal(0, Math.Abs(camera.position.x) + Math.Abs(camera.position.y));
        g.Send("Particles", "PlayParticles", "explosion");
        Assert.True(GameObject.Find("ExplosionParticle").GetComponent<ParticleSystem>().isPlaying);
        g.Send("Player", "PlayIdleSound");
        Assert.True(audio.idleAudio.isPlaying);
    }

    [Fact]
    public void LifeStaysBetweenZeroAndMax()
    {
        var life = g.Player.Life;
        // Life starts at 100. 30 damage leaves 70, and -50 damage heals to 120, which clamps to
        // 100. 120 damage from 100 clamps at 0.
        life.Damage(30);
        life.Damage(-50);
        Assert.Equal(100, life.life.Value);
        life.Damage(120);
        Assert.Equal(0, life.life.Value);
    }
}
