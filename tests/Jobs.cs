using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each job typed into the start on its own saves, and what it shows, in order ("!x": not after).
public class Jobs
{
    const string Cross = "map_reserv=0111111111100000000010000000001000000000100000000010000000001000000000100000000010000000001000000000 figure_reserv=";
    const string Checker = "map_reserv=1010101010010101010110101010100101010101101010101001010101011010101010010101010110101010100101010101 figure_reserv=0,0|0,0;1,0|0,0;1,0";

    [Theory]
    [InlineData("best_score=7", "", true, false, "Best score: 7")]
    [InlineData("", "Play", true, false, "sound: menu_click", "banner shown", "score: 0  best: 0  rotations: 3\n", "0 ..........", "left:\n", "bottom:\n", "right:\n", "!used")]
    [InlineData("rotations=0", "Play", true, false, "rotations: 0  plus")]
    [InlineData("rotations=9999", "Play", true, false, "0  rotations: infinity\n")]
    [InlineData(Cross + "0,0||", "Play,drop left 0 0,BackToMenu,restart,Play", true, false, "shown\n[menu]  Best score: 21\n[menu]", "score: 0", "0 ..........")]
    [InlineData("", "Play,escape", false, false, "[play]", "!interstitial", "[menu]  Best score: 0\n", "!left")]
    [InlineData(Checker, "Play,drop left 1 0,escape", true, false, "[game over]", "[game over]", "![menu]")]
    [InlineData("", "escape", true, false, "quit")]
    [InlineData(Cross + "0,0;1,0|| rotations=0", "Play,rotate left,ShopOpen,ShopClose", true, false, "[no rotations", "left:\n  ##\n", "[shop]\n  0123", "[no rotations")]
    [InlineData("", "RemoveAd_btn,ShopBuy 10,ShopBuy 7,Play", true, false, "not paid: remove_ad", "not paid: rotations_10", "!purchase", "rotations: 3")]
    [InlineData("rotations=0", "Play,ShopBuy 10,RemoveAd_btn,restart,Play", true, true, "0  plus", "rotations: 10\n", "rotations: 10\n", "rotations: 10\n")]
    [InlineData("rotations=0", "Play,rotate left,ShopOpen,ShopBuy 10,ShopClose", true, true, "[no rotations", "rotations: 10\n", "!no rotations")]
    [InlineData("", "Like_btn,MoreGame_btn", true, false, "open: market://details", "open: market://search")]
    [InlineData("best_score=12", "SocialShare", true, false, "share: My best score | My record score in", " 12\n")]
    [InlineData(Cross + "0,0||", "Play,drop left 0 0,restart", true, false, "[menu]  Best score: 21")]
    [InlineData(Cross + "0,0|0,0;1,0|0,0", "Play,drop bottom 9 5,drop bottom 0 1,drop left 0 0,drop bottom 5 5,drop right 0 0", true, false, "score: 0", "score: 0", "score: 0", "effect: score_effect", "score: 21  best: 21", "0 ..........", "score: 23", "score: 24", "!used")]
    [InlineData(Checker, "Play,drop left 1 0,RetryBtn_Click", true, false, "sound: gameover", "banner hidden", "[game over]  score: 1  best: 1", "score: 0  best: 1", "0 ..........", "!used", "![game over]")]
    [InlineData(Cross + "0,0;1,0||", "Play,rotate left", true, false, "rotations: 2", "left:\n  #\n  #\n")]
    [InlineData("rotations=9999", "Play,rotate left,restart,Play", true, false, "infinity", "infinity", "infinity")]
    [InlineData(Cross + "0,0;1,0|0,0|0,0", "Play,drop bottom 3 3,rotate left,restart,Play", true, false, "[menu]", "score: 1  best: 1  rotations: 2", "3 #..#......", "left:\n  #\n  #\n", "bottom: used")]
    public void Job(string _saves, string _commands, bool _interstitial, bool _paid, params string[] _shown)
    {
        // Cases share the console, this environment variable and the static scene, so they run one
        // at a time; each gets a fresh save file.
        string path = Path.GetTempFileName();
        // One save per space-separated word, so a value cannot hold a space; an empty string
        // writes an empty file.
        File.WriteAllLines(path, _saves.Split(' ', StringSplitOptions.RemoveEmptyEntries));
        Environment.SetEnvironmentVariable("PLAYERPREFS", path);
        NotifierInterstitial.ready = _interstitial;
        CompleteProject.Purchaser.paid = _paid;
        var output = new StringWriter();
        Console.SetOut(output);
        // Every case starts with a rebuild, so the previous case's behaviours and panels are
        // dropped.
        foreach (string command in ("restart," + _commands).Split(',', StringSplitOptions.RemoveEmptyEntries))
        {
            if (command == "restart")
            {
                Program.BuildScene();
            }
            else
            {
                Program.Run(command);
            }
            // Printing after each command, as Main does, lets expectations see every screen in
            // turn.
            Program.Print();
        }

        string shown = output.ToString();
        int at = 0;
        foreach (string text in _shown)
        {
            if (text[0] == '!')
            {
                // A "!" text checks the rest of the output and leaves the position where it was,
                // so "!used" at the end means no "used" after the last match.
                Assert.DoesNotContain(text.Substring(1), shown.Substring(at));
                continue;
            }
            // Expected texts must appear in order, each searched for after the end of the one
            // before.
            at = shown.IndexOf(text, at);
            Assert.True(at >= 0, text + " not shown in:\n" + shown);
            at += text.Length;
        }
    }
}
