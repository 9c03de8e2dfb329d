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

    public static string TempPrefs() => Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".json");
}
