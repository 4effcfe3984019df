/*
 * Boots the console game on its own data folder and exposes it to tests: Do feeds
 * semicolon-separated player commands to Program.Execute and returns their output, Find and Text
 * read objects by path, and Data and Main reach the game's singletons. Restart quits, which saves,
 * then boots again on the same folder; Cleared and PlaceElephant build the usual starting states
 * on top of that.
 */
using System;
using System.IO;
using System.Linq;
using Firebase.Analytics;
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
        // A new folder for each Game unless one is passed, so each test starts with no save.
        DataDirectory = dataDirectory ?? Path.Combine(Path.GetTempPath(), "zootown-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(DataDirectory);
        lock (FirebaseAnalytics.Events)
        {
            // Cleared on every boot, including a restart, so HasEvent sees only events since the
            // latest boot.
            FirebaseAnalytics.Events.Clear();
        }
        ZooTownStart.Boot(DataDirectory, isTestMode);
        // Seeding after boot makes the random draws that follow the same on every run.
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

    // A player past the tutorial, with the elephant on the first place.
    public static Game Cleared(Action setUp = null)
    {
        Game game = new Game().PlaceElephant();
        Data.NoobStep = NoobStepName.Clear;
        if (setUp != null)
        {
            // setUp runs before the restart, so its changes are saved by quit and loaded again.
            setUp();
        }
        return game.Restart();
    }

    public static bool HasEvent(string name, string parameter = null, string value = null)
    {
        lock (FirebaseAnalytics.Events)
        {
            // With no parameter, any event of that name matches; otherwise the parameter's value
            // must equal value as text.
            return FirebaseAnalytics.Events.Any(e => e.Name == name && (parameter == null || e.Parameters[parameter].ToString() == value));
        }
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
