using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json.Nodes;
using Example;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts as a fresh run of the game: its own saved progress and database, no objects,
/// the game's static state as at start; it drives the example's scenes with the example's commands.</summary>
public abstract class GameTest : IDisposable
{
    readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;
    protected readonly string folder = Directory.CreateTempSubdirectory("claw").FullName;

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", Path.Combine(folder, "prefs.json"));
        Environment.SetEnvironmentVariable("FIREBASE_DATABASE", Path.Combine(AppContext.BaseDirectory, "database.json"));
        Environment.SetEnvironmentVariable("ANDROID_INSTALLED_PACKAGES", null);
        Restart();
        SceneBuilder.Register();
        Console.SetOut(output);
    }

    public void Dispose()
    {
        Console.SetOut(console);
        Directory.Delete(folder, true);
    }

    static readonly (FieldInfo field, object value)[] initial = typeof(Reg).Assembly.GetTypes()
        .Where(t => !t.IsGenericTypeDefinition)
        .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
        .Where(f => !f.IsLiteral && !f.IsInitOnly).Select(f => (f, Copy(f.GetValue(null)))).ToArray();

    static object Copy(object value) => value is Array a ? a.Cast<object>().Select(Copy).ToArray() switch
    {
        object[] items when a is int[] => items.Cast<int>().ToArray(),
        object[] items => items.Cast<int[]>().ToArray(),
    } : value;

    /// <summary>As a new start of the program: objects gone, static fields back to their initial values.</summary>
    protected static void Restart()
    {
        Host.Reset();
        foreach (var (field, value) in initial) field.SetValue(null, Copy(value));
    }

    /// <summary>Points the database setting at a copy of the sample database, changed by edit.</summary>
    protected void Database(Action<JsonNode> edit)
    {
        JsonNode root = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "database.json")));
        edit(root);
        string file = Path.Combine(folder, "database.json");
        File.WriteAllText(file, root.ToJsonString());
        Environment.SetEnvironmentVariable("FIREBASE_DATABASE", file);
    }

    protected static void Run(params string[] commands)
    {
        foreach (string command in commands) Commands.Run(command);
    }

    /// <summary>The splash with the sample database, then the claw machine scene started.</summary>
    protected static void StartGame() => Run("load 0", "wait 4");

    protected static void InsertCoin()
    {
        StartGame();
        Run("click Coin", "wait 1.2");
    }

    protected string Output => output.ToString();
    protected static GameObject Find(string name) => Host.Find(name);
    protected static T Get<T>(string name) => Host.Find(name).GetComponent<T>();
    protected static string Scene => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
}
