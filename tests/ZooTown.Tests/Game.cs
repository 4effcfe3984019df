using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The game as the console start runs it, on a fresh data folder, driven by the player's typed commands.
public class Game
{
    public readonly string DataDirectory;

    public Game(string dataDirectory = null, bool isTestMode = false)
    {
        DataDirectory = dataDirectory ?? Path.Combine(Path.GetTempPath(), "zootown-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(DataDirectory);
        lock (Firebase.Analytics.FirebaseAnalytics.Events)
        {
            Firebase.Analytics.FirebaseAnalytics.Events.Clear();
        }
        ZooTownStart.Boot(DataDirectory, isTestMode);
        UnityEngine.Random.InitState(7);
    }

    public static PlayerDataSystem Data
    {
        get { return Singleton<PlayerDataSystem>.Instance; }
    }

    public static GameMainSystem Main
    {
        get { return SingletonMono<GameMainSystem>.Instance; }
    }

    public string Do(string commands)
    {
        StringWriter output = new StringWriter();
        foreach (string command in commands.Split(';'))
        {
            Program.Execute(command, output);
        }
        return output.ToString();
    }

    public GameObject Find(string path)
    {
        return EngineHost.FindPath(path);
    }

    public string Text(string path)
    {
        return Find(path).GetComponent<Text>().text;
    }

    public Game Restart()
    {
        Do("quit");
        return new Game(DataDirectory);
    }

    // A new player's first steps: the elephant on the first place.
    public Game PlaceElephant()
    {
        Do("tap ZooGroup/ZooPlace(Clone)[0]; click SelectAnimalPage/RectTransformSelectGroup/PuzzleElement(Clone)[0]");
        return this;
    }
}
