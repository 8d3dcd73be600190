/*
 * Hooks UI buttons and app suspension to Main's pause and unpause calls.
 */
using System;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using UniRx;

public class PauseHandler : MonoBehaviour {
    [Header("References")]
    public Button[] PauseButtons;
    public Button[] UnpauseButtons;

    void Start() {

        foreach(Button pauseButton in PauseButtons) {
            pauseButton.OnClickAsObservable().Subscribe(_ => {
                Main.GetInstance().PauseGame();
            });
        }

        foreach(Button unpauseButton in UnpauseButtons) {
            unpauseButton.OnClickAsObservable().Subscribe(_ => {
                Main.GetInstance().UnpauseGame();
            });
        }


        // App suspension also pauses, and PauseGame ignores it outside the Game screen.
        Observable.EveryApplicationPause().Subscribe(_ => {
            Main.GetInstance().PauseGame();
        });
    }
}
