using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays a scene of the host as a player would: commands in, what the game prints out.
/// </summary>
static class Jogo
{
    static Jogo()
    {
        TcpListener free = new TcpListener(IPAddress.Loopback, 0);
        free.Start();
        string url = "http://localhost:" + ((IPEndPoint)free.LocalEndpoint).Port + "/jogo/rotinas/";
        free.Stop();
        GameServer.Start(url);
        Environment.SetEnvironmentVariable("GAME_SERVER", url);
    }

    /// <summary>
    /// Starts the scene on a fresh profile holding the given "key=value" preferences.
    /// </summary>
    public static void Start(string scene, params string[] prefs)
    {
        PlayerPrefs.DeleteAll();
        foreach (string pref in prefs)
        {
            PlayerPrefs.SetString(pref.Split('=')[0], pref.Split('=')[1]);
        }
        Host.Start(scene);
    }

    /// <summary>
    /// Runs the host's commands, one a line, and returns what they printed.
    /// </summary>
    public static string Do(string commands)
    {
        StringWriter output = new StringWriter();
        TextWriter old = Console.Out;
        Console.SetOut(output);
        try
        {
            foreach (string line in commands.Split('\n'))
            {
                Host.Execute(line);
            }
        }
        finally
        {
            Console.SetOut(old);
        }
        return output.ToString();
    }

    public static string Walk(string axis, int value, int frames)
    {
        return Do("axis " + axis + " " + value + "\nrun " + frames + "\naxis " + axis + " 0");
    }

    public static GameObject Find(string name) => GameObject.Find(name);
}
