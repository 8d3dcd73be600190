using System;
using System.Linq;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class VibrationManager : MonoBehaviour
{
    [Header("References")]
    public Toggle VibrationToggle;
    [HideInInspector]
    public bool VibrationActive;

    static VibrationManager _instance;

    public static VibrationManager GetInstance()
    {
        return _instance;
    }

    void Awake()
    {
        _instance = this;
    }

	void Start () {

        // VibrationActive starts as the toggle shows it. Skip(1) drops the value emitted on
        // subscribe, so startup never vibrates, and switching on vibrates once.
        VibrationActive = VibrationToggle.isOn;
        VibrationToggle.OnValueChangedAsObservable()
                       .Skip(1)
                       .Subscribe(x => {
                           VibrationActive = x;
                           if (VibrationActive)
                           {
                               Handheld.Vibrate();
                           }
                       });
        
	}
}
