/*
 * Serializable holder of the player's life and score counters plus tunable shooting and slide
 * attack values, grouped under inspector headers.
 */
using UnityEngine;

[System.Serializable]
public class PlayerData { 
    public int InitialLife;
    public int NearDeathLife;
    public int Life;
    public int Score;

    [Header ("Modifiers")]
    public float ShootCooldown = 0.1f;
    public float CanceledShotCooldown = 0.5f;
    public float ForceIncrementInterval = 0.5f;
    public float ForceIncrement = 0.1f;
    public float ForceMax = 1f;

    [Space][Header("SlideAttack")]
    public float MinAngle = -45;
    public float MaxAngle = 45;
    public float AngleIncrementMultiplier = 0.5f;
}
