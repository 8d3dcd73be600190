/*
 * Awake publishes the instance and reads four JSON resources: the player data, wrapped in a
 * ReactiveProperty, then the levels, the enemies and the life colours. Waves is the same array as
 * Levels.levels, not a copy. Enemies is keyed by id, so two entries with one id make ToDictionary
 * throw. Player is not set here.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UniRx;

/// <summary>
/// Loads the game's data from Resources in Awake and holds the prefabs that the scene sets.
/// </summary>
public class DataBase : MonoBehaviour
{
    [Header("References")]
    public Controller LevelPrefab;
    public List<EnemyController> EnemyPrefabs;

    [HideInInspector] public PlayerController Player;
    [HideInInspector] public ReactiveProperty<PlayerData> PlayerData;
    [HideInInspector] public LevelsData Levels;
    [HideInInspector] public LevelData[] Waves;
    [HideInInspector] public Dictionary<string, EnemyData> Enemies;
    [HideInInspector] public LifeData.StateData[] LifeColors;

    static DataBase _instance;

    public static DataBase GetInstance()
    {
        return _instance;
    }

    void Awake()
    {
        _instance = this;
        PlayerData = new ReactiveProperty<PlayerData>(Load<PlayerData>("player"));
        Levels = Load<LevelsData>("levels");
        Waves = Levels.levels;
        Enemies = Load<EnemiesData>("enemies").inimigos.ToDictionary(enemy => enemy.id);
        LifeColors = Load<LifeData.StatesData>("lifecolors").estados;
    }

    T Load<T>(string file)
    {
        return JsonUtility.FromJson<T>(Resources.Load<TextAsset>(file).text);
    }
}
