/*
 * Drives the player's aiming and shooting from touch input and keeps life and score in the shared
 * PlayerData. TouchHandler's streams are filtered into valid shot began, moved and ended streams,
 * gated by canShoot and validShoot. Horizontal moves steer Angle, ticks while held raise
 * ForceMultiplier, and a release fires a Bullet along the arrow. A fire and a cancel both go
 * through EndTouch, which zeroes angle and force and re-enables shooting after ShootCooldown. Life
 * reaching zero sets IsDead, which cancels the shot; returning to the Game or Start screen while
 * dead raises Ressurect.
 */
using System;
using UnityEngine;
using UniRx;
using UniRx.Triggers;

public class PlayerController : MonoBehaviour
{
    
    /// <summary>
    /// Accumulated from horizontal swipe motion and clamped to MinAngle..MaxAngle; it is passed to
    /// Transform.Rotate, so it is in degrees.
    /// </summary>
    [HideInInspector] public ReactiveProperty<float> Angle = new ReactiveProperty<float>();
    [HideInInspector] public ReactiveProperty<float> ForceMultiplier = new ReactiveProperty<float>();
    [HideInInspector] public ReactiveProperty<bool> CanceledShoot = new ReactiveProperty<bool>();
    [HideInInspector] public ReactiveProperty<bool> IsDead = new ReactiveProperty<bool>();
    /// <summary>
    /// Set true when the Game or Start screen is entered while dead; cleared on entering Game,
    /// Resultado, or Start while canShoot is true.
    /// </summary>
    public ReactiveProperty<bool> Ressurect = new ReactiveProperty<bool>();
    

    /// <summary>
    /// canShoot gates new touches; validShoot marks a shot in progress and gates the move, end and
    /// force-charging steps.
    /// </summary>
    private ReactiveProperty<bool> canShoot = new ReactiveProperty<bool>();
    private ReactiveProperty<bool> validShoot = new ReactiveProperty<bool>();
    
    [HideInInspector] public IObservable<long> ValidShootBegan;
    [HideInInspector] public IObservable<long> ValidShootMoved;
    [HideInInspector] public IObservable<long> ValidShootEnded;

    [Header("References")]
    public GameObject Bullet;
    
    private Vector2 touchStartPosition = new Vector2();
    private Vector2 touchLastPosition =  new Vector2();

    public HighScore highscore;
    public LifeController Life;

    [HideInInspector] public ReactiveProperty<PlayerData> Data;
    
    // Observadores
    private IObservable<long> InputBegan;
    private IObservable<long> InputMoved;
    private IObservable<long> InputEnded;
    /// <summary>
    /// Used below as the tick source for force charging while a shot is in progress.
    /// </summary>
    private IObservable<long> CanControl;


    void Awake(){
        
        if(DataBase.GetInstance())
        {   
            DataBase.GetInstance().Player = this;
            Data = DataBase.GetInstance().PlayerData;
        }else{
            Debug.LogError("Database não inicializada");
        }

        IsDead.Value = false;
        // Dying blocks new shots at once; Start adds a second subscription that also cancels any
        // shot in progress.
        IsDead.Where(val => val).Subscribe(_ => {
            canShoot.Value = false;
        });

        highscore = GetComponent<HighScore>();
        Life = GetComponent<LifeController>();
        
        // The same PlayerData object is mutated, so a plain assignment would compare equal and not
        // notify; the forced notify pushes the change to Data's subscribers.
        Life.life.Subscribe(life => {
            Data.Value.Life = life;
            Data.SetValueAndForceNotify(Data.Value);
        });

        // Life starts at InitialLife and is capped there; it is reset again whenever GameStart
        // emits true.
        Life.InitialLife = Data.Value.InitialLife; 
        Life.MaxLife = Data.Value.InitialLife;
        Life.ResetLife();
        
        Main.GetInstance().GameStart
            .Where(start => start)
            .Subscribe(x => {
                Life.ResetLife();
            });

        Angle.Value = 0;

        InputBegan =  TouchHandler.GetInstance().TouchBegan;
        InputMoved =  TouchHandler.GetInstance().TouchMoved;
        InputEnded =  TouchHandler.GetInstance().TouchEnded;
        CanControl =  TouchHandler.GetInstance().CanControlTouch;


        ValidShootBegan = InputBegan
                        .Where(x => {
                            return canShoot.Value;
                        });
        ValidShootBegan
                        .Subscribe(x => {
                            TouchBeganHandler();
                        });
            
        // Throttle emits 40 ms after the last began event, so validShoot turns on and canShoot off
        // only once touch starts settle; a quick burst of starts yields a single switch.
        ValidShootBegan
                        .Throttle(TimeSpan.FromMilliseconds(40))
                        .Do(x => {
                            validShoot.Value = true;
                            canShoot.Value = false;
                        })
                        .Subscribe();
        
        ValidShootMoved = InputMoved
                        .Where(x => {
                            return validShoot.Value;
                        });
        ValidShootMoved
                        .Subscribe(x => {
                            TouchMovedHandler();
                        });
            
        ValidShootEnded = InputEnded
                        .Where(x => {
                            return validShoot.Value;
                        });
        // The end is also debounced by 40 ms; a cancelled shot consumes the end without firing and
        // clears the cancel flag, and validShoot is cleared in both cases.
        ValidShootEnded
                        .Throttle(TimeSpan.FromMilliseconds(40))
                        .Subscribe(x => {
                            if(!CanceledShoot.Value)
                            {
                                TouchEndedHandler();
                            }else{
                                CanceledShoot.Value = false;
                            }
                            validShoot.Value = false;
                        });

        CanControl
                        .Where(x => {
                            return validShoot.Value;
                        })
                        .ThrottleFirst(TimeSpan.FromSeconds(Data.Value.ForceIncrementInterval))
                        .Subscribe(_ => {
                            if(!CanceledShoot.Value){
                                ForceCalculator();
                            }
                        });
    }

