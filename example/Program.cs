// The host's part, which the Unity player and a scene file play for the game: builds the scene in
// code, runs the frames, takes the player's commands on standard input and prints what is shown.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Program
{
    /// <summary>
    /// One frame's length; Run(3f) makes Math.Round(3 / Step) = 90 frames.
    /// </summary>
    const float Step = 1f / 30f;

    /// <summary>
    /// A command equal to one of these words presses that key for the next frame, and it is checked
    /// before swipes and buttons.
    /// </summary>
    static readonly Dictionary<string, KeyCode> keys = new Dictionary<string, KeyCode>
    {
        { "up", KeyCode.UpArrow }, { "down", KeyCode.DownArrow }, { "left", KeyCode.LeftArrow }, { "right", KeyCode.RightArrow },
        { "esc", KeyCode.Escape }, { "e", KeyCode.E }, { "t", KeyCode.T }, { "r", KeyCode.R },
    };

    /// <summary>
    /// Set by Build and read by Do, At and Print, so Build must run first.
    /// </summary>
    static Actuator actuator;
    static ScreenGui[] screens;
    static ButtonInfoToggle infoToggle;

    public static void Main(string[] args)
    {
        // The prefs file is the first argument, or prefs.txt.
        Build(args.Length > 0 ? args[0] : "prefs.txt");
        Print();
        string line;
        // Ends at the end of input or once Application.Quit has set Host.quit.
        while (!Host.quit && (line = Console.ReadLine()) != null)
        {
            Do(line.Trim());
            if (!Host.quit)
                Print();
        }
    }

    // A new scene on the given prefs file, run for 3 seconds.
    public static void Build(string prefsFile)
    {
        // Unload destroys the old scene and clears invokes, input and quit, so Build can run
        // again. The prefs open before any frame because Awake reads them, as AudioManager's does.
        Host.Unload();
        Host.OpenPrefs(prefsFile);
        // Twelve prefabs, 2 up to 4096; Register takes each out of the scene, so none of them gets
        // Awake or Update itself.
        for (int value = 2; value <= 4096; value *= 2)
        {
            GameObject monster = new GameObject("Monster_" + value);
            monster.AddComponent<Hero>().value = value;
            for (int i = 0; i < 3; i++)
                monster.AddComponent<TweenScale>();
            Host.Register("Monsters/Monster_" + value, monster);
        }
        Host.Register("Effects/Boom", new GameObject("Boom"));

        // The managers share one object because they find each other with GetComponent, as
        // AudioManager finds StorageManager.
        GameObject managerObject = new GameObject("GameManager");
        managerObject.AddComponent<GamePreSetup>();
        GameManager gameManager = managerObject.AddComponent<GameManager>();
        gameManager.storageManager = managerObject.AddComponent<StorageManager>();
        AudioManager audioManager = managerObject.AddComponent<AudioManager>();
        audioManager.win = managerObject.AddComponent<AudioSource>();
        audioManager.win.name = "win";
        managerObject.AddComponent<AchievementsManager>();
        managerObject.AddComponent<GameServices>();
        managerObject.AddComponent<FacebookManager>();
        managerObject.AddComponent<TouchDetector>();

        actuator = new GameObject("Actuator").AddComponent<Actuator>();
        actuator.monstersParent = new GameObject("Monsters");
        List<Transform>[] rows = { actuator.row_1, actuator.row_2, actuator.row_3, actuator.row_4 };
        // Cell (x, y) sits at (x + 1, -(y + 1)), e.g. (0, 0) at (1, -1) and (3, 3) at (4, -4);
        // list x holds column x from top to bottom.
        for (int x = 0; x < 4; x++)
        {
            for (int y = 0; y < 4; y++)
            {
                Transform cell = new GameObject("Cell").transform;
                cell.position = new Vector3(x + 1, -(y + 1), 0);
                rows[x].Add(cell);
            }
        }
        gameManager.actuator = actuator;

        ScreenManager screenManager = new GameObject("ScreenManager").AddComponent<ScreenManager>();
        gameManager.screenManager = screenManager;
        // Depth is the screen's place in screens, 0 for the game screen up to 4 for the win
        // screen.
        ScreenGame screenGame = screenManager.screenGame = Screen<ScreenGame>(0);
        screenGame.labelScore = Child(screenGame, "labelScore").AddComponent<UILabel>();
        screenGame.tweenScore = screenGame.labelScore.gameObject.AddComponent<TweenScale>();
        screenGame.buttonSoundOn = Child(screenGame, "buttonSoundOn");
        screenGame.buttonSoundOff = Child(screenGame, "buttonSoundOff");
        screenGame.buttonSoundOn.SetActive(false);
        screenGame.buttonSoundOff.SetActive(false);
        screenGame.buttonPause = Child(screenGame, "buttonPause");
        screenGame.labelNoMoves = Child(screenGame, "labelNoMoves");
        screenGame.labelNoMoves.AddComponent<UILabel>().text = "No more moves";
        screenGame.labelNoMoves.AddComponent<TweenAlpha>();
        screenGame.labelNoMoves.AddComponent<TweenScale>();
        screenGame.guiGrid = Child(screenGame, "guiGrid");
        screenGame.HideOnWin = Child(screenGame, "HideOnWin");
        screenManager.screenTutorial = Screen<ScreenTutorial>(1);
        screenManager.screenPause = Screen<ScreenPause>(2);
        screenManager.screenRateApp = Screen<ScreenRateApp>(3);
        screenManager.screenWin = Screen<ScreenWin>(4);
        screenManager.screenWin.bg = Child(screenManager.screenWin, "bg");
        screens = new ScreenGui[] { screenGame, screenManager.screenTutorial, screenManager.screenPause, screenManager.screenRateApp, screenManager.screenWin };

        // It gets two TweenTransforms; HeroListShown reads only the first.
        infoToggle = new GameObject("ButtonInfoToggle").AddComponent<ButtonInfoToggle>();
        infoToggle.heroList = new GameObject("heroList");
        infoToggle.heroList.AddComponent<TweenTransform>();
        infoToggle.heroList.AddComponent<TweenTransform>();
        // The first frame calls Awake on every component, then Start, before any Update.
        Run(3f);
    }

    static T Screen<T>(int depth) where T : ScreenGui, new()
    {
        T screen = new GameObject(typeof(T).Name).AddComponent<T>();
        screen.gameObject.AddComponent<UILabel>().depth = depth;
        return screen;
    }

    /// <summary>
    /// As a child it is listed under its screen by Print and stays inactive while the screen is
    /// inactive.
    /// </summary>
    static GameObject Child(Component parent, string name)
    {
        GameObject child = new GameObject(name);
        child.transform.parent = parent.transform;
        return child;
    }

    static void Run(float seconds)
    {
        for (int frame = 0; frame < Math.Round(seconds / Step) && !Host.quit; frame++)
            Host.Frame(Step);
    }

    // One command, then 3 seconds of game time.
    public static void Do(string command)
    {
        string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // The whole command is tried as a key word first, so "up" presses a key and "swipe up"
        // swipes.
        if (keys.ContainsKey(command))
        {
            Host.Press(keys[command]);
        }
        else if (words.Length == 2 && words[0] == "swipe")
        {
            // Example: "swipe left" gives dx -100 and dy 0; an unknown direction gives no offset.
            float dx = words[1] == "left" ? -100f : words[1] == "right" ? 100f : 0f;
            float dy = words[1] == "down" ? -100f : words[1] == "up" ? 100f : 0f;
            // Three frames of one touch each: it begins at (200, 200), then moves to the offset
            // point and ends there.
            foreach (TouchPhase phase in new[] { TouchPhase.Began, TouchPhase.Moved, TouchPhase.Ended })
            {
                bool began = phase == TouchPhase.Began;
                Host.SetTouches(new Touch { phase = phase, position = new Vector2(200f + (began ? 0f : dx), 200f + (began ? 0f : dy)) });
                Host.Frame(Step);
            }
        }
        else if (words.Length == 1)
        {
            IEnumerable<MonoBehaviour> buttons = screens.Where(screen => screen.gameObject.activeSelf).Concat<MonoBehaviour>(new[] { infoToggle });
            // ToList fixes the active screens before any button runs, since a button may show or
            // hide screens.
            foreach (MonoBehaviour button in buttons.ToList())
                button.GetType().GetMethod(command, Type.EmptyTypes)?.Invoke(button, null);
        }
        Run(3f);
    }

    // The Hero value of the object that stands at cell (x, y), 0 where none does.
    public static int At(int x, int y)
    {
        // The first Hero under monstersParent within 0.01 of the cell's board position counts.
        Vector3 cell = actuator.GetBoardPosition(x, y);
        Hero hero = actuator.monstersParent.transform.Select(child => child.GetComponent<Hero>())
            .FirstOrDefault(h => h != null && Vector3.Distance(h.transform.position, cell) < 0.01f);
        return hero == null ? 0 : hero.value;
    }

    public static bool HeroListShown()
    {
        // Shown only at a factor of exactly 1, as PlayForward leaves it.
        return infoToggle.heroList.GetComponent<TweenTransform>().tweenFactor == 1f;
    }

    static void Print()
    {
        // One line per active screen: its name and label text, then its active children with
        // theirs.
        foreach (ScreenGui screen in screens.Where(screen => screen.gameObject.activeSelf))
        {
            IEnumerable<string> children = screen.transform.Where(child => child.gameObject.activeSelf).Select(child => child.gameObject.name + Text(child.gameObject));
            Console.WriteLine(screen.gameObject.name + Text(screen.gameObject) + ": " + string.Join(" ", children));
        }
        Console.WriteLine("heroList " + (HeroListShown() ? "shown" : "hidden"));
        // Rows go down by y and across by x, each cell padded to four characters with . for empty,
        // e.g. "   2    .    .    4".
        for (int y = 0; y < 4; y++)
            Console.WriteLine(string.Join(" ", Enumerable.Range(0, 4).Select(x => At(x, y) == 0 ? "." : At(x, y).ToString()).Select(v => v.PadLeft(4))));
        Console.WriteLine();
    }

    static string Text(GameObject gameObject)
    {
        UILabel label = gameObject.GetComponent<UILabel>();
        return label != null && !string.IsNullOrEmpty(label.text) ? " \"" + label.text + "\"" : "";
    }
}
