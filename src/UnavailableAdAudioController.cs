/*
 * When OK is clicked, plays the continue click, stops the clock sound and the full death track,
 * and resumes the main track, the same as the end-game continue button.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;

public class UnavailableAdAudioController : MonoBehaviour {
    
    [Header ("References")]
    public Button OkButton;
    
    void Start () {
        
        OkButton.OnClickAsObservable()
            .Subscribe(_ => {

                AudioManager.GetInstance().clickContinueContinueSFX.Play();
                AudioManager.GetInstance().clickContinueClockSFX.Stop();
                AudioManager.GetInstance().trackMain.Play();
                AudioManager.GetInstance().trackDeathFull.Stop();
            });
    }
}
