/*
 * Holds the current and previous screen as reactive properties that other components watch to
 * drive the UI flow. Awake registers the singleton and sets both to Start.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UniRx;
using UniRx.Triggers;

public class ScreenManager : MonoBehaviour
{

    public enum ScreenType
    {
        Start,
        PowerUp,
        Ad,
        Game, 
        Pause,
        Continue,
        Resultado,
        Config,
        Credits,
        Tutorial,
        None,
        UnavailableAd
    }

    public ReactiveProperty<ScreenType> CurrentScreen = new ReactiveProperty<ScreenType>();
    public ReactiveProperty<ScreenType> PreviousScreen = new ReactiveProperty<ScreenType>();

    static ScreenManager _instance;

    public static ScreenManager GetInstance()
    {
        return _instance;
    }

    void Awake()
    {
        _instance = this;
        CurrentScreen.Value = ScreenType.Start;
        PreviousScreen.Value = ScreenType.Start;
    }

    void Start()
    {
    }

    public void SetCurrentScreen(ScreenType screen)
    {
        // Previous is written before Current, so subscribers reacting to the new screen already
        // see where it came from. Going from Continue to Ad leaves PreviousScreen at Continue.
        PreviousScreen.Value = CurrentScreen.Value;
        CurrentScreen.Value = screen;
    }
}
