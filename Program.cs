// The start: plays the engine's part. It builds the MainMenu and GamePlay scenes in code, runs
// frames, and feeds the scripts button presses and keys typed one a line on standard input.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Each call to Engine.Frame advances one sixtieth of a second, so the 60 frames that Command runs
/// make one second of game time.
/// </summary>
public static class Program
{
    const float Step = 1f / 60f;

    /// <summary>
    /// State is printed once after boot and then only after a command that was accepted. An unknown
    /// command prints just its error line.
    /// </summary>
    static void Main()
    {
        Boot();
        Console.WriteLine(State());
        string line;
        // Application.quit is checked before reading, so no more input is read once a script has
        // quit.
        while (!Application.quit && (line = Console.ReadLine()) != null)
        {
            if (Command(line))
            {
                Console.WriteLine(State());
            }
        }
    }

    // Registers the scene builder, loads MainMenu and runs its first frame.
    public static void Boot()
    {
        // Boot clears the quit flag, so calling Boot again, as the tests do, starts a fresh run.
        Application.quit = false;
        // The builder must be registered before a scene loads, because loading a pending scene
        // calls it with the scene's name.
        SceneManager.builder = Build;
        SceneManager.LoadScene("MainMenu");
        // LoadScene only records the name, so this frame is what builds MainMenu before the first
        // state is printed.
        Engine.Frame(Step);
    }

