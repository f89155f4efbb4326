using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine stand-in keeps its scene in static state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the app afresh on an empty data folder, as the example does, and drives it
/// with the example's commands. What Debug.Log prints is kept in log.
/// </summary>
public abstract class SceneTest : IDisposable
{
    protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "flipbook-tests", Guid.NewGuid().ToString("N"));
    protected readonly StringWriter log = new StringWriter();
    private readonly TextWriter stdout = Console.Out;
    protected readonly Painter painter;

    protected SceneTest()
    {
        Console.SetOut(log);
        painter = Program.Start(dataPath);
    }

    public void Dispose()
    {
        Console.SetOut(stdout);
        Directory.Delete(dataPath, true);
    }

    protected List<PageObj> Pages => Field<List<PageObj>>("PageList");

    protected PageObj Current => Field<PageObj>("currentPage");

    protected int CurrentIndex => Field<int>("cur_p");

    protected static void Run(params string[] commands)
    {
        Array.ForEach(commands, Program.Run);
    }

    /// <summary>One finger down at the first point, moving through the rest, then lifted.</summary>
    protected static void Stroke(params int[] xy)
    {
        for (int i = 0; i < xy.Length; i += 2)
        {
            Run($"touch {xy[i]} {xy[i + 1]}");
        }
        Run("up");
    }

    protected static GameObject Find(string path)
    {
        return Program.Find(path);
    }

    protected static LineRenderer Line(GameObject line)
    {
        return line.GetComponent<LineRenderer>();
    }

    private T Field<T>(string name)
    {
        return (T)typeof(Painter).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(painter);
    }
}
