/*
 * A registry of AudioSource fields reached through GetInstance, which returns null until some
 * AudioManager has run Awake; a later instance's Awake replaces the earlier one. GameScene gives
 * every public AudioSource field here its own source object by reflection, and Show lists the
 * fields whose source is playing, so a new field of this type is wired and reported with no other
 * change.
 */
using UnityEngine;

/// <summary>
/// Holds the game's audio sources; the single instance is published in Awake.
/// </summary>
public class AudioManager : MonoBehaviour
{
    [Header("References")]
    public AudioSource trackStart;
    public AudioSource trackMain;
    public AudioSource trackDeathFull;
    public AudioSource trackContinue;
    public AudioSource backgroundCity;

    public AudioSource clickStartSFX;
    public AudioSource clickPauseSFX;
    public AudioSource clickPauseContinueSFX;
    public AudioSource clickPauseRetireSFX;
    public AudioSource clickPauseConfigSFX;
    public AudioSource clickContinueClockSFX;
    public AudioSource clickContinueContinueSFX;
    public AudioSource clickContinueRetireSFX;
    public AudioSource clickResultsContinueSFX;
    public AudioSource clickResultsRetireSFX;
    public AudioSource clickConfigMusicSFX;
    public AudioSource clickConfigSoundsSFX;
    public AudioSource clickConfigRumbleSFX;
    public AudioSource clickCreditsSFX;
    public AudioSource clickHowToPlaySFX;

    public AudioSource shotFiringAudio;
    public AudioSource explodingShotAudio;
    public AudioSource shootingAudio;
    public AudioSource chargingShotAudio;
    public AudioSource playerShotFailAudio;
    public AudioSource deathAudio;
    public AudioSource dyingAudio;
    public AudioSource damageAudio;
    public AudioSource idleAudio;

    static AudioManager _instance;

    public static AudioManager GetInstance()
    {
        return _instance;
    }

    void Awake()
    {
        _instance = this;
    }
}
