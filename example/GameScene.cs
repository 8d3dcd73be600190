/*
 * Builds a playable scene in code, then drives it from outside. Every object Make creates hangs
 * under one root that stays inactive until the constructor's end, so activating it there is what
 * runs every Awake and OnEnable. The prefab holder is skipped by that activation, and its children
 * are only copied at runtime. After construction, the public methods pass touches, clicks,
 * toggles, messages and queued ad results to Host, most followed by one frame. Show renders a text
 * snapshot of the resulting state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using Screen = ScreenManager.ScreenType;

/// <summary>
/// Does the host's part of a scene: builds the game's objects in code, wires them as the inspector
/// would, then wakes them in creation order; its methods play the player's touches and clicks.
/// </summary>
public class GameScene
{
    public PlayerController Player;
    public Image LifeBar;
    /// <summary>
    /// Both mixers exist before any Awake so the Music and Sound toggles can be handed them; Show
    /// reads their Volume value.
    /// </summary>
    public AudioMixer MusicMixer = new AudioMixer(), SoundMixer = new AudioMixer();
    public Spawner Spawner;
    /// <summary>
    /// One entry per Panel call, keyed by screen; a second panel for the same screen would replace
    /// the first.
    /// </summary>
    public Dictionary<Screen, GameObject> Panels = new Dictionary<Screen, GameObject>();
    public Dictionary<string, Text> Texts = new Dictionary<string, Text>();
    /// <summary>
    /// root is Make's default parent and the switch that wakes the scene; ui parents every panel
    /// and carries the ActivateScreenElement and power-up components.
    /// </summary>
    readonly GameObject root, ui;

    public GameScene()
    {
        // Called before the first GameObject exists, since each GameObject constructor adds itself
        // to Host.objects.
        Host.Reset();
        Application.identifier = "com.example.cloudshooter";
        root = new GameObject("Scene");
        // While the root is off, activeInHierarchy is false for every descendant, so
        // GameObject.AddComponent skips Wake for all components added below it.
        root.SetActive(false);

        // Children activate in the order they were attached, so these five managers get Awake and
        // OnEnable before every object made after them.
        Make("ScreenManager").AddComponent<ScreenManager>();
        var main = Make("Main").AddComponent<Main>();
        Make("TouchHandler").AddComponent<TouchHandler>();
        var data = Make("DataBase").AddComponent<DataBase>();
        var audio = Make("AudioManager").AddComponent<AudioManager>();
        // One child per public AudioSource field of AudioManager, named after the field
        // (trackMain, idleAudio, ...) and stored into it by reflection, so none of those fields
        // stays null.
        foreach (var field in AudioFields)
            field.SetValue(audio, Make(field.Name, audio.gameObject).AddComponent<AudioSource>());

        // Prefabs sit under an inactive parent, so they never wake.
        var prefabs = Make("Prefabs");
        prefabs.SetActive(false);
        var bullet = Make("Bullet", prefabs).AddComponent<Bullet>();
        bullet.tag = "Bullet";
        // GameObject.AddComponent adds RequireComponent types before the component itself; if no
        // Rigidbody2D were present, GetComponent would give null and this line would throw.
        bullet.GetComponent<Rigidbody2D>().mass = 0.03f;
        bullet.ExplosionVisual = Make("Explosion", bullet.gameObject);
        bullet.ExplosionVisual.SetActive(false);
        bullet.MainVisual = Make("Visual", bullet.gameObject);
        data.LevelPrefab = Make("Wave", prefabs).AddComponent<WaveController>();
        data.EnemyPrefabs = new List<EnemyController>();
        // One prefab per entry of the enemies resource, named by its id; DataBase has not woken
        // yet, so the scene reads the file itself, and EnemyName takes the same id that
        // DataBase.Awake uses as the key of Enemies.
        foreach (var enemy in JsonUtility.FromJson<EnemiesData>(Resources.Load<TextAsset>("enemies").text).inimigos)
        {
            var prefab = Make(enemy.id, prefabs);
            prefab.tag = "Enemy";
            prefab.AddComponent<EnemyController>().EnemyName = enemy.id;
            prefab.AddComponent<Movement2D>();
            prefab.AddComponent<Collidable>().damage = 40;
            prefab.AddComponent<CircleCollider2D>();
            data.EnemyPrefabs.Add(prefab.GetComponent<EnemyController>());
        }

        // Make's coordinates are local and the root sits at the origin, so the player stands at
        // world (0, −4).
        var player = Make("Player", root, 0, -4);
        // Setting the Res trigger on this Animator later sends RessurectEnd to the player object.
        player.AddComponent<Animator>().AddEvent("Res", "RessurectEnd");
        player.AddComponent<AnimatorView>();
        player.AddComponent<AudioView>();
        player.AddComponent<HighScore>();
        player.AddComponent<LifeController>().hitTags = new List<string> { "Enemy" };
        Player = player.AddComponent<PlayerController>();
        Player.Bullet = bullet.gameObject;
        var head = player.AddComponent<PlayerHeadView>();
        // Local to the player, so the arrow sits at world (0, −3.5), that is −4 + 0.5.
        head.Arrow = Make("Arrow", player, 0, 0.5f);
        head.DirectionVisual = Make("DirectionVisual", player);
        // Dots at local y 0, 1 and 2; their parent is hidden right after, so none is in play until
        // DirectionVisual is activated.
        for (int i = 0; i < 3; i++) Make("Dot" + i, head.DirectionVisual, 0, i).AddComponent<SpriteRenderer>();
        head.DirectionVisual.SetActive(false);
        head.Head = Make("Head", player);
        head.MaxColor = Color.red;
        var view = player.AddComponent<PlayerView>();
        player.AddComponent<PlayerAudioController>();
        player.AddComponent<CircleCollider2D>().isTrigger = true;

        var lifeView = Make("LifeBar").AddComponent<LifeView>();
        lifeView.stream = player.GetComponent<LifeController>();
        LifeBar = lifeView.lifeBar = lifeView.gameObject.AddComponent<Image>();
        var cloud = Make("Cloud", root, 0, -4.5f);
        cloud.AddComponent<Animator>();
        cloud.AddComponent<AnimatorView>();
        cloud.AddComponent<NuvemResView>();

        var startText = Make("StartText", root, 0, 2);
        startText.tag = "StartText";
        startText.AddComponent<CircleCollider2D>().radius = 1.5f;
        startText.AddComponent<Animator>().AddEvent("Start", "Change");
        startText.AddComponent<StartTextView>().Screen = Screen.Game;

        Spawner = main.spawner = Make("Spawner", root, 0, 5).AddComponent<Spawner>();
        Spawner.SpawnArea = new Rect(0, 0, 6, 2);
        // A circle centred at y −57 with radius 50 reaches up to y −7, three units below the
        // player.
        var despawner = Make("Despawner", root, 0, -57);
        despawner.AddComponent<CircleCollider2D>().radius = 50;
        despawner.GetComponent<CircleCollider2D>().isTrigger = true;
        despawner.AddComponent<Despawner>();

        var camera = Make("Camera");
        // Camera.main picks an active camera tagged MainCamera first, which Show relies on.
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.AddComponent<CameraShake>();
        var particles = Make("Particles").AddComponent<ParticleView>();
        // The one ParticlesInfo object sits in both lists, so a change made through either list
        // shows in the other.
        var explosion = new ParticleView.ParticlesInfo { Name = "explosion", Particle = new List<ParticleSystem> { Make("ExplosionParticle", particles.gameObject).AddComponent<ParticleSystem>() } };
        particles.ParticlesVisual = new List<ParticleView.ParticlesInfo> { explosion };
        particles.ParticlesToSpawn = new List<ParticleView.ParticlesInfo> { explosion };

        ui = Make("UI");
        // ShowOn adds its component to ui, so it can only run once ui exists; the start text
        // itself stays under root, not under a panel.
        ShowOn(startText, Screen.Start);
        var start = Panel(Screen.Start);
        Button(start, "StartConfig", Screen.Config);
        Button(start, "StartPowerUp", Screen.PowerUp);
        Button(start, "Store").gameObject.AddComponent<OpenStore>();
        view.HighScoreText = Label(start, "HighScoreText");
        var powerUpScreen = Panel(Screen.PowerUp);
        Button(powerUpScreen, "PowerUpAd", Screen.Ad);
        Button(powerUpScreen, "PowerUpBack", null, true);
        Panel(Screen.Ad);
        var game = Panel(Screen.Game);
        var pause = Button(game, "Pause");
        var powerUp = ui.AddComponent<PowerUp_ExplodeAllEnemies>();
        powerUp.PowerUpButton = Button(game, "Explode");
        powerUp.CountText = new List<Text> { Text(game, "PowerUpCount"), Text(powerUpScreen, "PowerUpStock") };
        powerUp.ExplosionSound = new AudioClip { name = "explosion" };
        view.HealthText = Label(game, "HealthText");
        view.ScoreText = Label(game, "ScoreText");
        var paused = Panel(Screen.Pause);
        var pauseContinue = Button(paused, "PauseContinue", Screen.Game);
        var pauseQuit = Button(paused, "PauseQuit", Screen.Resultado);
        var pauseConfig = Button(paused, "PauseConfig", Screen.Config);
        var continueScreen = Panel(Screen.Continue);
        var continueAd = Button(continueScreen, "ContinueAd", Screen.Ad);
        var continueQuit = Button(continueScreen, "ContinueQuit", Screen.Resultado);
        var unavailableOk = Button(Panel(Screen.UnavailableAd), "UnavailableOk", Screen.Game);
        var results = Panel(Screen.Resultado);
        var restart = Button(results, "Restart", Screen.Game);
        var resultsQuit = Button(results, "ResultsQuit", Screen.Start);
        view.ScoreResultText = Label(results, "ScoreResultText");
        view.HighScoreResultText = Label(results, "HighScoreResultText");
        var config = Panel(Screen.Config);
        // Music and Sound get a ToggleAudio bound to their mixer; Vibration passes null and gets
        // none.
        var music = Toggle(config, "Music", MusicMixer);
        var sound = Toggle(config, "Sound", SoundMixer);
        var vibration = Toggle(config, "Vibration", null);
        var credits = Button(config, "Credits", Screen.Credits);
        var howToPlay = Button(config, "HowToPlay", Screen.Tutorial);
        Button(config, "ConfigBack", null, true);
        Button(Panel(Screen.Credits), "CreditsBack", null, true);
        Button(Panel(Screen.Tutorial), "TutorialBack", null, true);

        var managers = Make("Managers");
        managers.AddComponent<VibrationManager>().VibrationToggle = vibration;
        managers.AddComponent<MainAudiosController>();
        var pauseHandler = managers.AddComponent<PauseHandler>();
        pauseHandler.PauseButtons = new[] { pause };
        pauseHandler.UnpauseButtons = new[] { pauseContinue, pauseQuit };
        var configAudio = managers.AddComponent<ConfigAudioController>();
        configAudio.MusicButton = music;
        configAudio.SoundButton = sound;
        configAudio.VibrationButton = vibration;
        configAudio.CreditsButton = credits;
        configAudio.HowToPlayButton = howToPlay;
        var endGameAudio = managers.AddComponent<EndGameAudioController>();
        endGameAudio.ContinueButton = continueAd;
        endGameAudio.QuitButton = continueQuit;
        var pauseAudio = managers.AddComponent<PauseAudioController>();
        pauseAudio.ContinueButton = pauseContinue;
        pauseAudio.QuitButton = pauseQuit;
        pauseAudio.ConfigButton = pauseConfig;
        var pauseButtonAudio = managers.AddComponent<PauseButtonAudioController>();
        pauseButtonAudio.PauseButton1 = pause;
        pauseButtonAudio.PauseButton2 = pause;
        var resultsAudio = managers.AddComponent<ResultsAudioController>();
        resultsAudio.RestartButton = restart;
        resultsAudio.QuitButton = resultsQuit;
        managers.AddComponent<UnavailableAdAudioController>().OkButton = unavailableOk;
        // Last, so that it hears of a screen after the panels have switched.
        Make("AdManager").AddComponent<AdManager>();

        // Prefabs and the hidden panels stay asleep here, because Activate skips inactive
        // children. Host.Frame then runs once, so the first command meets a scene that has already
        // had a frame.
        root.SetActive(true);
        Host.Frame();
    }

    // The AudioManager's sources: the scene makes one for each, and Show lists those playing.
    static IEnumerable<System.Reflection.FieldInfo> AudioFields
    {
        // GetFields with no flags returns public fields only, so a private AudioSource on
        // AudioManager gets no object and is not reported by Show.
        get { return typeof(AudioManager).GetFields().Where(f => f.FieldType == typeof(AudioSource)); }
    }

    /// <summary>
    /// Parenting happens before the caller adds any component. The parent setter keeps the world
    /// position, so localPosition is set afterwards to make x and y relative to the parent.
    /// </summary>
    GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0)
    {
        var o = new GameObject(name);
        o.transform.parent = (parent ?? root).transform;
        o.transform.localPosition = new Vector3(x, y, 0);
        return o;
    }

    GameObject Panel(Screen screen)
    {
        // Named from the enum value, for example GamePanel; hidden at once so
        // ActivateScreenElement decides when it shows.
        var panel = Make(screen + "Panel", ui);
        panel.SetActive(false);
        ShowOn(panel, screen);
        Panels[screen] = panel;
        return panel;
    }

    // The element, with its colliders, is in play only on this screen.
    void ShowOn(GameObject element, Screen screen)
    {
        // Each call adds a separate ActivateScreenElement to ui with one element and one screen,
        // so ui carries one per panel plus one for the start text.
        var show = ui.AddComponent<ActivateScreenElement>();
        show.ScreenElements = new List<GameObject> { element };
        show.ActiveScreens = new List<Screen> { screen };
    }

    Button Button(GameObject panel, string name, Screen? next = null, bool back = false)
    {
        var button = Make(name, panel).AddComponent<Button>();
        // A button with neither a next screen nor back gets no ButtonScreenChange; a back button
        // gets NextScreen None and Back true.
        if (next != null || back)
        {
            var change = button.gameObject.AddComponent<ButtonScreenChange>();
            change.NextScreen = next ?? Screen.None;
            change.Back = back;
        }
        return button;
    }

    Text Text(GameObject panel, string name)
    {
        // The indexer assignment means a second control with the same name replaces the first in
        // Texts.
        return Texts[name] = Make(name, panel).AddComponent<Text>();
    }

    StringView Label(GameObject panel, string name)
    {
        var text = Text(panel, name);
        var label = text.gameObject.AddComponent<StringView>();
        label.text = text;
        return label;
    }

    Toggle Toggle(GameObject panel, string name, AudioMixer mixer)
    {
        var toggle = Make(name, panel).AddComponent<Toggle>();
        if (mixer != null) toggle.gameObject.AddComponent<ToggleAudio>().AudioMix = mixer;
        return toggle;
    }

    public Screen Screen { get { return ScreenManager.GetInstance().CurrentScreen.Value; } }

    /// <summary>
    /// FindGameObjectsWithTag returns only objects active in the hierarchy, so the Enemy-tagged
    /// prefabs under the inactive Prefabs object are left out.
    /// </summary>
    public IEnumerable<GameObject> Enemies { get { return GameObject.FindGameObjectsWithTag("Enemy"); } }

    /// <summary>
    /// Each input call hands the event to Host, then runs one frame so scripts see it.
    /// </summary>
    public void Touch(float x, float y) { Host.Touch(x, y); Host.Frame(); }
    public void Move(float x, float y) { Host.MoveTouch(x, y); Host.Frame(); }
    public void Release() { Host.Release(); Host.Frame(); }
    public void Wait(float seconds) { Host.Run(seconds); }

    // A held shot: touch, drag by dx, hold, release, and let the bullet fly.
    public void Shoot(float dx, float hold)
    {
        // Example: Shoot(80, 1) touches at (500, 100), drags to (580, 100) after 0.1 s, holds one
        // more second, releases, then gives the bullet 0.1 s; with dx 0 the touch never moves.
        Touch(500, 100);
        Wait(0.1f);
        if (dx != 0) Move(500 + dx, 100);
        Wait(hold);
        Release();
        Wait(0.1f);
    }

    public void Click(string name)
    {
        Control<Button>(name).onClick.Invoke();
        Host.Frame();
    }

    public void Toggle(string name)
    {
        var toggle = Control<Toggle>(name);
        toggle.isOn = !toggle.isOn;
        Host.Frame();
    }

    static T Control<T>(string name) where T : Component
    {
        // Example: Control<Toggle>("Pause") finds the Pause object but no Toggle on it, and throws
        // "Pause is not a toggle".
        var control = Find(name).GetComponent<T>();
        if (control == null) throw new ArgumentException(name + " is not a " + typeof(T).Name.ToLower());
        return control;
    }

    public void Send(string name, string method, string argument = null)
    {
        // With no argument, Behaviour.Send prefers a method with no parameters; with one, it
        // prefers a one-parameter method.
        Find(name).SendMessage(method, argument);
        Host.Frame();
    }

    /// <summary>
    /// The word is parsed without regard to case, so finished gives ShowResult.Finished; an unknown
    /// word throws ArgumentException. The queued result only makes Advertisement.IsReady true until
    /// an ad is shown.
    /// </summary>
    public void Ad(string result) { Host.QueueAd((ShowResult)Enum.Parse(typeof(ShowResult), result, true)); }

    static GameObject Find(string name)
    {
        // GameObject.Find takes the first object of that name that is active in the hierarchy, so
        // controls on a hidden panel count as absent.
        var o = GameObject.Find(name);
        if (o == null) throw new ArgumentException("nothing named " + name + " is on screen");
        return o;
    }

    public string Show()
    {
        var s = new StringBuilder();
        s.AppendFormat("screen: {0}   time scale: {1}\n", Screen, Time.timeScale);
        s.AppendLine("texts: " + string.Join(", ", Texts.Select(t => t.Key + " " + t.Value.text)));
        s.AppendFormat("life bar: fill {0:0.00}, colour {1}\n", LifeBar.fillAmount, LifeBar.color);
        s.AppendFormat("player: life {0}, angle {1}, charge {2:0.0}\n", Player.Life.life.Value, Player.Angle.Value, Player.ForceMultiplier.Value);
        s.AppendLine("enemies: " + string.Join(", ", Enemies.Select(e => e.name + " at " + e.transform.position).ToArray()));
        float music, sound;
        // GetFloat leaves 0 when Volume was never set on a mixer, so both print 0 until something
        // sets it.
        MusicMixer.GetFloat("Volume", out music);
        SoundMixer.GetFloat("Volume", out sound);
        s.AppendFormat("mixers: music {0}, sound {1}\n", music, sound);
        var camera = Camera.main.transform.position;
        s.AppendFormat("camera: ({0:0.000}, {1:0.000})\n", camera.x, camera.y);
        // GetComponentsInChildren here also walks inactive children; only systems whose isPlaying
        // is true are named.
        s.AppendLine("particles playing: " + string.Join(", ", root.GetComponentsInChildren<ParticleSystem>().Where(p => p.isPlaying).Select(p => p.name)));
        // Trigger counts print as numbers and bools in lower case, as the Animator keeps both in
        // one dictionary.
        s.AppendLine("animators: " + string.Join("; ", root.GetComponentsInChildren<Animator>().Select(a => a.name + " {" + string.Join(", ", a.Parameters.Select(p => p.Key + " " + (p.Value is bool ? p.Value.ToString().ToLower() : p.Value))) + "}")));
        var audio = AudioManager.GetInstance();
        // Names each AudioManager field whose source is playing; this last line has no newline.
        s.Append("playing: " + string.Join(", ", AudioFields.Where(f => ((AudioSource)f.GetValue(audio)).isPlaying).Select(f => f.Name)));
        return s.ToString();
    }
}
