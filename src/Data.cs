/// <summary>
/// Base of the data that Spawner hands to a spawned Controller.
/// </summary>
[System.Serializable]
public class Data {
}
