using UnityEngine;
public class PlayerAudioController : MonoBehaviour
{
    AudioManager audioController;
    // Start is called before the first frame update
    void Start()
    {
        // Cached in Start, so PlayIdleSound before Start has run finds no manager.
        audioController = AudioManager.GetInstance();
    }

    public void PlayIdleSound() {
        audioController.idleAudio.Play(); 
    }
}
