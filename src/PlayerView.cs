/*
 * Binds the player's state to UI text, animator parameters and sounds. On Start it takes the
 * PlayerController from DataBase and builds streams from its Data, highscore, shot and life
 * observables. Each stream goes to StringView, AnimatorView or AudioView, which acts whenever that
 * stream emits. Held, fired and failed shots drive the Hold, Shot and FailShot parameters, death
 * and resurrection drive Death and Res, and life thresholds switch the death and near-death audio.
 */
using UnityEngine;
using UniRx;
using UniRx.Triggers;

public class PlayerView : MonoBehaviour
{
    [Header("References")]
    public StringView HealthText;
    public StringView ScoreText;
    public StringView ScoreResultText;
    public StringView HighScoreText;
    public StringView HighScoreResultText;
    
    private AudioManager audioController;
    private AnimatorView AnimView;
    private AudioView AudView;
    
    // Start is called before the first frame update
    void Start()
    {
        if(!audioController) 
        {
            audioController = AudioManager.GetInstance();
        }
        if(!AnimView)
        {
            AnimView = GetComponent<AnimatorView>();
        }
        if(!AudView) 
        {
            AudView =  GetComponent<AudioView>();
        }
        
        PlayerController Player =  DataBase.GetInstance().Player;

        HealthText.stream = Player.Data.Select(player => player.Life.ToString());
        ScoreText.stream = Player.Data.Select(player => player.Score.ToString());
        HighScoreText.stream = Player.highscore.currentHighscore.Select(hs => hs.ToString());
        HighScoreResultText.stream = Player.highscore.currentHighscore.Select(hs => hs.ToString());
        ScoreResultText.stream = Player.Data.Select(player => player.Score.ToString());

        
        // Only true values pass, and Skip(1) leaves the first cancel after Start out of the fail
        // effects.
        IObservable<bool> FailedShootStream = Player.CanceledShoot.Where(val => val).Skip(1);
        AnimView.SetTrigger(FailedShootStream, "FailShot");
        AnimView.SetBool(FailedShootStream, "Hold" , false);

        // Hold turns on at most once per ForceIncrementInterval while a valid touch moves and the
        // shot is not cancelled.
        IObservable<long> HoldStream = Player.ValidShootMoved.ThrottleFirst(System.TimeSpan.FromSeconds(Player.Data.Value.ForceIncrementInterval)).Where(_ => !Player.CanceledShoot.Value);
        AnimView.SetBool(HoldStream, "Hold" , true);
        
        // Uses the same 40 ms debounce as PlayerController's fire path and skips cancelled shots,
        // so these effects follow only shots that fired.
        IObservable<long> ReleaseStream = Player.ValidShootEnded.Throttle(System.TimeSpan.FromMilliseconds(40)).Where(_ => !Player.CanceledShoot.Value);
        AnimView.SetBool(ReleaseStream, "Hold" , true);
        AnimView.SetTrigger(ReleaseStream, "Shot");
        AnimView.SetBool(ReleaseStream, "Hold" , false);

        AnimView.SetBool(Player.IsDead.Where(val => val), "Death", true);
        
        
        AnimView.SetBool(Player.IsDead.Where(val => val), "Hold", false);
        AnimView.SetTrigger(Player.Ressurect.Where(val => val), "Res");
        AnimView.SetBool(Player.Ressurect.Where(val => val), "Death", false);


        AnimView.SetTrigger(Player.Life.onhit.Where(x => x > 0), "Hurt");
        
        // ShootView
        AudView.Play(ReleaseStream, audioController.shootingAudio);
        AudView.Stop(ReleaseStream, audioController.chargingShotAudio);
        
        // Data notifies on every life or score change, so these threshold streams re-emit on score
        // changes too; with NearDeathLife 2, life 2 goes to the near-death stream and life 3 to
        // the otherwise stream.
        IObservable<PlayerData> DeathStream = Player.Data.Where(player => player.Life <= 0);
        IObservable<PlayerData> AliveStream = Player.Data.Where(player => player.Life > 0);
        IObservable<PlayerData> NearDeathStream = AliveStream.Where(player => player.Life <= player.NearDeathLife);
        IObservable<PlayerData> OtherwiseStream = AliveStream.Where(player => player.Life > player.NearDeathLife);

        AudView.Play(DeathStream, audioController.deathAudio);
        AudView.Play(DeathStream, audioController.trackMain);
        AudView.Stop(DeathStream, audioController.trackDeathFull);

        // The isPlaying check keeps repeated near-death emissions from restarting the dying sound.
        AudView.Play(NearDeathStream.Where(x => !audioController.dyingAudio.isPlaying), audioController.dyingAudio);
        AudView.Stop(OtherwiseStream, audioController.dyingAudio);


        AudView.Play(FailedShootStream, audioController.playerShotFailAudio);
        AudView.Stop(FailedShootStream, audioController.chargingShotAudio);

        // The charging sound starts at each valid touch start and is stopped by a release or a
        // failed shot.
        AudView.Play(Player.ValidShootBegan, audioController.chargingShotAudio);
        
        AudView.Play(Player.Life.onhit.Where(x => x>0), audioController.damageAudio);
    }
}
