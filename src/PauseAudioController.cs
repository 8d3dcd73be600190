/*
 * Plays click sounds for the pause menu's continue, quit and config buttons. Quit also stops the
 * main track and starts the full death track, which the end-game buttons stop again.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;

public class PauseAudioController : MonoBehaviour {
  
    [Header ("References")]
    public Button ContinueButton;
    public Button QuitButton;
    public Button ConfigButton;
    
    void Start () {
        
        ContinueButton.OnClickAsObservable()
            .Subscribe(_ => {

                AudioManager.GetInstance().clickPauseContinueSFX.Play();
            });
        
        QuitButton.OnClickAsObservable()
            .Subscribe(_ => {

                AudioManager.GetInstance().clickPauseRetireSFX.Play();
                AudioManager.GetInstance().trackMain.Stop();
                AudioManager.GetInstance().trackDeathFull.Play();
            });

        ConfigButton.OnClickAsObservable()
            .Subscribe(_ => {

                AudioManager.GetInstance().clickPauseConfigSFX.Play();
            });
    }
}
