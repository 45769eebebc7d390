// Tests of the game through the example's scenes and commands, reading what they print and the objects' state.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test gets a new instance, and its constructor reloads the menu, so no objects from an
/// earlier test survive. Parallel runs are turned off because the scene list and Console output are
/// shared by every test.
/// </summary>
public class GameTests
{
    /// <summary>
    /// Only valid once a game is loaded, because the array is empty at the menu.
    /// </summary>
    static GameManager GM => UnityEngine.Object.FindObjectsOfType<GameManager>()[0];
    static Comment[] Comments => UnityEngine.Object.FindObjectsOfType<Comment>();

    public GameTests() => Start("news.tsv");

    /// <summary>
    /// Data files are looked up in the test output directory.
    /// </summary>
    static void Start(string data) => Program.Start(Path.Combine(AppContext.BaseDirectory, data));

    /// <summary>
    /// The order of the scores matches Slider1 to Slider4, as the results test compares them.
    /// </summary>
    static float[] Scores => new[] { GM.Tradizionalisti, GM.Militaristi, GM.Populisti, GM.Imprenditori };

    /// <summary>
    /// Runs the commands and returns the lines they print.
    /// </summary>
    static string[] Run(params string[] commands)
    {
        var output = new StringWriter();
        // Output is redirected on each call, so only the lines of these commands are returned.
        Console.SetOut(output);
        foreach (var c in commands) Program.Command(c);
        return output.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries);
    }

    [Fact]
    public void PlayLoadsTheGameWithTheFirstNews()
    {
        var lines = Run("play");
        Assert.Contains("NewsTxt text: The bishop asks for a holiday on every saint's day.", lines);
        Assert.Contains("sound gracchioIn", lines);
        Assert.Equal(new[] { 5f, 5f, 5f, 5f }, Scores);
        // LoadScene has destroyed the menu, so no Scene remains.
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<Scene>());
    }

    [Fact]
    public void ReplyShowsTheAnswers()
    {
        Run("play");
        var lines = Run("reply");
        // Skip(1) leaves out the press frame's "sound clickDown" line.
        Assert.Equal(new[] { "News hidden", "Answer shown", "OptionTitle text: The bishop asks for a holiday on every saint's day.",
            "Option1 text: Faith deserves its feasts.", "Option2 text: Work comes first." }, lines.Skip(1).Take(5));
    }

    [Fact]
    public void AnOptionChangesTheScoresAndShowsTheReply()
    {
        Run("play", "reply");
        var lines = Run("option1");
        Assert.Contains("PostText text: Faith deserves its feasts.", lines);
        // Option 1 changes the scores from 5 each to 6, 5, 5 and 4.
        Assert.Equal(new[] { 6f, 5f, 5f, 4f }, Scores);
    }

    [Fact]
    public void WaitingPostsAStackedCommentForEachReactingFaction()
    {
        Run("play", "reply", "option1");
        // Each "wait 1" runs 16 frames, so the comment sounds fall in the first and fourth seconds
        // after the option.
        Assert.Single(Run("wait 1"), "sound gracchioOut");
        Assert.DoesNotContain("sound gracchioOut", Run("wait 2"));
        Assert.Single(Run("wait 1"), "sound gracchioOut");
        var (pleased, displeased) = (Comments[0], Comments[1]);
        Assert.Equal("Don Mattew Hill", pleased.Writer.text);
        Assert.Equal("CristianiSprite", pleased.Logo.sprite.name);
        Assert.Contains(pleased.Text.text, GM.MidReactionFH);
        Assert.Equal("Richard Westershire", displeased.Writer.text);
        Assert.Equal("ImprenditoriSprite", displeased.Logo.sprite.name);
        Assert.Contains(displeased.Text.text, GM.MidReactionFL);
        // The second comment is placed 100 units below the first.
        Assert.Equal(new Vector2(0, 0), pleased.GetComponent<RectTransform>().anchoredPosition);
        Assert.Equal(new Vector2(0, -100), displeased.GetComponent<RectTransform>().anchoredPosition);
        Assert.Same(GM.canvas.transform, pleased.transform.parent);
    }

    [Fact]
    public void NextShowsTheFollowingNewsThenTheResults()
    {
        Run("play", "reply", "option1", "wait 4");
        var shown = new[] { GM.NewsTxt.text }.ToList();
        Run("next");
        Assert.Empty(Comments);
        // The loop runs reply, option2 and next until the results panel shows, recording each news
        // text on the way, and the check below expects every line of the file in order.
        while (!GM.ResultsGO.activeInHierarchy) { shown.Add(GM.NewsTxt.text); Run("reply", "option2", "next"); }
        Assert.Equal(File.ReadLines(Path.Combine(AppContext.BaseDirectory, "news.tsv")).Select(l => l.Split('\t')[0]), shown);
        // Each slider shows its score divided by 10.
        Assert.Equal(new[] { GM.Tradizionalisti / 10, GM.Militaristi / 10, GM.Populisti / 10, GM.Imprenditori / 10 },
            new[] { GM.Slider1.value, GM.Slider2.value, GM.Slider3.value, GM.Slider4.value });
    }

    [Fact]
    public void AClickSoundsOnPressAndRelease()
    {
        Run("play");
        var lines = Run("reply");
        Assert.Equal("sound clickDown", lines[0]);
        Assert.Equal("sound clickUp", lines[^1]);
    }

    [Fact]
    public void CloseRemovesThatCommentAndAWrongCommandChangesNothing()
    {
        Run("play", "reply", "option1", "wait 4");
        var second = Comments[1];
        Run("close 1");
        Assert.Equal(new[] { second }, Comments);
        // After close 1 only one comment is left, so close 2 fails, and reply fails because the
        // news panel is hidden.
        Assert.Equal(new[] { "no comment 2 on screen", "no reply button on screen", "unknown command: jump" }, Run("close 2", "reply", "jump"));
        Assert.Equal(new[] { second }, Comments);
    }

    [Fact]
    public void EachSupportCountsAsManyPointsAsItsInfluenceSays()
    {
        // Start reloads the menu in the middle of the test with a data file of two rounds.
        Start("rounds.tsv");
        Run("play", "reply", "option1", "next", "reply", "option1");
        Assert.Equal(new[] { 5f, 5f, 7f, 7f }, Scores);
        Start("rounds.tsv");
        Run("play", "reply", "option2", "next", "reply", "option2");
        Assert.Equal(new[] { 8f, 7f, 5f, 5f }, Scores);
    }

    [Fact]
    public void APleasedImprenditoriCommentIsPlacedBelowTheOneBefore()
    {
        Start("rounds.tsv");
        Run("play", "reply", "option1", "wait 4");
        Assert.Equal("Richard Westershire", Comments[1].Writer.text);
        Assert.Equal(new Vector2(0, -100), Comments[1].GetComponent<RectTransform>().anchoredPosition);
    }

    [Fact]
    public void EveryLineOfAPoolIsPicked()
    {
        var picked = Enumerable.Range(0, 20).Select(_ =>
        {
            Start("news.tsv");
            Run("play");
            // These pools are replaced after play, when a GameManager exists, and before option1
            // uses them.
            GM.LowReactionFL = new[] { "low" };
            GM.MidReactionFH = new[] { "a", "b" };
            Run("reply", "option1", "wait 1");
            return Comments[0].Text.text;
        });
        Assert.Equal(new[] { "a", "b" }, picked.Distinct().OrderBy(t => t));
    }

    [Fact]
    public void TheGameStartsAtTheFirstItemWhateverNewsToShowHeld()
    {
        var build = Player.scenes[1];
        // The wrapped builder sets NewsToShow right after building, before the first frame's Start
        // calls.
        Player.scenes[1] = () => { build(); GM.NewsToShow = 2; };
        Run("play", "reply");
        Assert.Equal(GM.News[0].NewsText, GM.NewsTxt.text);
        Assert.Equal(GM.News[0].Option1, GM.Option1.text);
    }
}
