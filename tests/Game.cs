using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine stand-in is one world: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Launches the example's scene as a new start of the app and reads what it shows.</summary>
public static class Game
{
    public static StringWriter Log { get; private set; }

    /// <summary>A new launch: the game's statics as in a new process, prefs from the file (memory only for null), the given UI language.</summary>
    public static void Launch(string prefs = null, string culture = "en-US")
    {
        foreach (Type type in typeof(GameUIController).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters))
            foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, null);
        CultureInfo.CurrentUICulture = new CultureInfo(culture);
        Log = new StringWriter();
        Console.SetOut(Log);
        Player.AddScene(MainScene.Name, MainScene.Build);
        Player.Launch(prefs);
        UnityEngine.Random.InitState(5);   // what a run draws depends on neither the clock nor the order of the tests
        Player.LoadScene(MainScene.Name);
        Player.Frame();
    }

    public static GameObject Find(string name) => GameObject.Find(name);
    public static bool Shown(string name) => GameObject.Find(name) != null;
    public static string Text(string name) => Find(name).GetComponent<Text>().text;
    public static string Sprite(string name) => Find(name).GetComponent<Image>().sprite?.name;

    public static void Click(string name) => Assert.True(Player.Click(name), "no active button " + name);

    /// <summary>A private field of a component, read the way a debugger would.</summary>
    public static T Field<T>(object owner, string name) =>
        (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(owner);

    public static PlayerController Runner(int lane) => Find("Role").transform.GetChild(lane - 1).GetComponent<PlayerController>();

    /// <summary>The obstacles in a lane, nearest first, with the gap left before each reaches its runner.</summary>
    public static (ObstacleMove obstacle, float gap)[] Coming(int lane)
    {
        bool sideways = GameGlobal.GetInstance().GameMode > 0;
        Transform runner = Runner(lane).transform;
        Transform all = Find("ObstacleObj").transform;
        return Enumerable.Range(0, all.childCount).Select(i => all.GetChild(i).GetComponent<ObstacleMove>())
            .Where(o => sideways ? (o.transform.position.x < 0) == (lane == 1) : (o.transform.position.y > 0) == (lane == 1))
            .Select(o =>
            {
                float half = o.GetComponent<SpriteRenderer>().sprite.bounds.size.x / 2;
                float gap = sideways ? o.transform.position.y - runner.position.y : o.transform.position.x - runner.position.x;
                return (o, gap - half - 0.4f);
            })
            .OrderBy(c => c.Item2).ToArray();
    }

    /// <summary>Plays for a while as a player would: a runner on the ground jumps when an obstacle is about to reach it, twice for a wide one.</summary>
    public static void Play(float seconds)
    {
        for (float end = Time.unscaledTime + seconds; Time.unscaledTime < end;)
        {
            bool pressed = false;
            for (int lane = 1; lane <= 2 && !pressed && Find("Role").transform.childCount >= 2; lane++)
            {
                PlayerController runner = Runner(lane);
                int jumps = Field<int>(runner, "jumpCount");
                var next = Coming(lane).Where(c => c.gap > -1.6f).FirstOrDefault();
                if (next.obstacle == null || runner.GetPlayerState()) continue;
                bool wide = next.obstacle.GetComponent<SpriteRenderer>().sprite.bounds.size.x > 0.7f;
                if (jumps == 0 && next.gap > 0 && next.gap < 0.3f || jumps == 1 && wide && Math.Abs(Field<float>(runner, "dertaV")) < 0.16f)
                    pressed = Player.Press("R" + lane);
            }
            if (!pressed) Player.Frame();
        }
    }

    static readonly System.Collections.Generic.List<string> prefsFiles = new();

    public static string TempPrefs()
    {
        prefsFiles.Add(Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".json"));
        return prefsFiles[^1];
    }

    /// <summary>Deletes the prefs files of the test that is done.</summary>
    public static void DeletePrefs()
    {
        prefsFiles.ForEach(File.Delete);
        prefsFiles.Clear();
    }
}