    // Runs one typed command, then one second of frames; a command not known changes nothing.
    public static bool Command(string line)
    {
        line = line.Trim();
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        float number = 0f;
        // numbered is true only for exactly two words whose second reads as an invariant-culture
        // float. For example, "music 0.4" gives 0.4, while "music" or "music x" leave it false and
        // fall through to Press.
        bool numbered = words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out number);
        // A blank line has no words and only runs the second of frames; the tests use "" to wait
        // out delays.
        if (words.Length == 0)
        {
            // waits a second
        }
        else if (line == "Escape")
        {
            // The key is queued before the frames run, so those frames see it. The whole trimmed
            // line must be exactly "Escape".
            Input.pressed.Add(KeyCode.Escape);
        }
        else if ((words[0] == "music" || words[0] == "sound") && numbered && Find(words[0]) != null)
        {
            // A Slider calls its listeners only when the value changes. With the menu slider
            // already at 1, "music 1" triggers nothing.
            Find(words[0]).GetComponent<Slider>().value = number;
        }
        else if (line == "kill")
        {
            // These two branches set GameManager's static counters directly, as a kill or a
            // failure in play would, and the frames below let the scripts react.
            GameManager.kilenemycount++;
        }
        else if (line == "fail")
        {
            GameManager.isfailed = true;
        }
        else if (words[0] == "health" && numbered && Find("Player") != null)
        {
            Find("Player").GetComponent<HealthText>().healthGui = number;
        }
        else if (!Press(words))
        {
            Console.WriteLine("Unknown command: " + line);
            return false;
        }
        // Every accepted command, including the blank one, advances exactly one second at Step.
        for (int i = 0; i < 60; i++)
        {
            Engine.Frame(Step);
        }
        return true;
    }

    // A button: a public method of a behaviour of the scene, with its one argument.
    static bool Press(string[] words)
    {
        // Behaviours are searched in scene-object order, and the first one with a matching method
        // wins.
        foreach (MonoBehaviour behaviour in SceneManager.objects.SelectMany(o => o.components.OfType<MonoBehaviour>()))
        {
            // DeclaredOnly limits buttons to methods the script class itself declares. The
            // parameter count must equal the words after the name: "Quit" needs none and "Levelbtn
            // 1" needs one.
            MethodInfo method = behaviour.GetType().GetMethod(words[0], BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
            if (method != null && method.GetParameters().Length == words.Length - 1)
            {
                try
                {
                    // Every parameter is converted from words[1], for example "1" to int 1, while
                    // a string parameter takes the word as is. A word that does not parse as the
                    // type throws FormatException and the command counts as unknown.
                    object[] args = method.GetParameters().Select(p => Convert.ChangeType(words[1], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
                    method.Invoke(behaviour, args);
                    return true;
                }
                catch (FormatException)
                {
                    return false;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Returns the first object of the current scene with exactly that name, or null. Loading a
    /// scene clears the list first.
    /// </summary>
    public static GameObject Find(string name)
    {
        return SceneManager.objects.FirstOrDefault(o => o.name == name);
    }

    /// <summary>
    /// Produces two lines. The first holds the scene name and the active objects' names. The second
    /// holds the counter text (blank without an Enemucount object), each slider's name and value,
    /// the time scale, the listener volume and three saved prefs. Invariant culture keeps 0.4 as
    /// "0.4" in any locale.
    /// </summary>
    public static string State()
    {
        string active = string.Join(" ", SceneManager.objects.Where(o => o.activeSelf).Select(o => o.name));
        string sliders = string.Join(" ", SceneManager.objects.Where(o => o.GetComponent<Slider>() != null)
            .Select(o => o.name + " " + o.GetComponent<Slider>().value.ToString(CultureInfo.InvariantCulture)));
        return string.Format(CultureInfo.InvariantCulture,
            "{0}: {1}\n  Enemucount {2} | {3} | timeScale {4} | listener {5} | LevelUnlocked {6} Music {7} Sound {8}",
            SceneManager.GetActiveScene().name, active, Find("Enemucount")?.GetComponent<Text>().text, sliders, Time.timeScale,
            AudioListener.volume, PlayerPrefs.GetInt("LevelUnlocked"), PlayerPrefs.GetFloat("Music"), PlayerPrefs.GetFloat("Sound"));
    }

    static GameObject Panel(string name, bool active)
    {
        GameObject panel = new GameObject(name);
        panel.SetActive(active);
        return panel;
    }

    // The scenes' objects, with the components and fields that the scene files would set.
    static void Build(string scene)
    {
        if (scene == "MainMenu")
        {
            Mainn menu = new GameObject("Menu").AddComponent<Mainn>();
            menu.MainCanvas = Panel("MainCanvas", true);
            menu.level_panel = Panel("level_panel", false);
            menu.quite = Panel("quite", false);
            menu.SettingsPanel = Panel("SettingsPanel", false);
            menu.loading = Panel("loading", false);
            menu.sound = new GameObject("sound").AddComponent<Slider>();
            menu.music = new GameObject("music").AddComponent<Slider>();
            menu.soundads = new GameObject("soundads").AddComponent<AudioSource>();
            menu.musicads = new GameObject("musicads").AddComponent<AudioSource>();
            for (int level = 1; level <= 10; level++)
            {
                // Creates ten level buttons named "1" to "10", each holding a lock object "lock1"
                // to "lock10" that starts hidden for the level scripts to show.
                new GameObject("" + level).AddComponent<LevelsUnlocked>().image = Panel("lock" + level, false);
            }
            new GameObject("Sound").AddComponent<Sound>();
        }
        else if (scene == "GamePlay")
        {
            GameManager game = new GameObject("GameManager").AddComponent<GameManager>();
            game.Player = new GameObject("Player");
            // The player starts kinematic; the tests expect starting a level to turn this off.
            game.Player.AddComponent<Rigidbody>().isKinematic = true;
            game.Player.AddComponent<FPSPlayer>();
            game.levels = new GameObject[10];
            game.PlayerPos = new Vector3[10];
            for (int i = 0; i < 10; i++)
            {
                game.levels[i] = Panel("level" + (i + 1), false);
                // Player start positions step 10 along z, so level 3 (index 2) starts at (0, 1,
                // 20).
                game.PlayerPos[i] = new Vector3(0f, 1f, 10f * i);
            }
            game.Enemucount = new GameObject("Enemucount").AddComponent<Text>();
            game.PausePanel = Panel("PausePanel", false);
            game.FailedPanel = Panel("FailedPanel", false);
            game.CompletePanel = Panel("CompletePanel", false);
            game.HUD = Panel("HUD", true);
            game.loading = Panel("loading", false);
            game.musicads = new GameObject("musicads").AddComponent<AudioSource>();
            PlayerHealth health = new GameObject("PlayerHealth").AddComponent<PlayerHealth>();
            health.HealthBar = new GameObject("HealthBar").AddComponent<Slider>();
            // The HealthText sits on Player and is linked to PlayerHealth, which owns the
            // HealthBar slider.
            health.pht = game.Player.AddComponent<HealthText>();
        }
    }
}
