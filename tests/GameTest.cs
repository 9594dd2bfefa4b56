using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts a scene afresh, drives it with the host's commands and reads what it printed.
public abstract class GameTest
{
    protected readonly StringWriter Output = new();

    static GameTest() => Scenes.Register();

    protected GameTest(string scene = "Level")
    {
        Console.SetOut(Output);
        SceneManager.LoadScene(scene);
        Run("frames 1");
    }

    protected static void Run(params string[] commands)
    {
        foreach (var command in commands) Commands.Run(command);
    }

    protected static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();

    protected static bool Shown(string name) => GameObject.Find(name) != null;

    protected static Vector3 PlayerPosition => Scenes.Player.transform.position;

    protected static PlayerCamera Camera => Scenes.Player.GetComponent<PlayerCamera>();

    protected int Count(string text) => Output.ToString().Split(text).Length - 1;
}
