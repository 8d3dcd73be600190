/*
 * Drives an Animator from observables: each emission of a bound stream fires a trigger or sets a
 * bool parameter by name, and the emitted value is ignored.
 */
using UnityEngine;
using UniRx;

public class AnimatorView : MonoBehaviour
{

    public Animator Anim;

    private void Awake()
    {
        // Falls back to the Animator on this object when none is assigned in the inspector.
        if (null == Anim)
        {
            Anim = GetComponent<Animator>();
        }
    }

    public void SetTrigger<T>(IObservable<T> stream, string name)
    {
        stream.Subscribe(k =>
        {
            Anim.SetTrigger(name);
        });
    }

    /// <summary>
    /// Always sets the fixed value, not the stream value.
    /// </summary>
    public void SetBool<T>(IObservable<T> stream, string name, bool value)
    {
        stream.Subscribe(k =>
        {
            Anim.SetBool(name, value);
        });
    }
	
}
