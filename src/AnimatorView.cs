using UnityEngine;
using UniRx;

public class AnimatorView : MonoBehaviour
{

    public Animator Anim;

    private void Awake()
    {
        if (null == Anim)
        {
            Anim = GetComponent<Animator>();
        }
    }

    /// <summary>
    /// Each call adds a lasting subscription. Every value fires the trigger, and the value itself
    /// is ignored.
    /// </summary>
    public void SetTrigger<T>(IObservable<T> stream, string v)
    {
        stream.Subscribe(k =>
        {
            Anim.SetTrigger(v);
        });
    }

    /// <summary>
    /// Always sets the fixed v2, not the stream value.
    /// </summary>
    public void SetBool<T>(IObservable<T> stream, string v1, bool v2)
    {
        stream.Subscribe(k =>
        {
            Anim.SetBool(v1, v2);
        });
    }
	
}
