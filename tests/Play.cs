using System;
using UnityEngine;
using Xunit;

// The stand-in's state is global: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the program's own scenes on the stand-in and drives them with its typed commands.</summary>
static class Play
{
    public static void Scene(int index)
    {
        Scenes.Register();
        Host.Start(index);
        Host.Frame();
    }

    /// <summary>The level, with Zappi standing at x on the ground.</summary>
    public static Player_Controller Level(float x = 0)
    {
        Scene(1);
        var player = Get<Player_Controller>("Zappi");
        player.transform.position = new Vector3(x, 1, 0);
        return player;
    }

    public static void Do(string command) => Assert.Null(Program.Run(command.Split(' ')));

    public static void Seconds(float seconds) => Do("wait " + (int)Math.Round(seconds / Host.Step));

    public static T Get<T>(string name) where T : class => GameObject.Find(name)?.GetComponent<T>();

    public static bool Gone(string name) => GameObject.Find(name) == null;

    public static Vector3 At(string name) => GameObject.Find(name).transform.position;
}
