/*
 * Plays a click sound for each settings control: the music, sound and vibration toggles play
 * theirs only when switched on, and the credits and how-to-play buttons play theirs on every
 * click.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;

public class ConfigAudioController : MonoBehaviour {

    [Header ("References")]
    public Toggle MusicButton;
    public Toggle SoundButton;
    public Toggle VibrationButton;
    public Button CreditsButton;
    public Button HowToPlayButton;
    private bool? lastValueMusic;
    private bool? lastValueSound;
    private bool? lastValueVibration;
    
    void Start() {

        lastValueMusic = null;
        lastValueSound = null;
        lastValueVibration = null;

        // Skip(1) drops the value the observable emits on subscribing, so the current setting at
        // startup makes no sound; switching a toggle off is silent.
        MusicButton.OnValueChangedAsObservable()
            .Skip(1)
            .Subscribe(b => {
                if (b) {
                    AudioManager.GetInstance().clickConfigMusicSFX.Play();
                }
            });

        SoundButton.OnValueChangedAsObservable()
            .Skip(1)
            .Subscribe(b => {
                if (b) {
                    AudioManager.GetInstance().clickConfigSoundsSFX.Play();
                }
            });
        
        VibrationButton.OnValueChangedAsObservable()
            .Skip(1)
            .Subscribe(b => {
                if (b) {
                    AudioManager.GetInstance().clickConfigRumbleSFX.Play();
                }
            });

        CreditsButton.OnClickAsObservable()
            .Subscribe(_ => {
                AudioManager.GetInstance().clickCreditsSFX.Play();
            });

         HowToPlayButton.OnClickAsObservable()
            .Subscribe(_ => {
                AudioManager.GetInstance().clickHowToPlaySFX.Play();
            });
    }
}
