/*
 * Scenario tests load a scene with Application.LoadLevel after Scenes.Register, step one
 * PlayerLoop frame, then feed typed commands to Program.Execute and check the printed output and
 * the resulting scene objects. PlayerPrefs and ParseServer.Rows are static state shared by every
 * test, which is why parallel runs are disabled and NewPlayer wipes both. The scoring tests skip
 * the scenes and feed pin counts straight into a BowlingScoreCalculator.
 */
using System;
using System.IO;
using System.Linq;
using Parse;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each job through the program's own scenes and typed commands, then the score rules.
public class GameTests
{
    /// <summary>
    /// The ranking test uses this device id to pick out the current player's row among the server
    /// records.
    /// </summary>
    static readonly string player = SystemWrapper.GetDeviceUniqueIdentifier();

    // A new player: nothing saved on the device or on the server.
    static void NewPlayer()
    {
        PlayerPrefs.DeleteAll();
        // Clearing the rows means Records() afterwards sees only rows written during this test.
        ParseServer.Rows.Clear();
    }

    // Loads a scene as the program does and returns what the commands print.
    static string Open(string scene, params string[] commands)
    {
        Scenes.Register();
        Application.LoadLevel(scene);
        // One frame runs before the first command, so the commands act on the scene after its
        // first update.
        PlayerLoop.Frame();
        return Run(commands);
    }

