/*
 * Helpers that the tests use to load scenes, step frames or seconds, place bubbles and shots,
 * capture console output and start the score server. Time, Input, Engine, Console.Out and
 * WWW_BASE_URL are shared across the whole process, so the assembly attribute turns off parallel
 * test runs.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using Microsoft.AspNetCore.Builder;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Loads the example's scenes and steps the engine stand-in's frames, as the example does.
/// </summary>
static class Play
{
    public static void Scene(string sceneName)
    {
        Scenes.Register();
        // The fixed seed and the cleared time scale, axes, buttons and mouse make each scene start
        // the same, whatever earlier tests left in these statics.
        UnityEngine.Random.InitState(7);
        Time.timeScale = 1f;
        Input.axes.Clear();
        Input.mouseButtons.Clear();
        Input.mousePosition = new Vector3();
        Engine.Load(sceneName);
        Engine.Step();
    }

    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Engine.Step();
        }
    }

    /// <summary>
    /// One frame is added past the whole steps that fit: at 0.02, one second gives 50 + 1 = 51
    /// frames.
    /// </summary>
    public static void Seconds(float seconds) => Frames((int)(seconds / Time.fixedDeltaTime) + 1);

    public static void Until(Func<bool> done)
    {
        // At most 5000 steps with a 1 ms sleep each give web requests time to finish; if done
        // never holds, the loop simply returns.
        for (int i = 0; i < 5000 && !done(); i++)
        {
            Engine.Step();
            Thread.Sleep(1);
        }
    }

    public static T Find<T>() => UnityEngine.Object.FindObjectOfType<T>();

    public static Bubble Bubble(string type, Vector3 position)
    {
        BubbleSpawner spawner = Find<BubbleSpawner>();
        spawner.spawnInterval = 1000f;
        Bubble bubble = UnityEngine.Object.Instantiate(spawner.bubblePrefab, position, Quaternion.identity).GetComponent<Bubble>();
        bubble.Initialize(spawner.bubbleTypes.First(t => t.bubbleName == type));
        return bubble;
    }

    public static float Health(Bubble bubble) => (float)typeof(Bubble).GetField("healthPoint", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(bubble);

    public static Projectile Shot(Vector3 position, float damage)
    {
        GameObject prefab = Find<ShipController>().weapons[0].projectilePrefab;
        Projectile shot = UnityEngine.Object.Instantiate(prefab, position, Quaternion.identity).GetComponent<Projectile>();
        shot.Target = position;
        shot.damage = damage;
        return shot;
    }

    public static string Output(Action action)
    {
        TextWriter console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }

    /// <summary>
    /// The score server stand-in on a free loopback port, with WWW pointed at it.
    /// </summary>
    public static WebApplication Server()
    {
        WebApplication server = ScoreServer.Start(new[] { "--urls", "http://127.0.0.1:0", "--Logging:LogLevel:Default=Warning" });
        // Port 0 lets the system pick a free port, which Urls then reports. WWW reads this
        // variable when each request is built, so it must be set before the game posts anything.
        Environment.SetEnvironmentVariable("WWW_BASE_URL", server.Urls.First());
        return server;
    }
}
