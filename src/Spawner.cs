/*
 * Creates spawnable prefabs with their data and defines, through inspector rects, the area where
 * waves place enemies. SpawnerData is one serialized spawn entry with the fields id, x, y and
 * tempo.
 */
using System;
using UnityEngine;
using UniRx;

[System.Serializable]
public class SpawnerData {
    public string id;
    public int x;
    public int y;
    public float tempo;
}

public class Spawner : MonoBehaviour
{
    [Header("References")]

    [Header("Modifiers")]
    public float InitialTimeToSpawn;
    /// <summary>
    /// SpawnArea is relative to this transform; its box is centered at its x and y with its width
    /// and height, as the gizmo draws it.
    /// </summary>
    public Rect SpawnArea;
    [Tooltip("Onde vão ser spawnados inimigos com movimento horizontal")]
    public Vector2 HorizontalSpawnPoint;
    public Rect HorizontalSpawnArea;

    void OnEnable()
    {
        // Clears Main's Continue flag whenever the spawner is enabled.
        if (Main.GetInstance() && Main.GetInstance().Continue)
        {
            Main.GetInstance().Continue = false;
        }
    }

    public GameObject Spawn(Data data, Controller controller)
    {
        // The prefab's GameObject is cloned, and data and OnSpawn are applied to the clone.
        // OnSpawn therefore runs before the caller positions the object.
        var newObj = Instantiate(controller.gameObject);

        newObj.GetComponent<Controller>().data = data;
        newObj.GetComponent<Controller>().OnSpawn();

        return newObj;
	}

    void OnDrawGizmos()
    {
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireCube(transform.position + new Vector3(SpawnArea.x, SpawnArea.y, 0), new Vector3(SpawnArea.width, SpawnArea.height, 1));
        
        // HorizontalSpawnPoint is drawn in world space and is not offset by this transform.
        Gizmos.DrawSphere(HorizontalSpawnPoint, 0.25f);
        Gizmos.DrawWireCube(new Vector3(HorizontalSpawnPoint.x, HorizontalSpawnPoint.y, 0), new Vector3(HorizontalSpawnArea.width, HorizontalSpawnArea.height, 1));
    }
}
