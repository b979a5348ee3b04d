using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Loads the main menu and runs the game by commands typed one a line on standard input.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Start();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            try
            {
                if (!Run(line))
                {
                    break;
                }
            }
            catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException)
            {
                Console.WriteLine(e.Message);
                Console.WriteLine(Usage);
            }
        }
    }

    const string Usage = "commands: hold KEY, release KEY (W, S, Escape, Mouse0), wait SECONDS, click Type.Method, show, quit";

    /// <summary>
    /// Loads the main menu and runs its first frame, as the engine does before anything is shown.
    /// </summary>
    public static void Start()
    {
        Scenes.Register();
        SceneManager.Load(0);
        Engine.Frame();
    }

    /// <summary>
    /// Runs one command; false once the game has quit.
    /// </summary>
    public static bool Run(string line)
    {
        string[] words = line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
        switch (words.FirstOrDefault())
        {
            case "hold":
                Input.Hold(Enum.Parse<KeyCode>(words[1]));
                break;
            case "release":
                Input.Release(Enum.Parse<KeyCode>(words[1]));
                break;
            case "wait":
                for (int i = (int)Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) * 60); i > 0 && !Application.quitRequested; i--)
                {
                    Engine.Frame();
                }
                break;
            case "click":
                Click(words[1]);
                break;
            case "show":
                Show();
                break;
            case "quit":
                return false;
            case null:
                break;
            default:
                Console.WriteLine(Usage);
                break;
        }
        return !Application.quitRequested;
    }

    /// <summary>
    /// What a button or an animation event does: the public method on the first active object
    /// holding that script.
    /// </summary>
    static void Click(string target)
    {
        string[] parts = target.Split('.');
        Type type = typeof(PlayerScript).Assembly.GetType(parts[0]);
        var script = type == null ? null : (Component)UnityEngine.Object.FindObjectsOfType(type).FirstOrDefault();
        MethodInfo method = type?.GetMethod(parts[1]);
        if (script == null || method == null)
        {
            Console.WriteLine("no active object with " + target);
            return;
        }
        try
        {
            method.Invoke(script, null);
        }
        catch (TargetInvocationException e)
        {
            Debug.LogError(e.InnerException);
        }
    }

    /// <summary>
    /// Each active object that shows something: its text, its image's colour and fill, where its
    /// sprite is, whether its particles play.
    /// </summary>
    static void Show()
    {
        Scene scene = SceneManager.GetActiveScene();
        Console.WriteLine("scene {0} {1}, time scale {2}", scene.buildIndex, scene.name, Time.timeScale);
        foreach (GameObject g in Engine.Live)
        {
            foreach (Component c in g.GetComponents<Component>())
            {
                string shown = c switch
                {
                    Text t when t.enabled => t.text,
                    TextMeshProUGUI t when t.enabled => t.text,
                    Image i when i.enabled => string.Format("image {0} fill {1}", i.color, i.fillAmount),
                    SpriteRenderer s when s.enabled => "at " + g.transform.position,
                    ParticleSystem p => p.isPlaying ? "particles playing" : "particles paused",
                    PostProcessVolume v => "post-processing weight " + v.weight,
                    _ => null
                };
                if (shown != null)
                {
                    Console.WriteLine("  {0}: {1}", g.name, shown);
                }
            }
        }
    }
}
