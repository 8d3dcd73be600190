/*
 * Moves an object every physics step, either straight down or to the right by Speed in local
 * space, while Main exists and is not paused.
 */
using System;
using UnityEngine;
using UniRx;

public class Movement2D : MonoBehaviour
{
    public enum MovementType
    {
        StraightDown,
        HorizontalOnce
    }

    /// <summary>
    /// These are hidden from the inspector, so they hold whatever code assigns. Speed is a distance
    /// per fixed step and is not scaled by time.
    /// </summary>
    [HideInInspector]
    public float Speed;
    [HideInInspector]
    public MovementType CurrentType;


    [Header("Modifiers")]
    public float SpeedSlow = 0.01f;
    public float SpeedMedium = 0.05f;
    public float SpeedFast = 0.1f;

    // Use this for initialization
    void Start()
    {
        Observable.EveryFixedUpdate()
                  .Subscribe(_ =>
                  {
                      // AddTo ends the subscription when this object is destroyed.
                      if (Main.GetInstance() && !Main.GetInstance().Paused && this != null)
                      {
                          switch (CurrentType)
                          {
                              case MovementType.StraightDown:
                                  transform.Translate(Vector3.down * Speed);
                                  break;
                              case MovementType.HorizontalOnce:
                                  // HorizontalOnce moves along local right by the same amount
                                  // every step.
                                  transform.Translate(Vector3.right * Speed);
                                  break;
                              default:
                                  break;
                          }
                      }
                  }).AddTo(this);
    }
}
