using System;
using System.IO;
using UnityEngine;

// The engine stand-in is static: one test at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the host does; button presses go through Program.Run as typed lines.
/// </summary>
static class Play
{
    /// <summary>
    /// A returning player has a save, so no tutorial; a new player starts from an empty store.
    /// </summary>
    public static GameManager Start(bool NewPlayer = false)
    {
        PlayerPrefs.DeleteAll();
        if (!NewPlayer)
        {
            PlayerPrefs.SetInt("Money", 1000);
        }
        return Program.Start();
    }

    public static void Wait(float Seconds)
    {
        Program.Run("wait " + Seconds);
    }

    public static string Printed(Action Act)
    {
        StringWriter Output = new StringWriter();
        TextWriter Before = Console.Out;
        Console.SetOut(Output);
        try
        {
            Act();
        }
        finally
        {
            Console.SetOut(Before);
        }
        return Output.ToString();
    }
}
