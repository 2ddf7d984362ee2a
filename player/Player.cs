// The start: does the host's part of Unity's player and no more. It loads the first scene, runs frames,
// turns typed lines into touches, clicks and keys, and prints what the screen shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public class Player
{
    /// <summary>
    /// Receives command results, the help text, error messages and, through Engine.log, every line
    /// the engine logs.
    /// </summary>
    readonly TextWriter output;
    /// <summary>
    /// When true, each frame sleeps 1000 / 60 = 16 ms (integer division), so "wait 1" takes about a
    /// second. When false, frames run back to back.
    /// </summary>
    readonly bool realTime;

    public Player(TextWriter output, bool realTime)
    {
        this.output = output;
        this.realTime = realTime;
        // Engine.log is static, so the most recently constructed Player receives all engine
        // output.
        Engine.log = line => output.WriteLine(line);
    }

    public void Start()
    {
        // Order matters: the reset comes first, then the scene builders are registered, so that
        // the name "Loading" resolves when LoadScene looks it up. One frame then runs so the
        // scene's scripts get their first update before any command.
        Engine.Reset();
        Layout.Register();
        Engine.LoadScene("Loading");
        Frames(1);
    }

    public void Frames(int count)
    {
        // Checks Engine.quit before every frame, so a quit during a long wait skips the frames
        // that remain.
        for (int i = 0; i < count && !Engine.quit; i++)
        {
            Engine.Frame();
            if (realTime) Thread.Sleep(1000 / 60);
        }
    }

    /// <summary>
    /// Uses the invariant culture, so "1.5" parses the same under every system locale. Bad text
    /// throws FormatException, which Execute reports.
    /// </summary>
    static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    /// <summary>Names each live thing, with #N behind names that several share.</summary>
    static List<(string name, T thing)> Named<T>(IEnumerable<T> things, Func<T, string> name)
    {
        // Pairs each thing with its name. The next line then suffixes only the names that repeat:
        // names [coin, apple, coin] become [coin#1, apple, coin#2], numbered in the order the
        // things arrive.
        var list = things.Select(t => (name: name(t), thing: t)).ToList();
        return list.Select(p => list.Count(q => q.name == p.name) > 1 ? (p.name + "#" + (list.Where(q => q.name == p.name).ToList().IndexOf(p) + 1), p.thing) : p).ToList();
    }

    static List<(string name, Button thing)> Buttons() =>
        Named(Object.FindObjectsOfType<Button>().Where(b => b.enabled && b.interactable), b => b.onClick.CallNames.FirstOrDefault() ?? b.name);

    static List<(string name, Collider2D thing)> Targets() =>
        Named(Object.FindObjectsOfType<Collider2D>().Where(c => c.enabled), c => c.name);

    static T Find<T>(List<(string name, T thing)> list, string name) =>
        list.FirstOrDefault(p => p.name == name || p.name == name + "#1").thing ?? throw new ArgumentException("no " + name + " on the screen");

    /// <summary>
    /// With three or more words, words 1 and 2 are world x and y, so "tap 1 2" gives (1, 2, 0).
    /// With two words, the point is the centre of the named target's collider bounds. A bare "tap"
    /// throws IndexOutOfRangeException, which Execute reports.
    /// </summary>
    Vector3 Point(string[] words) => words.Length > 2 ? new Vector3(Number(words[1]), Number(words[2])) : Find(Targets(), words[1]).bounds.center;

    /// <summary>Runs one typed command; false once the game has quit.</summary>
    public bool Execute(string line)
    {
        // RemoveEmptyEntries drops runs of spaces, so "tap  a" still yields two words.
        var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return true;
        try
        {
            switch (words[0])
            {
                // Returns before the shared frame at the end, so looking at the screen never
                // advances the game.
                case "show": Show(); return true;
                // Converts seconds to frames at 60 per second and truncates: "wait 0.5" runs 30
                // frames.
                case "wait": Frames((int)(Number(words[1]) * 60)); break;
                case "quit": Engine.quit = true; break;
                case "click":
                    // Calls the button directly instead of hit-testing a point, so a button under
                    // another element still fires. Down and up surround the invoke, as they would
                    // for a real press.
                    var button = Find(Buttons(), words[1]);
                    button.OnPointerDown(new PointerEventData(null));
                    button.onClick.Invoke();
                    button.OnPointerUp(new PointerEventData(null));
                    break;
                // Joins the remaining words with single spaces, so repeated spaces in the typed
                // text collapse.
                case "type": Find(Named(Object.FindObjectsOfType<InputField>(), f => f.name), words[1]).text = string.Join(" ", words.Skip(2)); break;
                // Holds the pointer for one frame between down and up, so scripts that poll input
                // during a frame see the press.
                case "tap": Input.PointerDown(Point(words)); Frames(1); Input.PointerUp(); break;
                case "down": Input.PointerDown(Point(words)); break;
                case "move": Input.PointerMove(Point(words)); break;
                case "up": Input.PointerUp(); break;
                // Enum.Parse throws ArgumentException for an unknown key name, which the catch
                // below reports.
                case "key": var key = Enum.Parse<KeyCode>(words[1]); Input.KeyDown(key); Frames(1); Input.KeyUp(key); break;
                default: output.WriteLine("commands: show, click NAME, type NAME TEXT, tap NAME|X Y, down NAME|X Y, move X Y, up, key KEY, wait SECONDS, quit"); return true;
            }
        }
        catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException)
        {
            // Only argument, format and index errors are printed here, and the command still gets
            // its frame. Any other exception propagates out of Execute.
            output.WriteLine(e.Message);
        }
        // Every command except show and the help text advances one frame, including a command that
        // failed.
        Frames(1);
        return !Engine.quit;
    }

    void Show()
    {
        output.WriteLine("windows: " + string.Join(", ", Object.FindObjectsOfType<GUIWindow>().Select(w => w.name)));
        foreach (var t in Object.FindObjectsOfType<Text>().Where(t => t.enabled && t.text != ""))
            output.WriteLine($"{t.name}: {t.text}");
        foreach (var t in Object.FindObjectsOfType<TextMesh>().Where(t => t.text != ""))
            output.WriteLine($"{t.name}: {t.text}");
        // Prints filled images with two decimals, so a fill of 0.5 shows as 0.50. This covers the
        // level circle and the need rings that Layout builds as filled icons.
        foreach (var i in Object.FindObjectsOfType<Image>().Where(i => i.enabled && i.type == Image.Type.Filled))
            output.WriteLine($"{i.name}: {i.fillAmount:0.00}");
        // Prints the same suffixed names that click accepts.
        output.WriteLine("buttons: " + string.Join(", ", Buttons().Select(b => b.name)));
        // The cast to Vector2 drops z, so the printed x and y can be passed straight back to tap,
        // down or move.
        output.WriteLine("tap targets: " + string.Join(", ", Targets().Select(t => $"{t.name} {(Vector2)t.thing.bounds.center}")));
    }

    public static void Main()
    {
        var player = new Player(Console.Out, true);
        player.Start();
        var lines = new System.Collections.Concurrent.BlockingCollection<string>();
        // Reads the console on its own thread so that a blocking ReadLine never stops frames. The
        // thread is a background thread so it cannot keep the process alive after a quit.
        // CompleteAdding at end of input lets the loop below end once the queue is drained.
        new Thread(() => { string l; while ((l = Console.ReadLine()) != null) lines.Add(l); lines.CompleteAdding(); }) { IsBackground = true }.Start();
        while (!Engine.quit && !lines.IsCompleted)
        {
            // Each turn either runs one queued line, which advances its own frame, or runs one
            // idle frame, so the game keeps animating while no input arrives.
            if (lines.TryTake(out var line)) { if (!player.Execute(line)) break; }
            else player.Frames(1);
        }
    }
}
