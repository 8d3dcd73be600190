/// <summary>
/// order lists the difficulties, easiest first; Main plays the levels of each in turn.
/// </summary>
[System.Serializable]
public class LevelsData {
    public string[] order;
    public LevelData[] levels;
}

/// <summary>
/// A wave of one difficulty, played repeticoes plus one times before the next difficulty.
/// </summary>
[System.Serializable]
public class LevelData : WaveData {
    public string dificuldade;
    public int repeticoes;
}
