/*
 * Turns per-frame touch and mouse input into observables of gestures, limited to the Start and
 * Game screens. Awake builds every stream from EveryUpdate, so each subscriber re-runs the filters
 * once per frame. A press that begins away from the UI sets ValidTouch. The move, press and end
 * streams then require that flag, and it also lets later frames through while the pointer is over
 * UI, until the end event resets it. Touch input reads only the first finger.
 */
using UnityEngine;
using System;
using UniRx;
using UniRx.Triggers;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class TouchHandler : MonoBehaviour {
    [HideInInspector]
	public IObservable<long> CanControlTouch;
    [HideInInspector]
    public IObservable<long> TouchBegan;
	[HideInInspector]
	public IObservable<long> TouchMoved;
	[HideInInspector]
	public IObservable<long> TouchEnded;


    [HideInInspector]
	public IObservable<long> CanControlMouse;
    [HideInInspector]
	public IObservable<long> MouseBegan;
	[HideInInspector]
	public IObservable<long> MousePressing;
	[HideInInspector]
	public IObservable<long> MouseEnded;

    [HideInInspector]
    public Vector3ReactiveProperty Mouseposition;
    [HideInInspector]
	public Vector3ReactiveProperty Touchposition;
    public bool ValidTouch = false;

    static TouchHandler _instance;

    public static TouchHandler GetInstance()
    {
        return _instance;
    }

    void Awake()
	{
        _instance = this;
        
		// Filtering on touchCount first keeps the Input.GetTouch(0) calls below from running when
		// there are no touches.
		var WithTouch = Observable.EveryUpdate().Where(_ => Input.touchCount > 0);
		// A frame passes when the screen is Start or Game and the finger is not over a UI object,
		// or when a valid touch is already in progress. This lets a drag keep going when it moves
		// over UI.
		CanControlTouch = WithTouch
            .Where(_ => 
                                  (ScreenManager.GetInstance().CurrentScreen.Value == ScreenManager.ScreenType.Start ||
                                   ScreenManager.GetInstance().CurrentScreen.Value == ScreenManager.ScreenType.Game) &&
                                   (!EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId) || ValidTouch));
        TouchBegan = CanControlTouch.Where(_ => Input.GetTouch(0).phase == TouchPhase.Began);
        // Began is not filtered by ValidTouch, so it is the stream that starts a gesture.
        TouchBegan.Subscribe(_ => ValidTouch = true);
        TouchMoved = CanControlTouch.Where(_ => Input.GetTouch(0).phase == TouchPhase.Moved && ValidTouch);
        TouchEnded = CanControlTouch.Where(_ => Input.GetTouch(0).phase == TouchPhase.Ended && ValidTouch);
        // The zero-delay Throttle resets the flag after this emission rather than during it, so
        // other TouchEnded subscribers, whose own filter checks ValidTouch, can still pass.
        TouchEnded.Throttle(TimeSpan.FromSeconds(0)).Subscribe(_ => ValidTouch = false);


        var WithMouse = Observable.EveryUpdate();
        // Unlike the touch streams, no input check gates the mouse frames; each stream below
        // filters on the button state itself.
        CanControlMouse = WithMouse.Where(_ => (ScreenManager.GetInstance().CurrentScreen.Value == ScreenManager.ScreenType.Start ||
                                                ScreenManager.GetInstance().CurrentScreen.Value == ScreenManager.ScreenType.Game) && 
                                                (!EventSystem.current.IsPointerOverGameObject() || ValidTouch));
		MouseBegan = CanControlMouse.Where(_ => Input.GetMouseButtonDown(0));
        MouseBegan.Subscribe(_ => ValidTouch = true);
        MousePressing = CanControlMouse.Where(_ => Input.GetMouseButton(0) && ValidTouch);
        MouseEnded = CanControlMouse.Where(_ => Input.GetMouseButtonUp(0) && ValidTouch);
        MouseEnded.Throttle(TimeSpan.FromSeconds(0)).Subscribe(_ => ValidTouch = false);
	}
}
