/*
 * Plays the same pause click sound from either of two pause buttons, so both give identical audio
 * feedback; each button has its own subscription.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;

public class PauseButtonAudioController : MonoBehaviour {
  
    [Header ("References")]
    public Button PauseButton1;
    public Button PauseButton2;
    
    void Start () {
        
        PauseButton1.OnClickAsObservable()
            .Subscribe(_ => {
                
                AudioManager.GetInstance().clickPauseSFX.Play();
            });
        
         PauseButton2.OnClickAsObservable()
            .Subscribe(_ => {
                
                AudioManager.GetInstance().clickPauseSFX.Play();
            });
    }
}
