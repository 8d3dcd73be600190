/*
 * Destroys every object tagged Enemy whose collider enters this object's 2D trigger.
 */
using UnityEngine;
using UniRx;
using UniRx.Triggers;

public class Despawner : MonoBehaviour {

    public void Start()
    {
        this.OnTriggerEnter2DAsObservable()
            .Subscribe(col =>
            {
                if (col.tag == "Enemy")
                    Destroy(col.gameObject);
            });
    }
}
