// The Unity player's part: registers and builds the two scenes, runs the frames, and turns each line
// of standard input into a click (see README.md for the commands).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Start registers the two scene builders and loads the menu, and each input line then goes to
/// Command, which either runs frames or presses a registered button. Every scene builder clears
/// clicks first and then makes its own objects and buttons in code, so clicks only holds the
/// buttons of the scene that is loaded.
/// </summary>
public static class Program
{
    /// <summary>
    /// 1/16 is exact in binary, so the sums in the wait loop are exact, and "wait 1" runs exactly
    /// 16 frames.
    /// </summary>
    const float FrameTime = 1 / 16f;
    /// <summary>
    /// A word from this list is only accepted as a command if clicks also holds it and its object
    /// is active.
    /// </summary>
    static readonly string[] Buttons = { "play", "reply", "option1", "option2", "next" };
    /// <summary>
    /// Maps a button name to its GameObject and to the action that runs in the release frame of a
    /// click.
    /// </summary>
    static readonly Dictionary<string, (GameObject button, Action click)> clicks = new Dictionary<string, (GameObject, Action)>();

    static void Main(string[] args)
    {
        // With no argument, news.tsv is read from the directory of the executable.
        Start(args.Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, "news.tsv"));
        // Input is read until it ends, when ReadLine returns null, so piped input ends the program
        // after its last command.
        for (string line; (line = Console.ReadLine()) != null;) Command(line);
    }

    /// <summary>
    /// Registers the scenes, the news read from that data file, and loads the menu.
    /// </summary>
    public static void Start(string data)
    {
        // Index 0 builds the menu and index 1 the game, and the menu's GameScene value of 1 is
        // that index. The lambda captures the path, so each load of the game reads the file again.
        Player.scenes = new List<Action> { Menu, () => Game(data) };
        // LoadScene destroys every root object and then calls the builder, so the menu is built
        // from an empty scene.
        SceneManager.LoadScene(0);
    }

    public static void Command(string line)
    {
        // Empty entries are dropped, so extra spaces still give two words, and a blank line gives
        // none and is reported as unknown.
        var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Only comments on active objects are found, in the order their objects were made, and
        // "close n" counts from 1 into this array.
        var comments = UnityEngine.Object.FindObjectsOfType<Comment>();
        // The time is parsed with the invariant culture, so "0.5" works in any locale. A wait is
        // rounded up to whole frames: "wait 0.1" runs the frames at t = 0 and t = 0.0625, which is
        // 0.125 seconds, and 0 or a negative time runs none.
        if (w.Length == 2 && w[0] == "wait" && float.TryParse(w[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var s))
            for (float t = 0; t < s; t += FrameTime) Player.Frame(FrameTime);
        else if (w.Length == 2 && w[0] == "close" && int.TryParse(w[1], out var n))
            if (n >= 1 && n <= comments.Length) Click(comments[n - 1].Destroy);
            else Console.WriteLine($"no comment {n} on screen");
        else if (w.Length == 1 && Buttons.Contains(w[0]))
            if (clicks.TryGetValue(w[0], out var b) && b.button.activeInHierarchy) Click(b.click);
            else Console.WriteLine($"no {w[0]} button on screen");
        else Console.WriteLine($"unknown command: {line}");
    }

    /// <summary>
    /// One frame with the mouse pressed, then one with it released, in which the button acts.
    /// </summary>
    static void Click(Action click)
    {
        // A click takes two frames, 0.125 seconds of game time, and the action runs only in the
        // second.
        Player.Frame(FrameTime, down: true);
        Player.Frame(FrameTime, up: true, click: click);
    }

    static void Menu()
    {
        // This drops the buttons of the unloaded scene, whose objects LoadScene has already
        // destroyed.
        clicks.Clear();
        var scene = new GameObject("Menu").AddComponent<Scene>();
        scene.GameScene = 1;
        // A null parent makes the play button a root object.
        Button("play", null, scene.StartGame);
    }

    static void Game(string data)
    {
        clicks.Clear();
        // The clips are given names because PlayOneShot prints "sound" followed by the clip's
        // name, and the tests read those lines.
        var am = new GameObject("AudioManager").AddComponent<AudioManager>();
        am.gameObject.AddComponent<AudioSource>();
        am.gracchioIn = new AudioClip { name = "gracchioIn" };
        am.gracchioOut = new AudioClip { name = "gracchioOut" };
        am.clickDown = new AudioClip { name = "clickDown" };
        am.clickUp = new AudioClip { name = "clickUp" };

        // The panels are children of the canvas, so a hidden panel also hides its buttons through
        // activeInHierarchy.
        var canvas = new GameObject("Canvas");
        var gm = new GameObject("GameManager").AddComponent<GameManager>();
        gm.AM = am;
        gm.canvas = canvas;
        gm.NewsGO = Child("News", canvas);
        gm.NewsImg = Child<Image>("NewsImg", gm.NewsGO);
        gm.NewsTxt = Child<TextMeshProUGUI>("NewsTxt", gm.NewsGO);
        // The reply button is a child of the news panel, so Command rejects reply while that panel
        // is hidden.
        Button("reply", gm.NewsGO, gm.GoToAnswer);
        gm.AnswerGO = Child("Answer", canvas);
        gm.OptionTitle = Child<TextMeshProUGUI>("OptionTitle", gm.AnswerGO);
        gm.Option1 = Child<TextMeshProUGUI>("Option1", gm.AnswerGO);
        gm.Option2 = Child<TextMeshProUGUI>("Option2", gm.AnswerGO);
        Button("option1", gm.AnswerGO, () => gm.SelectOption(0));
        Button("option2", gm.AnswerGO, () => gm.SelectOption(1));
        gm.ReactionGO = Child("Reaction", canvas);
        gm.PostText = Child<TextMeshProUGUI>("PostText", gm.ReactionGO);
        Button("next", gm.ReactionGO, gm.End);
        gm.ResultsGO = Child("Results", canvas);
        gm.Slider1 = Child<Slider>("Slider1", gm.ResultsGO);
        gm.Slider2 = Child<Slider>("Slider2", gm.ResultsGO);
        gm.Slider3 = Child<Slider>("Slider3", gm.ResultsGO);
        gm.Slider4 = Child<Slider>("Slider4", gm.ResultsGO);

        gm.CristianiSprite = new Sprite { name = "CristianiSprite" };
        gm.MilitaristiSprite = new Sprite { name = "MilitaristiSprite" };
        gm.PopulistiSprite = new Sprite { name = "PopulistiSprite" };
        gm.ImprenditoriSprite = new Sprite { name = "ImprenditoriSprite" };
        gm.ReactionLenght = -100;
        gm.LowReactionFL = new[] { "You have lost us for good.", "Nobody listens to us any more." };
        gm.LowReactionFH = new[] { "Too little, too late.", "A start, nothing more." };
        gm.MidReactionFL = new[] { "We expected better.", "This will cost you votes." };
        gm.MidReactionFH = new[] { "A wise choice.", "We are with you." };
        gm.HighReactionFL = new[] { "Even our friends make mistakes.", "Think again." };
        gm.HighReactionFH = new[] { "Our leader!", "Just as we hoped." };

        // The comment prefab: kept out of the canvas, under a hidden root, as an asset is.
        var prefabs = new GameObject("Prefabs");
        // The root is deactivated before the template is made, so the template's Comment is left
        // out of FindObjectsOfType and never gets Start or Update calls.
        prefabs.SetActive(false);
        var comment = Child<Comment>("Comment", prefabs);
        comment.Text = Child<TextMeshProUGUI>("Text", comment.gameObject);
        comment.Writer = Child<TextMeshProUGUI>("Writer", comment.gameObject);
        comment.Logo = Child<Image>("Logo", comment.gameObject);
        Child("Close", comment.gameObject);
        // This object is the template, and Instantiate copies it together with its Text, Writer,
        // Logo and Close children.
        gm.Comment = comment.gameObject;

        // Blank lines are skipped. ToArray reads the whole file at scene build, so a missing file
        // throws here.
        gm.News = File.ReadLines(data).Where(l => l.Length > 0).Select(Item).ToArray();
    }

    /// <summary>
    /// A news item from a line: text, option 1, option 2, Influence1 and Influence2, tab-separated.
    /// </summary>
    static Tweet Item(string line)
    {
        // Fields past the fifth are ignored, and a line with fewer than five fields throws. The
        // influences are comma-separated integers, so "1,0,0,-1" gives [1, 0, 0, -1].
        var f = line.Split('\t');
        var tweet = ScriptableObject.CreateInstance<Tweet>();
        tweet.NewsImage = new Sprite { name = "NewsImage" };
        tweet.NewsText = f[0];
        tweet.Option1 = f[1];
        tweet.Option2 = f[2];
        tweet.Influence1 = Array.ConvertAll(f[3].Split(','), int.Parse);
        tweet.Influence2 = Array.ConvertAll(f[4].Split(','), int.Parse);
        return tweet;
    }

    /// <summary>
    /// A null parent leaves the object at the root.
    /// </summary>
    static GameObject Child(string name, GameObject parent)
    {
        var g = new GameObject(name);
        g.transform.parent = parent?.transform;
        return g;
    }

    static T Child<T>(string name, GameObject parent) where T : Component, new() => Child(name, parent).AddComponent<T>();

    /// <summary>
    /// The button is a plain object with no component: the stored action is what a click runs, and
    /// a second registration under the same name replaces the first.
    /// </summary>
    static void Button(string name, GameObject parent, Action click) => clicks[name] = (Child(name, parent), click);
}
