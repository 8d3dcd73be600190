/*
 * Base for spawnable objects: Spawner sets data, then calls OnSpawn.
 */
using UnityEngine;
using UniRx;

public abstract class Controller : MonoBehaviour, Spawnable {

    public Data data;
    public IObservable<bool> die;
    public IObservable<bool> spawn;

    public abstract void OnSpawn();

}
