/*
 * A console driver that builds the game's two scenes from engine objects and steps them by text
 * commands. Main calls Start, then feeds each input line to Command and prints the report until
 * input ends or Engine.quit is set. Start registers MainMenuScene and GameScene in
 * SceneManager.scenes at indexes 0 and 1. Each builder replaces the static object references and
 * the buttons and sliders tables that Command reads, so Command needs Start to have loaded a scene
 * first. Wire uses reflection to fill the scripts' non-public fields, which nothing else here can
 * reach.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Set to "menu" or "game" by the scene builders; Command picks its report format from it.
    /// </summary>
    public static string scene;
    public static GameObject credits, pausePanel, optionsPanel;
    public static Snake snake;
    public static Food food;
    public static WarnBomb warn;
    public static Bomb bomb;
    public static Transform trail, mainCamera;
    public static Text scoreText, highScoreText;
    /// <summary>
    /// Created once and handed to each new OptionsMenu, so slider values survive a reload of the
    /// game scene.
    /// </summary>
    public static readonly AudioMixer music = new AudioMixer(), effects = new AudioMixer();
    /// <summary>
    /// Rebuilt by every scene load, so only the current scene's buttons and sliders answer; keys
    /// are matched case-sensitively, so "click play" falls through to the help text.
    /// </summary>
    static Dictionary<string, Action> buttons;
    static Dictionary<string, Action<float>> sliders;

    public static void Main()
    {
        Start();
        string line;
        // Engine.quit is set by Application.Quit, so a Quit button ends the loop before the next
        // line is read.
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine(Command(line));
        }
    }

    public static void Start()
    {
        SceneManager.scenes = new List<Action> { MainMenuScene, GameScene };
        // Reset because an earlier run in the same process, as in the tests, can leave the game
        // paused at timeScale 0 or with quit already set.
        Time.timeScale = 1f;
        Engine.quit = false;
        // The scene builder runs at once; the frame after it moves the new objects into the scene
        // and calls their Start methods.
        SceneManager.LoadScene(0);
        Engine.Frame();
    }

    public static string Command(string line)
    {
        // Cleared first, so the report lists only the sounds and particles played by this command.
        Engine.played.Clear();
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Enum.TryParse is case-sensitive here and also accepts a number, so "key 0" presses W.
        if (words.Length == 2 && words[0] == "key" && Enum.TryParse(words[1], out KeyCode key))
        {
            Engine.Press(key);
            Engine.Frame();
        }
        else if (words.Length == 2 && words[0] == "click" && buttons.TryGetValue(words[1], out Action click))
        {
            // If the handler loads another scene, the frame that follows is the new scene's first
            // one.
            click();
            Engine.Frame();
        }
        else if (words.Length == 3 && words[0] == "slide" && sliders.TryGetValue(words[1], out Action<float> slide) && float.TryParse(words[2], out float decibels))
        {
            // No frame runs, so only the mixer value changes.
            slide(decibels);
        }
        else if (words.Length == 2 && words[0] == "wait" && float.TryParse(words[1], out float seconds))
        {
            // Each frame is one fixed step of 0.02 s; for example, "wait 0.1" gives 0.1 / 0.02 = 5
            // frames. Frames run even at timeScale 0, and a negative time runs none.
            for (int i = 0; i < Math.Round(seconds / Time.fixedDeltaTime); i++) Engine.Frame();
        }
        else
        {
            // Unknown or malformed input runs no frame.
            return "commands: key W|A|S|D|Escape, click BUTTON, slide Music|Effects DECIBELS, wait SECONDS";
        }
        // Casting to Vector2 drops z, so positions print as (x, y); the camera keeps its z of -10.
        string shown = scene == "menu"
            ? "menu | credits " + (credits.activeSelf ? "shown" : "hidden")
            : $"game | head {(Vector2)snake.transform.position} length {snake.segments.Count} | food {(Vector2)food.transform.position}"
                + $" | warning {(Vector2)warn.transform.position} | bomb {(Vector2)bomb.transform.position} | camera {mainCamera.position}"
                + $" | {scoreText.text} | {highScoreText.text} | panels{(pausePanel.activeSelf ? " pause" : "")}{(optionsPanel.activeSelf ? " options" : "")}"
                + $" | time {Time.timeScale} | music {Mixer(music, "volume")} | effects {Mixer(effects, "effects")}";
        return shown + (Engine.played.Count > 0 ? " | played " + string.Join(" ", Engine.played) : "");
    }

    /// <summary>
    /// A parameter that was never set reads as 0, which is what the report shows before any slide.
    /// </summary>
    static float Mixer(AudioMixer mixer, string name)
    {
        mixer.GetFloat(name, out float value);
        return value;
    }

    static void MainMenuScene()
    {
        scene = "menu";
        MainMenu menu = new GameObject("MainMenu").AddComponent<MainMenu>();
        // The same object is kept in Program.credits so the report can show whether MainMenu has
        // hidden it.
        menu.credits = credits = new GameObject("Credits");
        // The AudioSource object's name, "basic" or "back", is what Command lists under "played".
        Wire(menu, "basic", Sound("basic"));
        Wire(menu, "back", Sound("back"));
        buttons = new Dictionary<string, Action> { ["Play"] = menu.PlayGame, ["Credits"] = menu.Credits, ["Back"] = menu.Back, ["Quit"] = menu.QuitGame };
        // Left empty, so "slide" in the menu gives the help text.
        sliders = new Dictionary<string, Action<float>>();
    }

    static void GameScene()
    {
        scene = "game";
        // The grid spans x -15..15 and y -10..10. Each side wall is centered one cell outside it:
        // the wall at x 16 covers 15.5..16.5 and the top wall at y 11 covers 10.5..11.5, so walls
        // never overlap grid cells.
        BoxCollider2D grid = Box("Grid Area", "Untagged", 0, 0, 30, 20);
        Box("Wall", "Obstacle", -16, 0, 1, 23);
        Box("Wall", "Obstacle", 16, 0, 1, 23);
        Box("Wall", "Obstacle", 0, 11, 33, 1);
        Box("Wall", "Obstacle", 0, -11, 33, 1);

        snake = Box("Snake", "Player", 0, 0).gameObject.AddComponent<Snake>();
        // Built with inScene false, so it is never part of the scene itself; it is only a template
        // whose copies are added to the scene.
        GameObject segment = new GameObject("Segment", false) { tag = "Body" };
        segment.AddComponent<BoxCollider2D>();
        snake.segmentPrefab = segment.transform;
        snake.particleT = trail = new GameObject("trail").transform;
        Wire(snake, "particle", new GameObject("explosion").AddComponent<ParticleSystem>());
        Wire(snake, "dieByBomb", Sound("dieByBomb"));
        Wire(snake, "eat", Sound("eat"));
        Wire(snake, "dieByObstacle", Sound("dieByObstacle"));

        food = Box("Food", "Food", 0, 0).gameObject.AddComponent<Food>();
        food.gridArea = grid;
        // Warning and bomb are parked at y 24, far above the top wall, so they touch nothing until
        // moved.
        warn = Box("Warn Bomb", "Warn Bomb", 0, 24).gameObject.AddComponent<WarnBomb>();
        warn.gridArea = grid;
        bomb = Box("Bomb", "Bomb", 0, 24).gameObject.AddComponent<Bomb>();
        bomb.gridArea = grid;
        bomb.warn = warn;

        mainCamera = new GameObject("Main Camera").transform;
        mainCamera.position = new Vector3(0, 0, -10);
        Wire(snake, "cameraShake", mainCamera.gameObject.AddComponent<CameraShake>());

        Score score = new GameObject("Score").AddComponent<Score>();
        score.snake = snake;
        score.scoreText = scoreText = new GameObject("Score Text").AddComponent<Text>();
        HighScore highScore = new GameObject("High Score").AddComponent<HighScore>();
        highScore.snake = snake;
        highScore.highScore = highScoreText = new GameObject("High Score Text").AddComponent<Text>();

        OptionsMenu options = new GameObject("OptionsMenu").AddComponent<OptionsMenu>();
        options.optionsMenu = optionsPanel = new GameObject("Options Panel");
        options.audioMixer = music;
        options.audioMixer1 = effects;
        PauseMenu pause = new GameObject("PauseMenu").AddComponent<PauseMenu>();
        pause.pauseMenuUI = pausePanel = new GameObject("Pause Panel");
        pause.opt = options;
        Wire(pause, "basic", Sound("basic"));
        Wire(pause, "back", Sound("back"));
        buttons = new Dictionary<string, Action> { ["Resume"] = pause.ResumeGame, ["Options"] = pause.Options, ["Back"] = pause.Back, ["Menu"] = pause.MainMenu, ["Quit"] = pause.Quit };
        sliders = new Dictionary<string, Action<float>> { ["Music"] = options.SetVolumeMusic, ["Effects"] = options.SetVolumeEffects };
    }

    /// <summary>
    /// Centers a size-by-size box on (x, y), one cell by default; the object only enters the scene
    /// on the next frame.
    /// </summary>
    static BoxCollider2D Box(string name, string tag, float x, float y, float width = 1, float height = 1)
    {
        BoxCollider2D box = new GameObject(name) { tag = tag }.AddComponent<BoxCollider2D>();
        box.transform.position = new Vector3(x, y, 0);
        box.size = new Vector2(width, height);
        return box;
    }

    static AudioSource Sound(string name) => new GameObject(name).AddComponent<AudioSource>();

    /// <summary>
    /// Matches the exact non-public instance field name on the object's own type; a wrong name
    /// gives null from GetField and the call throws.
    /// </summary>
    static void Wire(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
}
