/*
 * Fires the Animator's Back trigger whenever the Start screen is entered from a different screen,
 * and lets UI call Change to switch to the configured Screen.
 */
using UnityEngine;
using UniRx;
using UniRx.Triggers;

public class StartTextView : MonoBehaviour
{
    [Header("Modifiers")]
    public ScreenManager.ScreenType Screen;
    
    void Start()
    {
        ScreenManager.GetInstance()
        .CurrentScreen
        .Subscribe(screen => 
        {
            if(screen == ScreenManager.ScreenType.Start && ScreenManager.GetInstance().PreviousScreen.Value != ScreenManager.ScreenType.Start)
            {
                GetComponent<Animator>().SetTrigger("Back");
            }
        });
    }
    
    public void Change()
    {
        ScreenManager.GetInstance().SetCurrentScreen(Screen);
    }
}
