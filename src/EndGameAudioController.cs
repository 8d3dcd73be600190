/*
 * Sets the audio for the two end-of-game buttons. Each plays its own click and stops the clock
 * sound and the full death track. Continue then resumes the main track, while quit starts the
 * continue track instead, so exactly one music track follows either choice.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;

public class EndGameAudioController : MonoBehaviour {
  
    [Header ("References")]
    public Button ContinueButton;
    public Button QuitButton;
    
    void Start () {
        
        ContinueButton.OnClickAsObservable()
            .Subscribe(_ => {

                AudioManager.GetInstance().clickContinueContinueSFX.Play();
                AudioManager.GetInstance().clickContinueClockSFX.Stop();
                AudioManager.GetInstance().trackMain.Play();
                AudioManager.GetInstance().trackDeathFull.Stop();
            });
        
        QuitButton.OnClickAsObservable()
            .Subscribe(_ => {

                AudioManager.GetInstance().clickContinueRetireSFX.Play();
                AudioManager.GetInstance().clickContinueClockSFX.Stop();
                AudioManager.GetInstance().trackContinue.Play();
                AudioManager.GetInstance().trackDeathFull.Stop();
            });
    }
}
