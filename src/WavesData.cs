/// <summary>
/// Serializable list of waves, each with a name and its spawner entries.
/// </summary>
[System.Serializable]
public class WavesData{
    public WaveData[] waves;
}

[System.Serializable]
public class WaveData : Data{
    public string nome;
    public SpawnerData[] spawner;
}
