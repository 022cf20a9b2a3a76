using System;
using UnityEngine;

/// <summary>
/// The planes of one level. A level without a boss prefab never ends: its enemies keep respawning.
/// </summary>
[Serializable]
public class LevelDefinition
{
    public GameObject bossAIPlanePrefab;
    public GameObject[] enemyAIPlanePrefabs;
    public GameObject[] aiPlanePrefabs;
    public int enemiesSimultaneously;
}

/// <summary>
/// One entry per level, indexed by Game.GetCurrentLevelIndex().
/// </summary>
public class LevelDefinitions : MonoBehaviour
{
    public LevelDefinition[] levels;
}
