/*
 * Binds AudioSource playback to streams: every value a stream emits plays or stops the given
 * source, whatever that value is.
 */
using UnityEngine;
using UniRx;

public class AudioView : MonoBehaviour {

    public void Play<T>(IObservable<T> stream, AudioSource audio)
    {
        stream.Subscribe(x =>
        {
            audio.Play();
        });
    }

    public void Stop<T>(IObservable<T> stream, AudioSource audio)
    {
        stream.Subscribe(x =>
        {
            audio.Stop();
        });
    }
}