    /// <summary>
    /// Console.Out is swapped for a StringWriter so that everything the commands print is returned,
    /// and the finally block restores it even if a command throws.
    /// </summary>
    static string Run(params string[] commands)
    {
        var output = new StringWriter();
        var console = Console.Out;
        Console.SetOut(output);
        try
        {
            foreach (var command in commands) Program.Execute(command);
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }

    static string Text(string name) => GameObject.Find(name).GetComponent<Text>().text;
    /// <summary>
    /// Searches exactly two levels down: children of the parent, then their children named name, in
    /// child order. For example, ScorePanel holds one child per frame, so Texts("ScorePanel",
    /// "Ball1")[0] is the first frame's first-ball text.
    /// </summary>
    static Transform[] Grandchildren(string parent, string name) => GameObject.Find(parent).transform.Cast<Transform>()
        .SelectMany(child => child.Cast<Transform>()).Where(t => t.gameObject.name == name).ToArray();
    static string[] Texts(string parent, string name) => Grandchildren(parent, name).Select(t => t.GetComponent<Text>().text).ToArray();
    /// <summary>
    /// Each Item grandchild is a ranking row, and its Name child holds the player name shown.
    /// </summary>
    static string[] Names(string panel) => Grandchildren(panel, "Item").Select(t => t.Find("Name").GetComponent<Text>().text).ToArray();
    /// <summary>
    /// Blocks on FindAsync through Result and returns every UserData row.
    /// </summary>
    static ParseObject[] Records() => ParseObject.GetQuery(ParseTableName.UserData).FindAsync().Result.ToArray();

    [Fact]
    public void TopOpensTheGameAndTheMenuScenes()
    {
        Assert.Contains("Collection is off screen", Open("Top", "wait 1", "tap Collection"));
        Open("Top", "wait 1", "tap PLAY", "wait 1");
        Assert.Equal("Game", Application.loadedLevelName);
        Open("Top", "wait 1", "tap Menu", "wait 1", "tap Ranking");
        Assert.Equal("Ranking", Application.loadedLevelName);
    }

    [Fact]
    public void AThrowCountsTheFallenPinsAndAGutterCountsNone()
    {
        // Waiting 14 seconds lets the straight ball and the pins settle before Next, so Ball1
        // shows 10 minus the standing pins; for example, 3 standing gives "7".
        var output = Open("Game", "wait 1", "tap Go", "wait 14", "tap Next", "wait 1");
        var standing = GameObject.Find("PinManager").GetComponent<PinManager>().GetRestPinNum();
        Assert.Contains("[sound] BOWLING_HIT", output);
        Assert.InRange(standing, 1, 9);
        Assert.Equal((10 - standing).ToString(), Texts("ScorePanel", "Ball1")[0]);

        // A pin tilted a hair the negative way still stands.
        Open("Game", "wait 1");
        // A tilt of -0.05 degrees on x must still count as standing, and the flick of 400 on x
        // sends the ball into the right gutter, so the frame scores 0.
        GameObject.Find("Pin").transform.rotation = Quaternion.Euler(-0.05f, 0, 0);
        output = Run("tap Go", "flick 400 0", "wait 2.5", "tap Next", "wait 1");
        Assert.Contains("[animator] GutterRight GutterStart", output);
        Assert.Equal("0", Texts("ScorePanel", "Ball1")[0]);
    }

    [Fact]
    public void AllPinsDownLightTheOnisEyesWithAClap()
    {
        Open("Game", "wait 1");
        // Turning every pin 90 degrees on x makes all of them count as fallen, and within 0.2
        // seconds a clap plays and the eye turns from white.
        foreach (var pin in GameObject.Find("PinManager").transform.Cast<Transform>()) pin.rotation = Quaternion.Euler(90, 0, 0);
        Assert.Contains("[sound] CLAP", Run("wait 0.2"));
        Assert.NotEqual(Color.white.ToString(), GameObject.Find("Eye").GetComponent<Renderer>().material.color.ToString());
    }

    [Fact]
    public void TheResetPanelCancelsReloadsOrLeaves()
    {
        Open("Game", "wait 1", "tap ShowReset", "wait 1", "tap Cancel");
        // After Cancel, Find returns null, so the panel is gone rather than left in the scene.
        Assert.Null(GameObject.Find("ResetPanel"));
        Run("tap ShowReset", "wait 1", "tap Reset");
        Assert.Equal(("Game", null), (Application.loadedLevelName, GameObject.Find("ResetPanel")));
        Run("wait 1", "tap ShowReset", "wait 1", "tap Top");
        Assert.Equal("Top", Application.loadedLevelName);
    }

    [Fact]
    public void AFullGameSavesTheScoreAndOpensTheResult()
    {
        NewPlayer();
        Open("Game", "wait 1");
        // Each frame rolls a straight first ball and then a gutter ball, so the tenth running
        // total of 60 is the sum of the ten first balls.
        for (int frame = 1; frame <= 10; frame++)
            Run("tap Go", "wait 14", "tap Next", "wait 1", "tap Go", "flick 400 0", "wait 2.5", "tap Next", "wait 1");
        Assert.Equal("60", Texts("ScorePanel", "Score")[9]);
        Run("tap Result");
        // Tapping Result saves the final score to the score PlayerPrefs key before the Result
        // scene opens.
        Assert.Equal(("Result", 60), (Application.loadedLevelName, PlayerPrefs.GetInt(PlayerPrefsKey.score)));
    }

    [Fact]
    public void ResultShowsTheLevelReleasesItAndKeepsTheRecord()
    {
        NewPlayer();
        // A score of 62 must show level 13 and set that level's releasedLevelAt key.
        PlayerPrefs.SetInt(PlayerPrefsKey.score, 62);
        Open("Result", "wait 2.5");
        Assert.Equal(("62", "RANK", "Lv.13"), (Text("Score"), Text("YouAre"), Text("Name")));
        Assert.True(PlayerPrefs.HasKey(PlayerPrefsKey.releasedLevelAt + 13));

        PlayerPrefs.SetInt(PlayerPrefsKey.score, 10);
        // The second result with a score of 10 leaves highScore at the larger 62, while pinSum
        // adds both results: 62 + 10 = 72.
        var output = Open("Result", "wait 2.5", "tap Tweet", "wait 0.1", "tap Top");
        var record = Records().Single();
        Assert.Equal((62f, 72f, 2f), (record.Get<float>("highScore"), record.Get<float>("pinSum"), record.Get<float>("collectionNum")));
        Assert.Contains("[share] Twitter: Score 10 ", output);
        Assert.Equal("Top", Application.loadedLevelName);
    }

    [Fact]
    public void CollectionShowsReleasedAndUnreleasedLevels()
    {
        NewPlayer();
        // With only level 5 released, the spiral holds 61 items: the Fugu 5 clone, which is the
        // only one carrying MusicShakeScale, and 60 NotReleased clones.
        PlayerPrefs.SetInt(PlayerPrefsKey.releasedLevelAt + 5, 1);
        Open("Collection", "wait 0.1");
        var items = GameObject.Find("Spiral").transform.Cast<Transform>().ToList();
        Assert.Equal(61, items.Count);
        Assert.Equal("Fugu 5(Clone)", items.Single(t => t.GetComponent<MusicShakeScale>() != null).gameObject.name);
        Assert.Equal(60, items.Count(t => t.gameObject.name == "NotReleased(Clone)"));
    }

    [Fact]
    public void RankingRegistersListsAndRenamesThePlayer()
    {
        NewPlayer();
        // Two other players are seeded on the server, so the list is ordered Bob 150, Ann 90, then
        // the current player, who opening Ranking registers with 0.
        foreach (var (name, score) in new[] { ("Ann", 90), ("Bob", 150) })
        {
            var other = new ParseObject(ParseTableName.UserData);
            other.Add("userUniqueId", name);
            other.Add("userName", name);
            other.Add("highScore", score);
            other.Add("pinSum", score);
            other.Add("collectionNum", 1);
            other.SaveAsync();
        }
        Open("Ranking", "wait 0.5");
        Assert.Equal("HIGH SCORE 0", Text("Title"));
        Assert.Equal(new[] { "Bob", "Ann", GameObject.Find("UserName").GetComponent<InputField>().text }, Names("HighScorePanel"));

        // Renaming updates the player's existing row, so there are still three records. Left is
        // not on screen at this point, and Right slides Panels to x = -800.
        var output = Run( "type UserName Zed", "tap UpdateName", "wait 0.5", "tap Left", "tap Right", "wait 0.5");
        Assert.Equal("Zed", Records().Single(r => r.Get<string>("userUniqueId") == player).Get<string>("userName"));
        Assert.Equal(3, Records().Length);
        Assert.Contains("Zed", Names("HighScorePanel"));
        Assert.Contains("no button Left here", output);
        Assert.Equal(-800f, GameObject.Find("Panels").GetComponent<RectTransform>().anchoredPosition.x);
    }

    static BowlingScoreCalculator Score(params int[] balls)
    {
        // The frame step gives the new component its setup before any balls are fed in.
        var calculator = new GameObject("Calculator").AddComponent<BowlingScoreCalculator>();
        PlayerLoop.Frame();
        foreach (var ball in balls) calculator.SetHitPinNum(ball);
        return calculator;
    }

    [Fact]
    public void APerfectGameIs300()
    {
        // Twelve strikes: one for each of the ten frames, plus the tenth frame's two bonus balls.
        var calculator = Score(Enumerable.Repeat(10, 12).ToArray());
        Assert.Equal("300", calculator.GetScoreText(10));
        Assert.True(calculator.IsGameOver());
    }

    [Fact]
    public void StrikesAndSparesWaitForTheirBonusBalls()
    {
        // Frame 1 scores 10 + 10 + 7 = 27, frame 2 scores 10 + 7 + 3 = 20 for 47, and spare frame
        // 3 scores 7 + 3 + 6 = 16 for 63. Frame 4 (6, 4) is a spare still waiting for its next
        // ball, so it shows "".
        var calculator = Score(10, 10, 7, 3, 6, 4);
        Assert.Equal(("27", "47", "63", ""), (calculator.GetScoreText(1), calculator.GetScoreText(2), calculator.GetScoreText(3), calculator.GetScoreText(4)));
        Assert.Equal(("St", "", "Sp"), (calculator.GetHitPinNumText(1, 1), calculator.GetHitPinNumText(1, 2), calculator.GetHitPinNumText(3, 2)));
    }

    [Theory]
    [InlineData(10, 0, 10, "St 0 Sp", 20)]
    [InlineData(6, 4, 6, "6 Sp 6", 16)]
    [InlineData(10, 10, 4, "St St 4", 24)]
    [InlineData(10, 5, 5, "St 5 Sp", 20)]
    [InlineData(3, 4, -1, "3 4 ", 7)]
    public void TheTenthFrameGivesBonusBallsOnlyAfterAStrikeOrSpare(int first, int second, int third, string texts, int score)
    {
        // Eighteen zeros fill frames 1 to 9, and a third value of -1 means no third ball, which
        // leaves an empty third text and a trailing space in "3 4 ". After a tenth-frame strike,
        // balls two and three are scored as a pair, so 0 then 10 shows "Sp".
        var balls = Enumerable.Repeat(0, 18).Concat(new[] { first, second, third }.Where(b => b >= 0)).ToArray();
        var calculator = Score(balls);
        Assert.Equal(texts, string.Join(" ", Enumerable.Range(1, 3).Select(t => calculator.GetHitPinNumText(10, t))));
        Assert.Equal(score.ToString(), calculator.GetScoreText(10));
        Assert.True(calculator.IsGameOver());
    }
}
