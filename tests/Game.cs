using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game from scene 0 with the example's scenes, as a player would.</summary>
static class Game
{
    public static void Start(string prefs = null)
    {
        Engine.Reset();
        PlayerPrefs.file = prefs ?? Path.GetTempFileName();
        Scenes.Register();
        Engine.LoadScene(0);
        Engine.Run(0.1);
    }

    public static void ToMenu(string prefs = null)
    {
        Start(prefs);
        Find<openingscript>("Opening").close();
        Engine.Run(0.5);
    }

    public static menu Controller => Find<menu>("Controller");
    public static menu2 Canvas => Find<menu2>("Canvas");
    public static ParallaxCamera Camera => Find<ParallaxCamera>("Camera");
    public static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();

    public static string Label(GameObject screen, string name) => screen.transform.Find(name).GetComponent<UnityEngine.UI.Text>().text;

    /// <summary>Buys a plane (after reset(0), which gives the money and high score) and starts a flight with it.</summary>
    public static player Fly(int plane)
    {
        ToMenu();
        if (plane > 0)
        {
            Canvas.reset(0);
            Buy(plane);
        }
        Canvas.action(0);
        Engine.Run(0.5);
        return Camera.plane.GetComponent<player>();
    }

    /// <summary>Buys a plane through its dialog, confirmed.</summary>
    public static void Buy(int plane)
    {
        Canvas.BuyPlane(plane);
        Engine.Run(0.3);
        Canvas.confi();
        Engine.Run(0.5);
    }

    /// <summary>Puts the plane at x, high above the obstacles, and an obstacle in its way.</summary>
    public static void Crash(player p, float x)
    {
        p.transform.position = new Vector3(x, 20);
        UnityEngine.Object.Instantiate(Find<mapper>("Mapper").obstacles[1], p.transform.position, Quaternion.Euler(0, 0, 0));
        Engine.Run(0.1);
    }

    public static string Output(Action run)
    {
        TextWriter before = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try { run(); }
        finally { Console.SetOut(before); }
        return output.ToString();
    }
}
