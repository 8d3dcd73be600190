/*
 * Switches screens when the attached Button is clicked: to NextScreen, or, when Back is set, to
 * the screen the manager reported as previous when this object was enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using UniRx.Triggers;

public class ButtonScreenChange : MonoBehaviour
{
    [Header("Modifiers")]
    public ScreenManager.ScreenType NextScreen;
    public bool Back;
    private ScreenManager.ScreenType previousScreen = ScreenManager.ScreenType.None;
    
    void Start()
    {
        GetComponent<Button>()
            .OnClickAsObservable()
            .Subscribe(_ => {
            if(Back){
                ScreenManager.GetInstance().SetCurrentScreen(previousScreen);
                // Clearing previousScreen lets the next OnEnable capture a fresh previous screen;
                // while it still holds a value, OnEnable keeps the old one.
                previousScreen = ScreenManager.ScreenType.None; 
            }else{
                ScreenManager.GetInstance().SetCurrentScreen(NextScreen);
            }
            });
    }

    void OnEnable(){
        if(previousScreen == ScreenManager.ScreenType.None && ScreenManager.GetInstance()){
            previousScreen = ScreenManager.GetInstance().PreviousScreen.Value;
        }
    }

}
