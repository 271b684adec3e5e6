using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds the enemies of each side in the order they came, so the front one is the first.
/// </summary>
public class EnemyManager : MonoBehaviour {

    public static EnemyManager Instance;

    Queue<Enemy> leftQueue = new Queue<Enemy>();
    Queue<Enemy> rightQueue = new Queue<Enemy>();

    void Awake()
    {
        Instance = this;
    }

    public void AddEnemyToLeftQueue(Enemy enemy)
    {
        leftQueue.Enqueue(enemy);
    }

    public void AddEnemyToRightQueue(Enemy enemy)
    {
        rightQueue.Enqueue(enemy);
    }

    public bool CheckLeftQueueForGoblins()
    {
        return leftQueue.Count > 0;
    }

    public bool CheckRightQueueForGoblins()
    {
        return rightQueue.Count > 0;
    }

    public Enemy PeekEnemyFromLeftQueue()
    {
        return leftQueue.Peek();
    }

    public Enemy PeekEnemyFromRightQueue()
    {
        return rightQueue.Peek();
    }

    public void DeleteEnemyFromLeftQueue()
    {
        leftQueue.Dequeue();
    }

    public void DeleteEnemyFromRightQueue()
    {
        rightQueue.Dequeue();
    }

    /// <summary>
    /// Stops spawning and removes the match's enemies, so the next match starts empty.
    /// </summary>
    public void StopEnemies()
    {
        EnemySpawner.Instance.AllowToSpawn = false;

        foreach (Enemy enemy in leftQueue)
            Destroy(enemy.gameObject);
        foreach (Enemy enemy in rightQueue)
            Destroy(enemy.gameObject);

        leftQueue.Clear();
        rightQueue.Clear();
    }
}
