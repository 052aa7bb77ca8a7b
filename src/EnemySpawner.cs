/*
 * Spawns each configured prefab on its own schedule, first spawnBegin seconds after Start and then
 * every spawnInterval seconds. Each spawn lands at a random point within spawnRadius of the
 * spawner. Update adds scaled frame time, so a timeScale of 0 also halts spawning. Each entry
 * spawns at most once per frame, even when several intervals have passed.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

// An enemy spawner that spawns a sequence of `Enemy`s.
public class EnemySpawner : MonoBehaviour
{
    [Serializable]
    private struct EnemySpawnData
    {
        public Enemy enemyPrefab;

        [Tooltip("The interval, in seconds, that this enemy should spawn.")]
        public float spawnInterval;

        [Tooltip("The delay, in seconds, after the game started, that this enemy should start spawning.")]
        public float spawnBegin;

        /// <summary>
        /// Absolute time on timeCounter's clock at which this entry next spawns.
        /// </summary>
        [HideInInspector] public float nextSpawnTime;
    }

    [SerializeField]
    private EnemySpawnData[] enemySpawnData = new EnemySpawnData[2];

    [SerializeField]
    private float spawnRadius = 8;

    private IGameState state;

    private Enemy SpawnEnemy(Enemy enemyPrefab)
    {
        // All three components lie in [0, 1], so offsets only point into the positive octant
        // around the spawner.
        var normal = new Vector3(Random.value, Random.value, Random.value).normalized;
        var r = Random.Range(0, spawnRadius);
        return SpawnEnemy(enemyPrefab, transform.position + normal * r);
    }

    private Enemy SpawnEnemy(Enemy enemyPrefab, Vector3 at)
    {
        var enemy = Instantiate(enemyPrefab);
        enemy.transform.position = at;
        return enemy;
    }

    private void Awake()
    {
        state = StateManager.CurrentGameState;
    }

    private float timeCounter;

    private void Start()
    {
        timeCounter = 0;
        for (var i = 0; i < enemySpawnData.Length; i++)
        {
            enemySpawnData[i].nextSpawnTime = enemySpawnData[i].spawnBegin;
        }
    }

    private void Update()
    {
        timeCounter += Time.deltaTime;
        for (var i = 0; i < enemySpawnData.Length; i++)
        {
            if (enemySpawnData[i].nextSpawnTime <= timeCounter)
            {
                SpawnEnemy(enemySpawnData[i].enemyPrefab);
                // Adding the interval instead of resetting it keeps the schedule from drifting; a
                // zero interval spawns on every frame.
                enemySpawnData[i].nextSpawnTime += enemySpawnData[i].spawnInterval;
            }
        }
    }
}
