/*
 * Shows each listed element only while the screen manager's current screen is in ActiveScreens and
 * hides it otherwise, re-checking on every screen change.
 */
using System.Collections.Generic;
using UnityEngine;
using UniRx;
using UniRx.Triggers;

public class ActivateScreenElement : MonoBehaviour
{
    [Header("References")]
    public List<GameObject> ScreenElements;

    [Header("Modifiers")]
    public List<ScreenManager.ScreenType> ActiveScreens;

    void Start()
    {
        ScreenManager.GetInstance().CurrentScreen.Subscribe(screen => {

            foreach (GameObject screenElement in ScreenElements){
                // Null or destroyed entries in the list are skipped.
                if(screenElement != null) 
                {
                    screenElement.SetActive(ActiveScreens.Contains(screen));
                }
            }

        });
    }
}