    void Start(){
        // Shooting is enabled here, after Awake has wired the input streams.
        canShoot.Value = true;
        validShoot.Value = false;
        Data.Subscribe(playerData => {
            highscore.SetHighScore(playerData.Score);
        });

        var gameOrStartScreen = ScreenManager.GetInstance()
                                             .CurrentScreen.Where(screen => screen == ScreenManager.ScreenType.Game || screen == ScreenManager.ScreenType.Start);
        ScreenManager.GetInstance()
                     .CurrentScreen.Where(screen => screen == ScreenManager.ScreenType.Game || (screen == ScreenManager.ScreenType.Start && canShoot.Value)|| screen == ScreenManager.ScreenType.Resultado)
                     .Subscribe(_ => {
                        Ressurect.Value = false;
                     });
        // Subscribed after the clearing subscription above, so on entering Game while dead
        // Ressurect is first cleared and then set.
        gameOrStartScreen
                     .Where(_ => IsDead.Value)
                     .Subscribe(_ => {
                          Ressurect.Value = true;
                          IsDead.Value = false;
                     });
        Life.onzero
                     .Subscribe(_ => {
                         IsDead.Value = true;
                     });
        // Death cancels any shot in progress, which also zeroes angle and force and schedules
        // canShoot to return after ShootCooldown.
        IsDead.Where(val => val).Subscribe(_ => {
            CancelShoot();
        });
    }

    void TouchBeganHandler()
    {
        // Both the start and last positions begin at the first touch, so the first move steers by
        // its full offset from there.
        Vector3 firstPosition = Input.GetTouch(0).position;
        touchLastPosition = firstPosition;
        touchStartPosition = firstPosition;
    }

    void ForceCalculator()
    {
        // Passing ForceMax cancels the shot rather than clamping: with increment 1 and max 3, the
        // fourth tick reaches 4 and cancels.
        ForceMultiplier.Value += Data.Value.ForceIncrement;
        if(ForceMultiplier.Value > Data.Value.ForceMax) CancelShoot();
    }

    void CancelShoot()
    {
        // Forcing a notify makes subscribers see the cancel even when the flag was already true.
        CanceledShoot.Value = true;
        CanceledShoot.SetValueAndForceNotify(CanceledShoot.Value);
        EndTouch();
    }

    void TouchMovedHandler()
    {
        Vector3 currentPosition = Input.GetTouch(0).position;
        
        // Only horizontal motion since the previous move steers; e.g. a 10 px move right with
        // multiplier 0.5 adds 5 to Angle before clamping.
        float angleIncrement =  (currentPosition.x - touchLastPosition.x);

        Angle.Value += (angleIncrement * Data.Value.AngleIncrementMultiplier);
        Angle.Value =  Mathf.Clamp(Angle.Value , Data.Value.MinAngle, Data.Value.MaxAngle);
        touchLastPosition =  currentPosition;
    }

    void TouchEndedHandler()
    {
        // The projectile spawns at the arrow, is turned by the same Angle, and gets an impulse
        // along the arrow's up axis scaled by the charged force.
        Vector3 pos = GetComponent<PlayerHeadView>().Arrow.transform.position;
        GameObject projectile = Instantiate(Bullet, pos, Bullet.transform.rotation);
        projectile.transform.Rotate(Vector3.back, Angle.Value);
        Vector2 force = GetComponent<PlayerHeadView>().Arrow.transform.up * ForceMultiplier.Value;
        projectile.GetComponent<Rigidbody2D>().AddForce(force,ForceMode2D.Impulse);
        EndTouch();
    }

    void EndTouch()
    {
        // Runs after the shot has used both values; zeroing Angle notifies the head view, which
        // rotates the arrow back by the difference.
        ForceMultiplier.Value = 0;
        Angle.Value = 0;
        ResetShoot();
    }

    public void IncreaseScore(int amount)
    {
        // Score is changed in place, so a forced notify is needed to reach Data's subscribers.
        Data.Value.Score += amount;
        Data.SetValueAndForceNotify(Data.Value);
    }
    
    public void SetScore(int amount)
    {
        Data.Value.Score = amount;
        Data.SetValueAndForceNotify(Data.Value);
    }

    public void ResetShoot()
    {
        // Each call starts its own timer that re-enables shooting after ShootCooldown seconds.
        Observable.Timer(System.TimeSpan.FromSeconds(Data.Value.ShootCooldown))
                  .Subscribe(_ => {
                      canShoot.Value = true;
                  });
    }

    public void ResetShootOnFail()
    {
        // Like ResetShoot, but waits CanceledShotCooldown seconds.
        Observable.Timer(System.TimeSpan.FromSeconds(Data.Value.CanceledShotCooldown))
                  .Subscribe(_ => {
                      canShoot.Value = true;
                  });
    }

    /// <summary>
    /// Re-enables shooting and clears the cancel flag at once, with no cooldown.
    /// </summary>
    public void RessurectEnd()
    {
        canShoot.Value = true;
        CanceledShoot.Value = false;
    }
}
