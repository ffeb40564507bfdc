// Test helpers: a fresh engine with the example's levels, and what the last frame drew.
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// These static helpers are shared by every test class, and the assembly attribute runs the tests
/// one at a time.
/// </summary>
public static class Game
{
    public static void Load(int level)
    {
        Host.Reset();
        Levels.Register();
        Host.LoadLevel(level);
        // One frame runs so that Host.Screen holds what the level draws, which Drawn and ClickOn
        // read.
        Host.Frames(1);
    }

    public static Host.Drawn Drawn(string text)
    {
        // Matches the drawn text exactly and returns the first hit in draw order, or the default
        // when nothing matches.
        return Host.Screen.FirstOrDefault(d => d.text == text);
    }

    public static void ClickOn(string text)
    {
        Rect r = Drawn(text).rect;
        // Clicks the centre of the rect: a rect at (10, 20) sized 100×40 is clicked at (60, 40).
        Host.Click(r.x + r.width / 2, r.y + r.height / 2);
    }

    public static void Near(Vector3 expected, Vector3 actual)
    {
        // The 0.01 tolerance applies to the Euclidean distance between the vectors, not to each
        // component.
        Assert.True(Vector3.Distance(expected, actual) < 0.01f, "expected " + expected + ", got " + actual);
    }

    public static T Find<T>(string name) where T : Component
    {
        return GameObject.Find(name).GetComponent<T>();
    }
}

public static class Files
{
    // Runs a step with one Resources file replaced (null: removed), then puts it back.
    public static void With(string name, string text, System.Action step)
    {
        string path = System.IO.Path.Combine(System.AppContext.BaseDirectory, "Resources", name);
        // The current text is read before the try block, so the file must exist. The finally block
        // writes it back even when step throws or text is null.
        string old = System.IO.File.ReadAllText(path);
        try
        {
            System.IO.File.Delete(path);
            if (text != null)
            {
                System.IO.File.WriteAllText(path, text);
            }
            step();
        }
        finally
        {
            System.IO.File.WriteAllText(path, old);
            // Reset and Reinit run afterwards so the interface rereads the restored file instead
            // of keeping what step loaded.
            Host.Reset();
            Interface.Reinit();
        }
    }
}
