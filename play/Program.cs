// The start: a console program that plays Unity's part for ZooTown and runs the player loop on typed commands.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        // Stays null when no --data is given, and null is what Boot then receives.
        string dataDirectory = null;
        bool isTestMode = false;
        for (int i = 0; i < args.Length; i++)
        {
            // The ++i consumes the path so it is not read again as a flag. A trailing --data with
            // no path is ignored, as is any unknown argument.
            if (args[i] == "--data" && i + 1 < args.Length)
            {
                dataDirectory = Path.GetFullPath(args[++i]);
            }
            else if (args[i] == "--test-mode")
            {
                isTestMode = true;
            }
        }

        ZooTownStart.Boot(dataDirectory, isTestMode);
        Console.WriteLine("ZooTown started. Commands: click PATH, tap PATH, wait SECONDS, away SECONDS, show, quit");

        string line;
        // ReadLine returns null at end of input; the loop then quits the engine itself, whereas
        // "quit" has already called Quit inside Execute before returning 0.
        while ((line = Console.ReadLine()) != null)
        {
            if (!Execute(line, Console.Out))
            {
                return 0;
            }
        }
        EngineHost.Quit();
        return 0;
    }

    // Runs one typed command; false once the game has quit.
    public static bool Execute(string line, TextWriter output)
    {
        line = line.Trim();
        int space = line.IndexOf(' ');
        string command = space < 0 ? line : line.Substring(0, space);
        // Only the first space splits the line: "click  Canvas/Button " gives command "click" and
        // argument "Canvas/Button".
        string argument = space < 0 ? string.Empty : line.Substring(space + 1).Trim();
        switch (command)
        {
            // A blank line does nothing and keeps the loop running.
            case "":
                break;
            case "click":
            case "tap":
                GameObject target = EngineHost.FindPath(argument);
                if (target == null)
                {
                    output.WriteLine("no such object: " + argument);
                    break;
                }
                bool reached = command == "click" ? EngineHost.Click(target) : EngineHost.Tap(target);
                // One engine step runs after the click or tap, before the result line is written.
                EngineHost.Step();
                // A false result from Click or Tap prints "not active: " with the path instead.
                output.WriteLine((reached ? (command == "tap" ? "tapped " : "clicked ") : "not active: ") + argument);
                break;
            case "wait":
            case "away":
                float seconds;
                // The invariant culture makes "1.5" parse the same whatever the machine's locale.
                if (!float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
                {
                    output.WriteLine("not a number: " + argument);
                }
                else if (command == "wait")
                {
                    EngineHost.Run(seconds);
                }
                else
                {
                    // Unlike wait, away goes through Away and then exactly one Step.
                    EngineHost.Away(seconds);
                    EngineHost.Step();
                }
                break;
            case "show":
                foreach (var text in EngineHost.ActiveTexts())
                {
                    // Newlines inside a text become " / ", so each text stays on one output line.
                    output.WriteLine(text.Key + ": " + text.Value.Replace("\n", " / "));
                }
                break;
            case "quit":
                EngineHost.Quit();
                return false;
            default:
                output.WriteLine("unknown command: " + command);
                break;
        }
        return true;
    }
}
