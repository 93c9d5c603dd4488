using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test plays scene 0 as the example does, from a fresh engine: the static state of the engine, the
/// stand-ins and the game back at their start values, and empty preferences in a folder of its own.
/// </summary>
public abstract class GameTest : IDisposable
{
    static readonly List<(FieldInfo field, object value, object[] items)> start = Capture();

    protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid());
    protected Session game;

    protected GameTest() { Restart(); }

    /// <summary>
    /// Starts the program on this test's game data; again, it is a second run that remembers the first.
    /// What a test sets up for the start goes in between.
    /// </summary>
    protected void Restart(Action setUp = null)
    {
        foreach ((FieldInfo field, object value, object[] items) in start)
        {
            if (!field.IsInitOnly) field.SetValue(null, value);
            if (value is IList list)
            {
                list.Clear();
                foreach (object item in items) list.Add(item);
            }
            else if (value is IDictionary dictionary)
            {
                dictionary.Clear();
                foreach (DictionaryEntry entry in items) dictionary.Add(entry.Key, entry.Value);
            }
        }
        UnityEngine.Random.InitState(7);
        setUp?.Invoke();
        game = new Session(dataPath);
    }

    static List<(FieldInfo, object, object[])> Capture()
    {
        return new[] { typeof(Engine).Assembly, typeof(GameManager).Assembly }
            .SelectMany(a => a.GetTypes()).Where(t => !t.ContainsGenericParameters)
            .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            .Where(f => !f.IsLiteral)
            .Select(f => (f, f.GetValue(null), f.GetValue(null) is IEnumerable items && !(items is string) ? items.Cast<object>().ToArray() : null))
            .ToList();
    }

    public void Dispose()
    {
        Directory.Delete(dataPath, true);
        Assert.Empty(Engine.errors);
    }

    protected string Screen() { return game.ScreenText(); }

    protected void Click(string name)
    {
        if (!game.Click(name)) Assert.Fail("no visible button " + name + "\n" + Screen());
    }

    protected void Play()
    {
        if (NewUpdateInfo.isOpen) Click("Close");
        Click("Play");
    }

    /// <summary>Shows an item of the stair ahead where a tap to that side lands, as PlatformView would.</summary>
    protected GameObject PutAhead(Func<PlatformView, GameObject> item, bool left = false)
    {
        Vector3 player = PlayerView.Instance.transform.position;
        PlatformView stair = GameManager.Instance.platformPool.GetComponentsInChildren<PlatformView>()
            .First(p => GameManager.Instance.platformPool.ActiveSelfInScope(p.gameObject) && Mathf.Round(p.transform.position.z) == Mathf.Round(player.z) + 1);
        GameObject go = item(stair);
        go.transform.localPosition = new Vector3(Mathf.Clamp(player.x + (left ? -1 : 1), -2, 2), 0, 0);
        go.SetActive(true);
        return go;
    }

    /// <summary>Ends the round on a spike and waits for the game-over page.</summary>
    protected void DieOnSpike()
    {
        PutAhead(p => p.spikeObject);
        game.Tap(false);
        game.Wait(1.5f);
    }
}
