/*
 * Starts the city background and the start track one second after the scene starts. It checks the
 * audio manager and each source first and logs a warning instead of playing when one is missing.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using System;

public class MainAudiosController : MonoBehaviour {
	
	void Start () {
        if(AudioManager.GetInstance() != null) {

            if (AudioManager.GetInstance().backgroundCity != null) {

                // Each sound gets its own one-second timer, so the two begin at about the same
                // time.
                Observable.Timer(TimeSpan.FromSeconds(1))
                .Subscribe(_ => {
                    AudioManager.GetInstance().backgroundCity.Play();
                });
            } else {
                Debug.LogWarning("AudioController.GetInstance().backgroundCity não encontrado");
            }

            if(AudioManager.GetInstance().trackStart != null) {

                Observable.Timer(TimeSpan.FromSeconds(1))
                .Subscribe(_ => {
                    AudioManager.GetInstance().trackStart.Play();
                });

            } else {
                Debug.LogWarning("AudioController.GetInstance().trackStart não encontrado");
            }
            
            
        } else {
            Debug.LogWarning("Nenhuma instância de AudioController inicializada");
        }

    }
}
