/*
 * The host: registers the levels, loads level 0 and runs the commands typed on standard input,
 * one a line, printing what the game logs, plays and loads. An optional argument names the
 * platform (for example Android, which flies by tilt).
 */
using System;
using System.IO;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        Host.Reset();
        Host.Echo = true;
        // Player prefs are kept in a file beside the binaries.
        Host.SetPrefsFile(Path.Combine(AppContext.BaseDirectory, "playerprefs.txt"));
        RuntimePlatform platform;
        // Enum.TryParse here is case-sensitive and also accepts a number; an unknown name or a
        // missing argument leaves the platform as it was.
        if (args.Length > 0 && Enum.TryParse(args[0], out platform))
        {
            Host.SetPlatform(platform);
        }
        Levels.Register();
        // Level 0 is loaded and one frame is run before the first command is read.
        Host.LoadLevel(0);
        Host.Frames(1);

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Split keeps empty words. An empty line gives the command "", which does nothing, and
            // a doubled space gives an empty argument that fails to parse.
            string[] words = line.Trim().Split(' ');
            // An exception from a command, such as a missing argument (IndexOutOfRangeException)
            // or a bad number, is printed and the loop reads the next line.
            try
            {
                if (!Run(words[0], words))
                {
                    return;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e.GetType().Name + ": " + e.Message);
            }
        }
    }

    static float Number(string[] words, int index)
    {
        // Invariant culture reads 1.5 the same under every locale. Callers that need an int
        // truncate, so frames 2.9 runs 2.
        return float.Parse(words[index], System.Globalization.CultureInfo.InvariantCulture);
    }

    static KeyCode Key(string name)
    {
        // Case-insensitive, so space gives KeyCode.Space.
        return (KeyCode)Enum.Parse(typeof(KeyCode), name, true);
    }

    static bool Run(string command, string[] words)
    {
        switch (command)
        {
            case "level":
                Host.LoadLevel((int)Number(words, 1));
                Host.Frames(1);
                break;
            case "frames": Host.Frames((int)Number(words, 1)); break;
            case "press": Host.Press(Key(words[1])); break;
            case "release": Host.Release(Key(words[1])); break;
            case "tap": Host.Tap(Key(words[1])); break;
            case "click": Host.Click(Number(words, 1), Number(words, 2)); break;
            case "hold": Host.Hold(Number(words, 1), Number(words, 2)); break;
            case "drop": Host.Drop(); break;
            // Rejoining with single spaces restores the text exactly as typed after the command,
            // inner spaces included. The two characters \b become a backspace character.
            case "type": Host.Type(string.Join(" ", words, 1, words.Length - 1).Replace("\\b", "\b")); break;
            case "tilt": Host.Tilt(new Vector3(Number(words, 1), Number(words, 2), Number(words, 3))); break;
            case "screen": Console.Write(Host.PrintScreen()); break;
            case "where":
                // The rest is rejoined so names with spaces work, as in where Main Camera.
                GameObject found = GameObject.Find(string.Join(" ", words, 1, words.Length - 1));
                Console.WriteLine(found == null ? "no such object" : found.name + " at " + found.transform.position + " turned " + found.transform.eulerAngles);
                break;
            case "quit": return false;
            case "": break;
            default: Console.WriteLine("unknown command: " + command); break;
        }
        return true;
    }
}
