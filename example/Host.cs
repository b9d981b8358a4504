// The start: does the engine's part that Unity would, with typed input. It loads scene 0, then reads
// one command a line from standard input until the input ends or the game quits.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host
{
    /// <summary>
    /// Where show, where, prefs and the usage line print; Start points it at the writer it is
    /// given, so whoever calls Start and Command can capture that text.
    /// </summary>
    static TextWriter Out = Console.Out;

    public static void Main()
    {
        Start(Console.Out);
        // Commands are read until the input ends or a command's frames call Application.Quit;
        // HasQuit is checked before each read, so no line after the quit runs.
        string line;
        while (!Engine.HasQuit && (line = Console.ReadLine()) != null) Command(line);
    }

    public static void Start(TextWriter output)
    {
        // Makes the slider value in show print with a dot whatever the machine's number settings
        // are.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Out = output;
        // Reset also empties the scene list, so Register has to come after it.
        Engine.Reset();
        Engine.Report = output.WriteLine;
        Scenes.Register();
        // A scene load asked for takes effect only at the end of a frame, and the new scripts get
        // Start in the next one, so two frames leave scene 0 built and started.
        SceneManager.LoadScene(0);
        Engine.Frame();
        Engine.Frame();
    }

    /// <summary>The active object of that name, else a hidden one.</summary>
    public static GameObject Named(string name) =>
        Engine.SceneObjects.Where(o => o.name == name).OrderBy(o => !o.activeInHierarchy).FirstOrDefault();

    static void Frames(int count)
    {
        for (int i = 0; i < count; i++) Engine.Frame();
    }

    public static void Command(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        var name = words.ElementAtOrDefault(1);
        // A missing or non-numeric count leaves count at 0.
        int.TryParse(words.ElementAtOrDefault(2), out int count);
        var button = name == null ? null : Named(name)?.GetComponent<Button>();
        switch (words.FirstOrDefault())
        {
            case null:
                break;
            case "click" when button != null:
                Engine.Frame(() => button.Press(button.onClick.Invoke));
                break;
            // For "hold Left 10": Down in frame 1, eight plain frames, Up in frame 10. A count of
            // 0 or 1 still spans two frames, since Frames does nothing for 0 or less.
            case "hold" when button is HeldButton held:
                Engine.Frame(() => held.Press(held.Down));
                Frames(count - 1);
                Engine.Frame(() => held.Press(held.Up));
                break;
            // Press marks the key both held and down. With "key Space 0" no frame runs before
            // Release, so the next frame sees GetKeyDown true but GetKey false.
            case "key" when Enum.TryParse(name, out KeyCode key):
                Input.Press(key);
                Frames(count);
                Input.Release(key);
                break;
            // Only sets the tilt, which stays until the next tilt command; no frame runs.
            case "tilt" when words.Length == 4:
                var tilt = words.Skip(1).Select(w => float.Parse(w, CultureInfo.InvariantCulture)).ToArray();
                Input.acceleration = new Vector3(tilt[0], tilt[1], tilt[2]);
                break;
            case "frames":
                Frames(int.Parse(name));
                break;
            case "show":
                foreach (var o in Engine.SceneObjects.Where(o => o.activeInHierarchy))
                {
                    if (o.GetComponent<Text>() is Text text) Out.WriteLine($"{o.name}: {text.text}");
                    // Every button made by Scenes also carries an Image, so the else keeps its
                    // sprite from printing a second time.
                    if (o.GetComponent<Button>() is Button b) Out.WriteLine($"{o.name}: button{(b.image?.sprite is Sprite s ? " " + s.name : "")}{(b.interactable ? "" : " (locked)")}");
                    else if (o.GetComponent<Image>()?.sprite is Sprite sprite) Out.WriteLine($"{o.name}: {sprite.name}");
                    if (o.GetComponent<Slider>() is Slider slider) Out.WriteLine($"{o.name}: {slider.value:0.##} of {slider.maxValue}");
                }
                break;
            case "where" when Named(name) is GameObject found:
                Out.WriteLine($"{found.name}: {found.transform.position} tag {found.tag} {(found.activeInHierarchy ? "active" : "hidden")}");
                break;
            case "prefs":
                foreach (var pref in PlayerPrefs.All) Out.WriteLine($"{pref.Key} = {pref.Value}");
                break;
            default:
                Out.WriteLine("? " + line + "  (click NAME, hold NAME FRAMES, key KEY FRAMES, tilt X Y Z, frames N, show, where NAME, prefs)");
                break;
        }
    }
}
