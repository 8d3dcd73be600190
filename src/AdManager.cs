/*
 * Shows a rewarded Unity Ads video whenever ScreenManager switches to the Ad screen, then sends
 * the player on based on the result. Start subscribes to CurrentScreen. ShowRewardedAd either
 * shows the "rewardedVideo" placement or jumps to UnavailableAd when that placement is not ready.
 * HandleShowResult reads PreviousScreen, which still holds the screen that led to Ad (PowerUp or
 * Continue), to choose between refilling power-ups, resuming the run, or leaving. Awake registers
 * the singleton that GetInstance returns.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UniRx;
using UniRx.Triggers;
using Random = UnityEngine.Random;

public class AdManager : MonoBehaviour
{
    static AdManager _instance;

    public static AdManager GetInstance()
    {
        return _instance;
    }

    void Awake()
    {
        _instance = this;
    }

    void Start()
    {
        // This runs in Start, after ScreenManager's Awake has registered its instance. The
        // property pushes its current value (Start) on subscribe, and that value is ignored here.
        ScreenManager.GetInstance().CurrentScreen
                        .Subscribe(screen =>
                        {
                            if (screen == ScreenManager.ScreenType.Ad)
                            {
                                ShowRewardedAd();
                            }
                        });    
    }

    public void ShowRewardedAd()
    {
        if (Advertisement.IsReady("rewardedVideo"))
        {
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideo", options);
        }
        else
        {
            ScreenManager.GetInstance().SetCurrentScreen(ScreenManager.ScreenType.UnavailableAd);
        }
    }

    void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                // A finished ad after PowerUp refills every power-up's Count to its Max before
                // returning to Game; a count of 1 with Max 3 becomes 3.
                if (ScreenManager.GetInstance().PreviousScreen.Value == ScreenManager.ScreenType.PowerUp)
                {
                    foreach (PowerUp p in PowerUp.PowerUpList)
                    {
                        p.Count.Value = p.Max;
                    }
                } 
                else if (ScreenManager.GetInstance().PreviousScreen.Value == ScreenManager.ScreenType.Continue)
                {
                    // Spawner.OnEnable clears this flag the next time the spawner is enabled.
                    Main.GetInstance().Continue = true;
                    ScreenManager.GetInstance().SetCurrentScreen(ScreenManager.ScreenType.Game);
                }
                // Any other previous screen also lands on Game after a finished ad.
                ScreenManager.GetInstance().SetCurrentScreen(ScreenManager.ScreenType.Game);
                break;
            case ShowResult.Skipped:
                // Skipping grants nothing: a power-up ad returns to Game unchanged, and a continue
                // ad ends at the results screen. For any other previous screen, Ad stays current.
                if (ScreenManager.GetInstance().PreviousScreen.Value == ScreenManager.ScreenType.PowerUp)
                {
                    ScreenManager.GetInstance().SetCurrentScreen(ScreenManager.ScreenType.Game);
                }
                else if (ScreenManager.GetInstance().PreviousScreen.Value == ScreenManager.ScreenType.Continue)
                {
                    ScreenManager.GetInstance().SetCurrentScreen(ScreenManager.ScreenType.Resultado);
                }
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                // On failure the player goes back to the power-up screen or is shown the
                // unavailable screen; any other previous screen stays on Ad.
                if (ScreenManager.GetInstance().PreviousScreen.Value == ScreenManager.ScreenType.PowerUp)
                {
                    ScreenManager.GetInstance().SetCurrentScreen(ScreenManager.ScreenType.PowerUp);
                }
                else if (ScreenManager.GetInstance().PreviousScreen.Value == ScreenManager.ScreenType.Continue)
                {
                    ScreenManager.GetInstance().SetCurrentScreen(ScreenManager.ScreenType.UnavailableAd);
                }
                break;
        }
    }
}
