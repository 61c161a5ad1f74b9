using System;
using System.IO;
using System.Threading;
using UnityEngine;

/// <summary>
/// Starts the game as the Unity player would: registers the scene and prefab tables, loads the
/// Login scene and runs frames at the game's 30 a second until stopped (Ctrl+C).
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        bool stop = false;
        Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop = true; };

        Scenes.Register();
        PlayerPrefs.FilePath = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
        Application.LoadLevel("Login");

        const float frame = 1f / 30f;
        while (!stop)
        {
            EngineHost.Step(frame);
            Thread.Sleep((int)(frame * 1000));
        }
        PlayerPrefs.Save();
    }
}
