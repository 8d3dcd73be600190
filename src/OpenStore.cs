using System;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class OpenStore : MonoBehaviour {

    void Start() {
        this.GetComponent<Button>().OnClickAsObservable().Subscribe(_ => {
            // Opens the store page of this app's package id.
            Application.OpenURL("market://details?id=" + Application.identifier);
        });
    }
}
