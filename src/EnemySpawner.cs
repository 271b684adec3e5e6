using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// While allowed, spawns an enemy of a random colour on a random side every SpawnInterval seconds
/// and hands it to the queue of its side.
/// </summary>
public class EnemySpawner : MonoBehaviour {

    public static EnemySpawner Instance;
    public bool AllowToSpawn;

    // One prefab for each enemy colour
    public List<GameObject> EnemyPrefabs;
    public float SpawnInterval = 2;
    // Distance from the tower at which enemies appear
    public float SpawnDistance = 10;

    float timer;

    void Awake()
    {
        Instance = this;
    }

    void Update()
    {
        if (!AllowToSpawn)
        {
            timer = 0;
            return;
        }

        timer += Time.deltaTime;

        if (timer >= SpawnInterval)
        {
            timer = 0;
            Spawn();
        }
    }

    void Spawn()
    {
        bool left = Random.Range(0, 2) == 0;
        GameObject enemy = Instantiate(EnemyPrefabs[Random.Range(0, EnemyPrefabs.Count)]);
        enemy.transform.position = new Vector3(left ? -SpawnDistance : SpawnDistance, enemy.transform.position.y, 0);

        if (left)
            EnemyManager.Instance.AddEnemyToLeftQueue(enemy.GetComponent<Enemy>());
        else
            EnemyManager.Instance.AddEnemyToRightQueue(enemy.GetComponent<Enemy>());
    }
}
