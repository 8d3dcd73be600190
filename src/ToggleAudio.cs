/*
 * Mutes or unmutes an audio mixer through the Toggle on the same object.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using UniRx;

public class ToggleAudio : MonoBehaviour {

	[Header ("References")]
	public AudioMixer AudioMix;

  	void Start () {

		// Subscribing emits the toggle's current value, so the mixer matches the toggle from the
		// start.
		GetComponent<Toggle>()
            .OnValueChangedAsObservable()
            .Subscribe(x => ChangeVolume(x));
  	}

  	void ChangeVolume (bool on) {

		// The exposed "Volume" parameter is set to 0 dB when on and -80 dB when off.
		AudioMix.SetFloat("Volume", on ? 0 : -80);
	}
}
