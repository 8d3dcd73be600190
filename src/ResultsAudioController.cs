/*
 * Audio for the results screen. Restart plays its click, stops the retire click and the continue
 * track, and resumes the main track. Quit plays the retire click, stops the clock sound and the
 * continue track, and returns to the start track.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;

public class ResultsAudioController : MonoBehaviour {
  
    [Header ("References")]
    public Button RestartButton;
    public Button QuitButton;
    
    void Start () {
        
        RestartButton.OnClickAsObservable()
            .Subscribe(_ => {

                AudioManager.GetInstance().clickResultsContinueSFX.Play();
                AudioManager.GetInstance().clickResultsRetireSFX.Stop();
                AudioManager.GetInstance().trackContinue.Stop();
                AudioManager.GetInstance().trackMain.Play();
            });
        
        QuitButton.OnClickAsObservable()
            .Subscribe(_ => {

                AudioManager.GetInstance().clickContinueRetireSFX.Play();
                AudioManager.GetInstance().clickContinueClockSFX.Stop();
                AudioManager.GetInstance().trackContinue.Stop();
                AudioManager.GetInstance().trackStart.Play();
            });
    }
}
