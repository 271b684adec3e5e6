using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test plays the scene that the start builds, on its own saved progress, with the web time
/// service unreachable unless the test serves it, and reads what the game and the stand-ins print.
/// </summary>
public abstract class SceneTest : IDisposable
{
    readonly string prefs = Path.GetTempFileName();
    readonly TextWriter console = Console.Out;
    protected readonly StringWriter Output = new StringWriter();
    protected GameScene Scene;

    protected SceneTest()
    {
        PlayerPrefs.FilePath = prefs;
        HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:1");
        Console.SetOut(Output);
    }

    public void Dispose()
    {
        Console.SetOut(console);
        File.Delete(prefs);
        Assert.Empty(EngineLoop.Errors);
    }

    protected static TestGameManager Game { get { return TestGameManager.Instance; } }
    protected static GUIManager Gui { get { return GUIManager.Instance; } }
    protected static string Gems { get { return CharacterManager.instance.GemsLabel.text; } }

    protected void Start(bool debug = false)
    {
        Scene = GameScene.Build(debug);
        Scene.Run("wait 0.25");
    }

    protected void Run(params string[] commands)
    {
        foreach (string command in commands)
            Scene.Run(command);
    }

    /// <summary>Starts a match past the tutorial; the spawner is slowed where the test places the enemies.</summary>
    protected void Match(bool spawn = false)
    {
        Run("click TestGameManager TutorialCompleted");
        if (!spawn)
            EnemySpawner.Instance.SpawnInterval = 1000;
    }

    /// <summary>Plays a match past the tutorial that ends, by the back button, at the score given.</summary>
    protected void EndMatch(int score)
    {
        Match();
        Game.Score = score;
        Run("press Escape");
    }

    /// <summary>An enemy of the spawner's prefab for the colour, at the back of a side's queue.</summary>
    protected static Enemy Put(EnemyColor color, bool left)
    {
        Enemy enemy = UnityEngine.Object.Instantiate(EnemySpawner.Instance.EnemyPrefabs[(int)color]).GetComponent<Enemy>();
        enemy.transform.position = new Vector3(left ? -12 : 12, 0, 0);
        if (left)
            EnemyManager.Instance.AddEnemyToLeftQueue(enemy);
        else
            EnemyManager.Instance.AddEnemyToRightQueue(enemy);
        return enemy;
    }

    protected static void Save(params (string key, int value)[] values)
    {
        foreach (var (key, value) in values)
            PlayerPrefs.SetInt(key, value);
    }

    protected int Count(string text)
    {
        return Output.ToString().Split(text).Length - 1;
    }

    /// <summary>Points the web time request at the time service on this machine, giving the answer.</summary>
    protected static void ServeTime(Func<string> answer)
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        new Thread(() => TimeService.Serve(listener, answer)) { IsBackground = true }.Start();
        HttpClient.DefaultProxy = new WebProxy("http://" + listener.LocalEndpoint);
    }
}
