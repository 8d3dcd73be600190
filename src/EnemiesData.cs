/// <summary>
/// Serializable so Unity can serialize it as a field of EnemiesData.
/// </summary>
[System.Serializable]
public class Movimentos {
    public float lento;
    public float medio;
    public float rapido;
}

public class EnemiesData : Data{
    public Movimentos movimentacoes;
    public EnemyData[] inimigos;
}

/// <summary>
/// id matches SpawnerData.id and the prefab's EnemyName; velocidade is "lento", "medio" or "rapido".
/// </summary>
[System.Serializable]
public class EnemyData : Data {
    public string id;
    public Movement2D.MovementType movimento;
    public string velocidade;
    public int pontos;
}
