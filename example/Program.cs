using System;
using System.Globalization;
using System.IO;
using UnityEngine;

/// <summary>
/// Plays the game from typed commands, one a line, until "quit" or the end of input, and prints the
/// screen after each. Game data lives in the folder given as the first argument (else ./game-data), so a
/// second run remembers the first.
/// </summary>
public static class Program
{
    const string HELP = "commands: click NAME | tap left|right | back | wait SECONDS | background | quit";

    public static void Main(string[] args)
    {
        string dataPath = Path.GetFullPath(args.Length > 0 ? args[0] : "game-data");
        Console.WriteLine("game data: " + dataPath + "\n" + HELP);
        var session = new Session(dataPath);
        Console.Write(session.ScreenText());
        string line;
        while (!Engine.quitRequested && (line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            string[] words = line.Trim().Split(' ', 2);
            string argument = words.Length > 1 ? words[1].Trim() : "";
            Console.WriteLine("> " + line.Trim());
            if (words[0] == "click" && !session.Click(argument)) Console.WriteLine("no visible button " + argument);
            else if (words[0] == "tap" && (argument == "left" || argument == "right")) session.Tap(argument == "left");
            else if (words[0] == "back") session.Back();
            else if (words[0] == "background") session.Background();
            else if (words[0] == "wait" && float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds)) session.Wait(seconds);
            else if (words[0] != "click")
            {
                Console.WriteLine(HELP);
                continue;
            }
            Console.Write(session.ScreenText());
        }
    }
}
