/*
 * Each SpawnPoint adds itself to the static points list in Awake and removes itself in OnDestroy,
 * so lookups can search live points without querying the scene.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpawnPoint : MonoBehaviour
{
    private void Awake()
    {
        SpawnPoint.points.Add(this);
    }

    private void OnDestroy()
    {
        SpawnPoint.points.Remove(this);
    }

    private void Start()
    {
    }

    private void Update()
    {
    }

    /// <summary>
    /// Returns the first registered point whose location equals sl. If none matches, it falls back
    /// to the earliest registered point, and it returns null only when the list is empty.
    /// </summary>
    internal static SpawnPoint findDefaultOrPrefferedSpawnPoint(SpawnLocation sl)
    {
        if (SpawnPoint.points.Count == 0)
        {
            return null;
        }
        for (int i = 0; i < SpawnPoint.points.Count; i++)
        {
            SpawnPoint spawnPoint = SpawnPoint.points[i];
            if (spawnPoint.location == sl)
            {
                return spawnPoint;
            }
        }
        return SpawnPoint.points[0];
    }

    public static List<SpawnPoint> points = new List<SpawnPoint>();

    public SpawnLocation location;
}
