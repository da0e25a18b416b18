// The start: does the Unity scene's and engine's part. It builds the scene's objects, runs
// frames and reads one command a line, each what a tap or a key does, then prints the screen.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    private static Core core;
    private static List<(GameObject panel, Component[] items)> screen = new List<(GameObject, Component[])>();
    private static bool quit;

    public static void Main()
    {
        Application.quitting += () => quit = true;
        BuildScene();
        Print();
        string line;
        while (!quit && (line = Console.ReadLine()) != null)
        {
            Run(line);
            if (!quit)
            {
                Print();
            }
        }
    }

    /// <summary>
    /// The object's name is the printed label; a Text prints it followed by its text, as "score: "
    /// then "12".
    /// </summary>
    private static T Item<T>(string _name, bool _active = true) where T : Component, new()
    {
        GameObject item = new GameObject(_name);
        item.SetActive(_active);
        return item.AddComponent<T>();
    }

    // A panel starts hidden and is printed with those of its items that are shown.
    private static GameObject Panel(string _name, params Component[] _items)
    {
        GameObject panel = new GameObject(_name);
        panel.SetActive(false);
        screen.Add((panel, _items));
        return panel;
    }

    public static void BuildScene()
    {
        // Clearing the behaviours first keeps a rebuilt scene from running the old scene's Update
        // and Invoke calls.
        MonoBehaviour.all.Clear();
        SoundController sound = Item<SoundController>("sound");
        sound.source = sound.gameObject.AddComponent<AudioSource>();
        sound.menu_click = new AudioClip { name = "menu_click" };
        sound.gameover = new AudioClip { name = "gameover" };

        EffectsScore effects = Item<EffectsScore>("effects");
        effects.Effects = new GameObject("score_effect");
        effects.animator = effects.gameObject.AddComponent<Animator>();

        GeneratorMap map = Item<GeneratorMap>("map");
        map.figure_group_left = Item<FigureGroup>("left");
        map.figure_group_bottom = Item<FigureGroup>("bottom");
        map.figure_group_right = Item<FigureGroup>("right");

        core = Item<Core>("core");
        // The panel list is emptied here too, so a rebuild prints only the new panels.
        screen.Clear();
        core.menu_panel = Panel("menu", core.menu_best_score_label = Item<Text>(""));
        core.play_panel = Panel("play", core.score_label = Item<Text>("score: "), core.best_score_label = Item<Text>("best: "),
            core.rotate_score_label = Item<Text>("rotations: "), core.InfinitySign = Item<Image>("rotations: infinity", false), core.plus = Item<Image>("plus", false));
        core.gameover_panel = Panel("game over", core.gm_score_label = Item<Text>("score: "), core.gm_best_score_label = Item<Text>("best: "));
        core.store_panel = Panel("shop");
        core.rotate_panel = Panel("no rotations left, buy more in the shop");
        core.menu_panel.SetActive(true);
        core.sp_fader = Item<Image>("fader");
        core.listPaymentsId = new List<BuyData>
        {
            new BuyData { bayRotation = 10, id_Payment = "rotations_10" },
            new BuyData { bayRotation = 9999, id_Payment = "rotations_unlimited" },
        };
        Frames();
    }

    // Long enough for a fade out, the 3-second interstitial wait and a fade back in.
    private static void Frames()
    {
        // 270 frames of 1/60 s are 4.5 seconds of game time.
        for (int i = 0; i < 270; i++)
        {
            MonoBehaviour.Frame(1f / 60);
        }
    }

    private static FigureGroup Group(string _name)
    {
        // Reads the public field figure_group_<name>, so only left, bottom and right work; another
        // name throws.
        return (FigureGroup)typeof(GeneratorMap).GetField("figure_group_" + _name).GetValue(GeneratorMap.GetInstance());
    }

    public static void Run(string _line)
    {
        // An empty line leaves no words, so words[0] throws and it is reported as an unknown
        // command.
        string[] words = _line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            GeneratorMap map = GeneratorMap.GetInstance();
            if (words[0] == "escape")
            {
                // Frame clears the key after one frame, so it counts as a single press.
                Input.down = KeyCode.Escape;
            }
            else if (words[0] == "drop")
            {
                map.DropFigure(Group(words[1]), int.Parse(words[2]), int.Parse(words[3]));
            }
            else if (words[0] == "rotate")
            {
                map.RotateFigure(Group(words[1]));
            }
            else
            {
                // A button calls the public Core method that it names.
                typeof(Core).GetMethod(words[0]).Invoke(core, words.Skip(1).Select(w => (object)int.Parse(w)).ToArray());
            }
        }
        catch (Exception)
        {
            Console.WriteLine("unknown command: " + _line);
        }
        Frames();
    }

    private static string Grid(int _width, int _height, Func<int, int, bool> _filled, string _indent)
    {
        // "#" in the indent becomes the row number, so "# " starts row 3 with "3 ".
        return string.Join("\n", Enumerable.Range(0, _height).Select(y => _indent.Replace("#", y.ToString())
            + string.Concat(Enumerable.Range(0, _width).Select(x => _filled(x, y) ? '#' : '.'))));
    }

    public static void Print()
    {
        foreach (var (panel, items) in screen.Where(s => s.panel.activeSelf))
        {
            var shown = items.Where(i => i.gameObject.activeSelf).Select(i => i is Text t ? i.name + t.text : i.name);
            Console.WriteLine(string.Join("  ", new[] { "[" + panel.name + "]" }.Concat(shown)));
        }
        if (core.play_panel.activeSelf)
        {
            GeneratorMap map = GeneratorMap.GetInstance();
            Console.WriteLine("  0123456789\n" + Grid(GeneratorMap.size, GeneratorMap.size, (x, y) => map.map[x, y], "# "));
            foreach (string name in new[] { "left", "bottom", "right" })
            {
                var figure = Group(name).figure;
                // A figure is drawn in its own box from (0, 0); a vertical domino is one column by
                // two rows.
                Console.WriteLine(name + (figure == null ? ": used" : ":\n" + Grid(figure.Max(p => p.x) + 1, figure.Max(p => p.y) + 1, (x, y) => figure.Any(p => p.x == x && p.y == y), "  ")));
            }
        }
    }
}
