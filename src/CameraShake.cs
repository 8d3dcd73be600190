/*
 * Shakes a camera for a set time by moving it to a random nearby position every 0.01 seconds, then
 * snapping its local position back to zero. Shake starts the repeating DoShake and schedules
 * StopShake, which cancels it.
 */
using UnityEngine;

public class CameraShake : MonoBehaviour
{
    [Header("References")]
    public Camera mainCam;

    [Header("Modifiers")]
    public float ShakeAmt = 0.05f;
    public float ShakeLenght = 0.1f;

    float shakeAmount;

    void Awake()
    {
        if (mainCam == null)
            mainCam = Camera.main;
    }

    public void Shake()
    {
        Shake(ShakeAmt, ShakeLenght);
    }

    public void Shake(float amt, float length)
    {
        shakeAmount = amt;
        InvokeRepeating("DoShake", 0, 0.01f);
        Invoke("StopShake", length);
    }

    void DoShake()
    {
        if (shakeAmount > 0)
        {
            Vector3 camPos = mainCam.transform.position;
            // Random.value is in [0, 1], so each offset lies in [-amt, amt]; an amount of 0.05
            // gives offsets from -0.05 to 0.05. Each offset is added to the current position, so
            // they build up over the shake.
            float offsetX = UnityEngine.Random.value * shakeAmount * 2 - shakeAmount;
            float offsetY = UnityEngine.Random.value * shakeAmount * 2 - shakeAmount;
            camPos.x += offsetX;
            camPos.y += offsetY;
            mainCam.transform.position = camPos;
        }
    }

    void StopShake()
    {
        CancelInvoke("DoShake");
        mainCam.transform.localPosition = Vector3.zero;
    }
}
