using System;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class OpenStore : MonoBehaviour {

    void Start() {
        this.GetComponent<Button>().OnClickAsObservable().Subscribe(_ => {
            // Opens the store page using the product name as the package id.
            Application.OpenURL("market://details?id=" + Application.productName);
        });
    }
}
