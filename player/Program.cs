/*
 * Main registers the scene builders, hooks Application.quitting to a flag and loads the first
 * scene. A background thread feeds each line of standard input into a blocking queue. The main
 * thread runs frames until the first scene has shown, then takes one command at a time, runs it
 * and prints the screen, with idle frames in between. RunFrames and PrintScreen share the clock,
 * the last frame time and the last printed scene, and the quit flag ends every loop.
 */
using System;
using System.Collections.Concurrent;
using Stopwatch = System.Diagnostics.Stopwatch;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Does the engine's part: loads the first scene (build index 0, or the scene named on the command line), runs frames
/// in real time, takes commands from standard input and prints the screen once a scene has loaded and after each
/// command.
/// </summary>
public static class Program
{
    static readonly Stopwatch clock = Stopwatch.StartNew();
    /// <summary>
    /// Seconds on the clock at the previous Host.Frame call; starting at 0, the first frame's delta
    /// spans the time since start-up.
    /// </summary>
    static double lastFrame;
    static bool quit;
    /// <summary>
    /// The scene last printed; RunFrames compares its name with the active scene's to spot a newly
    /// loaded scene.
    /// </summary>
    static Scene shown;

    public static void Main(string[] args)
    {
        // Registration comes before the first LoadScene, so the scene to load is already known by
        // name.
        Scenes.Register();
        // The quit command calls Application.Quit, which raises quitting and sets the flag that
        // stops both loops.
        Application.quitting += () => quit = true;
        if (args.Length > 0) SceneManager.LoadScene(args[0]);
        else SceneManager.LoadScene(0);

        var commands = new BlockingCollection<string>();
        // Console.ReadLine blocks, so reading runs on a background thread that does not keep the
        // process alive. When input ends, a queued "quit" ends a piped script cleanly.
        new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null) commands.Add(line);
            commands.Add("quit");
        }) { IsBackground = true }.Start();

        // A tenth of a second of frames lets the first scene load and print before any command
        // runs.
        RunFrames(0.1);
        while (!quit)
        {
            string command;
            // The wait is at most 15 ms for a command; when none comes, one frame runs so the game
            // keeps moving in real time.
            if (commands.TryTake(out command, 15))
            {
                Execute(command.Trim());
                if (!quit) PrintScreen();
            }
            else RunFrames(0);
        }
    }

    static void RunFrames(double seconds)
    {
        // With seconds at 0 the do-while still runs exactly one frame.
        double until = clock.Elapsed.TotalSeconds + seconds;
        do
        {
            // Each frame's delta comes from the clock, so the sleep sets only the pace, not the
            // game time.
            Thread.Sleep(15);
            double now = clock.Elapsed.TotalSeconds;
            // The check comes before the frame, so a new scene is printed only after it has had
            // one frame.
            bool loaded = SceneManager.GetActiveScene().name != shown.name;
            Host.Frame((float)(now - lastFrame));
            lastFrame = now;
            if (loaded)
            {
                shown = SceneManager.GetActiveScene();
                PrintScreen();
            }
        }
        while (!quit && clock.Elapsed.TotalSeconds < until);
    }

    /// <summary>
    /// quit, escape, wait SECONDS, click NAME, Type.field = text, Type.Method [arg] (on the active component of that
    /// type, or a static method when none is on screen).
    /// </summary>
    static void Execute(string command)
    {
        // Echoing the command keeps the transcript readable next to the printed screens.
        Console.WriteLine("> " + command);
        Match m;
        if (command == "quit") Application.Quit();
        else if (command == "escape") Host.PressKey(KeyCode.Escape);
        else if ((m = Regex.Match(command, @"^wait\s+([\d.]+)$")).Success)
        {
            // "wait 2.5" runs 2.5 s of frames, parsed with a '.' decimal point, and returns before
            // the extra frame at the end.
            RunFrames(double.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture));
            return;
        }
        else if ((m = Regex.Match(command, @"^click\s+(.+)$")).Success)
        {
            // The first button whose GameObject name matches is used.
            Button button = Object.FindObjectsOfType(typeof(Button)).Cast<Button>().FirstOrDefault(b => b.gameObject.name == m.Groups[1].Value);
            if (button != null && button.interactable) button.onClick.Invoke();
            else Console.WriteLine(m.Groups[1].Value + " is not an active, interactable button");
        }
        else if ((m = Regex.Match(command, @"^(\w+)\.(\w+)\s*=\s*(.*)$")).Success)
        {
            Component target = Find(m.Groups[1].Value);
            // GetField finds only a public instance field, and its value must be a TMP_InputField;
            // "View_KirimTebakan.Nama = Budi" sets the text, then raises onEndEdit as if typing
            // had ended.
            var field = target == null ? null : target.GetType().GetField(m.Groups[2].Value)?.GetValue(target) as TMP_InputField;
            if (field == null) Console.WriteLine(m.Groups[1].Value + "." + m.Groups[2].Value + " is not an input field on screen");
            else
            {
                field.text = m.Groups[3].Value;
                field.onEndEdit.Invoke(field.text);
            }
        }
        else if ((m = Regex.Match(command, @"^(\w+)\.(\w+)(?:\s+(.+))?$")).Success)
        {
            // The type is looked up in the game's assembly first, then in Host's.
            Type type = typeof(UI_GAME).Assembly.GetType(m.Groups[1].Value) ?? typeof(Host).Assembly.GetType(m.Groups[1].Value);
            Component target = Find(m.Groups[1].Value);
            // The first public method of that name with at most one parameter is chosen; an
            // instance method needs a component of the type on screen.
            MethodInfo method = type == null ? null : type.GetMethods().FirstOrDefault(x => x.Name == m.Groups[2].Value && x.GetParameters().Length <= 1 && (x.IsStatic || target != null));
            if (method == null)
            {
                Console.WriteLine(m.Groups[1].Value + "." + m.Groups[2].Value + " is not a public method of a component on screen, nor a static one");
                return;
            }
            // Without argument text, a parameter takes its default value or null. An enum is
            // parsed by member name, and any other type is converted, so "3" becomes the int 3. A
            // method with no parameters ignores the text.
            object[] arguments = method.GetParameters().Select(p => !m.Groups[3].Success ? (p.HasDefaultValue ? p.DefaultValue : null)
                : p.ParameterType.IsEnum ? Enum.Parse(p.ParameterType, m.Groups[3].Value)
                : Convert.ChangeType(m.Groups[3].Value, p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
            // An exception thrown inside the method is logged and the command loop goes on.
            try { method.Invoke(target, arguments); }
            catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
        }
        else Console.WriteLine("Unknown command: " + command);
        // One frame after the command lets its effects show before Main prints the screen.
        if (!quit) RunFrames(0);
    }

    static Component Find(string typeName)
    {
        // Only the game's assembly is searched, so a type from Host's assembly never gives a
        // target.
        Type type = typeof(UI_GAME).Assembly.GetType(typeName);
        return type == null ? null : (Component)Object.FindObjectOfType(type);
    }

    /// <summary>
    /// The active hierarchy, one line per object, indented: its name, its text, its animator's last state, and
    /// "(off)" for a button that can't be pressed.
    /// </summary>
    static void PrintScreen()
    {
        Console.WriteLine("== " + SceneManager.GetActiveScene().name + " ==");
        // Roots are transforms without a parent; hidden objects (any hideFlags set) are left out.
        foreach (Transform root in Object.FindObjectsOfType(typeof(Transform)).Cast<Transform>())
            if (root.parent == null && root.gameObject.hideFlags == HideFlags.None) Print(root, "");
    }

    static void Print(Transform t, string indent)
    {
        // An inactive object is skipped with all its children, so a closed popup prints nothing.
        if (!t.gameObject.activeSelf) return;
        string line = indent + t.gameObject.name;
        Text text = t.GetComponent<Text>();
        TextMeshProUGUI label = t.GetComponent<TextMeshProUGUI>();
        TMP_InputField input = t.GetComponent<TMP_InputField>();
        // Text wins over a TextMeshPro label, which wins over an input field.
        string content = text != null ? text.text : label != null ? label.text : input != null ? input.text : null;
        // Escaped line breaks keep each object on one line.
        if (content != null) line += " \"" + content.Replace("\n", "\\n") + "\"";
        Animator animator = t.GetComponent<Animator>();
        if (animator != null && animator.state != string.Empty) line += " [" + animator.state + "]";
        Button button = t.GetComponent<Button>();
        if (button != null && !button.interactable) line += " (off)";
        Console.WriteLine(line);
        for (int i = 0; i < t.childCount; i++) Print(t.GetChild(i), indent + "  ");
    }
}
