/*
 * Tracks an object's life as a ReactiveProperty and turns 2D trigger hits into damage. Awake
 * builds the streams: onhit maps each entering collider to the Collidable damage of tagged
 * objects, and the life streams filter for the zero, max and initial values. Start feeds onhit
 * into Damage, which clamps life and signals ondamage.
 */
using System;
using UniRx;
using System.Collections.Generic;
using UnityEngine;
using UniRx.Triggers;

public class LifeController : MonoBehaviour
{
    public int InitialLife;
    public int MaxLife;

    public IObservable<int> onhit;
    public IObservable<int> onzero;
    public IObservable<int> onmaxlife;
    public IObservable<int> oninitiallife;
    public IObservable<int> ondamage;

    public ReactiveProperty<int> life = new ReactiveProperty<int>();
    public List<string> hitTags;

    void Awake()
    {
        // A collider whose tag is not in hitTags, or that has no Collidable, maps to 0, which
        // still goes through Damage and signals ondamage.
        onhit = this.OnTriggerEnter2DAsObservable()
                    .Select(col =>
                    {
                        if (hitTags.Contains(col.gameObject.tag))
                        {
                            if (col.gameObject.GetComponent<Collidable>())
                            {
                                return col.gameObject.GetComponent<Collidable>().damage;
                            }
                            return 0;
                        }
                        return 0;
                    });
        // ReactiveProperty pushes its current value on subscribe, so a subscriber sees a match at
        // once if life already equals the target.
        onzero = life.Where(l => l == 0);
        onmaxlife = life.Where(l => l == MaxLife);
        oninitiallife = life.Where(l => l == InitialLife);
        // A ReplaySubject replays every past emission to late subscribers.
        ondamage = new ReplaySubject<int>();
    }

    void Start()
    {
        onhit.Subscribe(x => {
                            Damage(x);
                        });

    }
    
    public void Damage(int amount)
    {
        // Clamps life to [0, MaxLife], and a negative amount heals. With life 3 and MaxLife 5,
        // Damage(5) gives 0 and Damage(-4) gives 5 instead of 7. ondamage then emits 1 on every
        // call, whatever the amount.
        if (life.Value - amount <= 0)
        {
            life.Value = 0;
        }
        else if (life.Value - amount >= MaxLife)
        {
            life.Value = MaxLife;
        }
        else {
            life.Value -= amount;
        }
        (ondamage as ReplaySubject<int>).OnNext(1);
    }

    public void ResetLife()
    {
        // Sets life without signaling ondamage; views learn of the reset through oninitiallife.
        life.Value = InitialLife;
    }
}
