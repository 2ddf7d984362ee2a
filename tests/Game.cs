/*
 * Wraps one game session for a test. The constructor hands the player a fresh temp data folder, an
 * optional proxy and a sign-in setting through environment variables, then starts the game and
 * runs 30 frames. Run clears the shared output writer before each batch, so callers see only what
 * their own commands printed. Dispose removes the folder. Tests run one at a time because the
 * environment variables, PlayerPrefs and scene singletons are process-wide.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game in the player, with its own data folder, and runs frames without pausing.</summary>
public class Game : IDisposable
{
    /// <summary>
    /// A GUID-named folder keeps saves from different tests apart.
    /// </summary>
    public readonly string data = Path.Combine(Path.GetTempPath(), "valerka-" + Guid.NewGuid().ToString("N"));
    readonly StringWriter output = new StringWriter();
    public readonly Player player;

    public Game(string proxy = null, bool realTime = false, string signIn = null)
    {
        // The variables must be set before the Player is built so it picks them up. Passing null
        // removes a variable, so a default Game runs with no proxy or sign-in override.
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", data);
        Environment.SetEnvironmentVariable("http_proxy", proxy);
        Environment.SetEnvironmentVariable("PLAY_GAMES_SIGNIN", signIn);
        player = new Player(output, realTime);
        Start();
    }

    public void Start()
    {
        player.Start();
        // Start reloads the scene with the current saved state, so tests call it again to simulate
        // a restart after changing prefs.
        player.Frames(30);
    }

    /// <summary>Runs the commands and returns what they printed.</summary>
    public string Run(params string[] commands)
    {
        output.GetStringBuilder().Clear();
        foreach (var c in commands) player.Execute(c);
        return output.ToString();
    }

    /// <summary>
    /// FindObjectsOfTypeAll also returns inactive objects, so closed windows are found. First
    /// throws when none of type T exist.
    /// </summary>
    public static T Find<T>() where T : UnityEngine.Object => Resources.FindObjectsOfTypeAll(typeof(T)).Cast<T>().First();

    public void Dispose()
    {
        // The folder may never have been created if nothing was saved, hence the existence check.
        if (Directory.Exists(data)) Directory.Delete(data, true);
    }
}
