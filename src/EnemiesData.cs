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
