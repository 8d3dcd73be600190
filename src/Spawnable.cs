/// <summary>
/// Contract for objects that are set up by OnSpawn after being spawned.
/// </summary>
interface Spawnable
{
    void OnSpawn();
}
