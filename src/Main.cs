/*
 * Runs a game session as a singleton. Awake derives a start signal from screen changes, and Start
 * wires three subscriptions: screen changes that set the continue and cooldown flags, player death
 * that routes to the Continue or results screen, and game start that resets and spawns levels.
 * Levels are spawned one at a time in the difficulty order from the database. Each spawned level's
 * die event destroys it and spawns the next, with currentlevel and the two repetition counters
 * shared between newlevel and IncrementLevel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;

public class Main : MonoBehaviour {

    [HideInInspector]
    public bool Paused = false;

    public UniRx.IObservable<bool> GameStart;

    public Spawner spawner;

    private int currentlevel = 0;

    private int currentrepeticoes = 0;

    private int targetrepeticoes = 0;

    [HideInInspector]
    public ReactiveProperty<bool> GameOver = new ReactiveProperty<bool>();

    [HideInInspector]
    public bool Continue = false;

    [HideInInspector]
    public bool CanContinue = true;

    [HideInInspector]
    public bool ShouldCooldownBeforeSpawn = false;

    [Tooltip("Number of seconds after player revives before enemies respawn")]
    public int RevivalCooldown = 5;

    private static Main _instance;

    /// <summary>
    /// Returns the instance set in Awake, so callers need this object to have awoken first.
    /// </summary>
    public static Main GetInstance() {
        return _instance;
    }

    void Awake() {

        GameStart = ScreenManager.GetInstance().CurrentScreen.Select((screen) => {
            // True only when the Game screen is entered from anywhere but Pause, so resuming from
            // pause does not count as a new start.
            return screen == ScreenManager.ScreenType.Game && ScreenManager.GetInstance().PreviousScreen.Value != ScreenManager.ScreenType.Pause;
        }).ToReactiveProperty();

        _instance = this;
    }

    void Start() {

        Paused = false;
        GameOver.Value = false;

        currentlevel = 0;
        currentrepeticoes = 0;
        targetrepeticoes = 0;

        ScreenManager.GetInstance().CurrentScreen.Subscribe((screen) => {
            // Leaving the Continue screen uses up the single continue, and reaching the results
            // screen restores it for the next run.
            if (ScreenManager.GetInstance().PreviousScreen.Value == ScreenManager.ScreenType.Continue) {
                CanContinue = false;
            }

            if (ScreenManager.GetInstance().CurrentScreen.Value == ScreenManager.ScreenType.Resultado) {
                CanContinue = true;
            }

            // Any screen other than Start or Game marks that the next spawn should wait.
            if (ScreenManager.GetInstance().CurrentScreen.Value != ScreenManager.ScreenType.Start 
                && ScreenManager.GetInstance().CurrentScreen.Value != ScreenManager.ScreenType.Game) {
                ShouldCooldownBeforeSpawn = true;
            }
        });

        PlayerController Player = DataBase.GetInstance().Player;
        Player.Data.Subscribe((player) => {
            if(player.Life <= 0) {
                // A continue is offered only while it is unused and the device has some network
                // connection; otherwise death goes straight to results.
                if (CanContinue && Application.internetReachability != NetworkReachability.NotReachable) {
                    ScreenManager.GetInstance().SetCurrentScreen(ScreenManager.ScreenType.Continue);
                    AudioManager.GetInstance().clickContinueClockSFX.Play();

                } else {
                    ScreenManager.GetInstance().SetCurrentScreen(ScreenManager.ScreenType.Resultado);
                }
            }
        });

        GameStart.Where(start => start).Subscribe(_ => {
            // Score and level progress reset only for a fresh run, from Start or results.
            if (ScreenManager.GetInstance().PreviousScreen.Value == ScreenManager.ScreenType.Start || ScreenManager.GetInstance().PreviousScreen.Value == ScreenManager.ScreenType.Resultado) {
                Player.SetScore(0);
                ResetLevel();
            }

            // Coming back from the Ad screen keeps the current level, while other starts spawn
            // one.
            if (ScreenManager.GetInstance().PreviousScreen.Value != ScreenManager.ScreenType.Ad) {
                newlevel();
            }

            // Looks up a scene object named after the level prefab with the suffix Unity gives
            // instantiated copies, so a start that did not spawn still gets a level.
            if (GameObject.Find(DataBase.GetInstance().LevelPrefab.name + "(Clone)") == null) {
                newlevel();
            }
        });
    }

    private void newlevel() {
        // No level is spawned off the Game screen, so a level that dies there does not start the
        // next one.
        if(ScreenManager.GetInstance().CurrentScreen.Value != ScreenManager.ScreenType.Game) {
            return;
        }

        string[] ordem = DataBase.GetInstance().Levels.order;
        if(currentlevel < ordem.Length) {

            string key = ordem[currentlevel];
            // Picks a random level among those whose difficulty matches the current entry of the
            // order.
            List<LevelData> dataset = DataBase.GetInstance().Levels.levels.Where(x => x.dificuldade == key).ToList();
            LevelData level = dataset[UnityEngine.Random.Range(0, dataset.Count())];
            targetrepeticoes = level.repeticoes;
            GameObject newlevel = spawner.Spawn(level, DataBase.GetInstance().LevelPrefab);
            // The spawned level's die event drives progression through IncrementLevel.
            newlevel.GetComponent<Controller>().die.Subscribe(_ => IncrementLevel(newlevel));
            
        } else {
            Debug.Log("Terminaram levels disponíveis");
        }
    }

    public void IncrementLevel(GameObject o) {

        // A difficulty is replayed until the counter reaches its target: with repeticoes 2, the
        // counter goes 0 to 1 to 2, and the third die advances the level, so it is played three
        // times.
        if (currentrepeticoes == targetrepeticoes) {
            currentlevel++;

            currentrepeticoes = 0;
        } else {
            currentrepeticoes++;
        }

        Destroy(o);
        newlevel();
    }

    public void ResetLevel() {
        currentlevel = 0;
        currentrepeticoes = 0;
    }

    public void PauseGame() {
        if(ScreenManager.GetInstance().CurrentScreen.Value != ScreenManager.ScreenType.Game) {
            return;
        }

        ScreenManager.GetInstance().SetCurrentScreen(ScreenManager.ScreenType.Pause);
        Paused = true;
        // Zero time scale freezes time-scaled updates until UnpauseGame restores 1; unpausing
        // leaves the screen as it is.
        Time.timeScale = 0;
    }

    public void UnpauseGame() {
        Time.timeScale = 1;
        Paused = false;
    }
}
