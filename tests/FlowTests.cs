/*
 * Drives whole game flows and checks what the player sees: the status text, the level-up pause and
 * upgrade panels, the lose screen, scene buttons, and score submission with the main-menu
 * leaderboard. Flows that use the network start a local score server with Play.Server. Ask posts
 * to that server directly, both to seed records and to read back what the game sent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using Microsoft.AspNetCore.Builder;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FlowTests
{
    [Fact]
    public void StatusShowsScoreLevelAndHealth()
    {
        Play.Scene("Game");
        ScoreManager.Instance.AddScore(10);
        ScoreManager.Instance.AddScore(15);
        ScoreManager.Instance.spawner.rounds = 2;
        Play.Frames(1);
        // One frame is stepped before the text is read; 10 + 15 gives Score:25 and rounds set to 2
        // gives Level:2.
        Assert.Equal(" Score:25\n Level:2\nHealth:300 / 318.6", ScoreManager.Instance.InfoDisplay.text);
    }

    [Fact]
    public void LevelUpPausesOffersThreePanelsAndAppliesTheChosenOne()
    {
        Play.Scene("Game");
        ExperienceBar bar = ScoreManager.Instance.experienceBar;
        // 100 points leave the bar exactly full at 1 with no level-up; only the next point crosses
        // it, which pauses time and resets the slider.
        ScoreManager.Instance.AddScore(100);
        Assert.False(bar.upgradeUI.activeSelf);
        Assert.Equal(1f, bar.xpSlider.value);
        ScoreManager.Instance.AddScore(1);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(bar.upgradeUI.activeSelf);
        Assert.Equal(120f, bar.maxXP, 3);
        Assert.Equal(0f, bar.xpSlider.value);
        Dictionary<string, int> before = Levels(bar.weaponManager);
        GameObject chosen = bar.Spawned[1];
        chosen.GetComponent<Button>().onClick.Invoke();
        Dictionary<string, int> after = Levels(bar.weaponManager);
        // A panel's name is "Upgrade" followed by the int field it raises, and only that field may
        // grow, by exactly one.
        string level = chosen.name.Substring("Upgrade".Length);
        Assert.All(before.Keys, name => Assert.Equal(before[name] + (name == level ? 1 : 0), after[name]));
        Assert.Equal(1f, Time.timeScale);
        Assert.False(bar.upgradeUI.activeSelf);
        Play.Frames(1);
        // The panels are expected to be gone one frame after the choice.
        Assert.All(bar.Spawned, panel => Assert.False(panel));
    }

    [Fact]
    public void LosingPausesAndShowsScoreAndLevel()
    {
        ScoreManager manager = Lose(42, 3);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(manager.losecanvas.activeSelf);
        Assert.Equal("Score : 42\nLevel : 3", manager.losecanvas.GetComponent<LoseCanvas>().score.text);
    }

    [Fact]
    public void SceneButtonsLoadListedScenesOnlyAndExitQuits()
    {
        Play.Scene("MainMenu");
        // This is the game's own SceneManager component, not
        // UnityEngine.SceneManagement.SceneManager, which is written out in full further down. Its
        // private scene name is set by reflection to a name that no scene registers, so the error
        // is logged and the main menu stays.
        SceneManager nowhere = new GameObject("Credits").AddComponent<SceneManager>();
        typeof(SceneManager).GetField("sceneAsset", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(nowhere, "Credits");
        string log = Play.Output(() =>
        {
            nowhere.ChangeScene();
            Play.Frames(1);
        });
        Assert.Contains("Error: Scene 'Credits' is not in the Build Settings or cannot be loaded.", log);
        Assert.True(Play.Find<LeaderBoardHandler>());
        Player.Click("Play");
        // LoadScene only records a pending scene, so frames are stepped before the new
        // ScoreManager is looked for.
        Play.Frames(2);
        ScoreManager first = ScoreManager.Instance;
        Assert.True(first);
        UnityEngine.SceneManagement.SceneManager.LoadScene("MainMenu");
        Play.Frames(1);
        Player.Click("Play");
        Play.Frames(2);
        Assert.True(ScoreManager.Instance);
        Assert.NotSame(first, ScoreManager.Instance);
        Assert.NotEqual("", ScoreManager.Instance.InfoDisplay.text);
        // Application.Quit here only sets Engine.quit, so clicking Exit does not end the process.
        Engine.Run(() => Player.Click("Exit"));
    }

    [Fact]
    public void WholeRunSendsTheScoreAndShowsItInMainMenu()
    {
        using WebApplication server = Play.Server();
        // A lost game leaves the static time scale at 0, and Program.Main does not pass through
        // Play.Scene, so the time scale is reset here.
        Time.timeScale = 1f;
        string output = Play.Output(() => Program.Main(new[] { "Tester" }));
        Assert.Matches(@"\d+ +\d+  Tester +\d+ / \d+ / \d+", output);
        Assert.Contains("Exiting game...", output);
    }

    [Fact]
    public void SubmitSendsNameDateScoreAndLevelThenLoadsMainMenu()
    {
        using WebApplication server = Play.Server();
        ScoreManager manager = Lose(40, 2);
        manager.losecanvas.GetComponent<LoseCanvas>().inputName.text = "Ada";
        Player.Click("Submit");
        // The post runs on a background task, so frames are stepped until the main menu's
        // leaderboard handler appears.
        Play.Until(() => Play.Find<LeaderBoardHandler>());
        Assert.Equal(1f, Time.timeScale);
        DateTime now = DateTime.Now;
        // The expected reply is built from score 40, level 2, the name Ada and today's day / month
        // / year.
        Assert.Equal($"40@s#1#2@s#2#Ada@s#3#{now.Day} / {now.Month} / {now.Year}@s#4#@s#4#", Ask(server, "getleaderboard.php", null));
    }

    [Fact]
    public void EmptyNameSendsNothingAndStaysOnTheLoseScreen()
    {
        using WebApplication server = Play.Server();
        Lose(0, 0);
        Player.Click("Submit");
        // The click must leave Engine.Busy false, and the server must still answer "no"
        // afterwards.
        Assert.False(Engine.Busy);
        Play.Frames(5);
        Assert.True(ScoreManager.Instance.losecanvas.activeSelf);
        Assert.Equal("no", Ask(server, "getleaderboard.php", null));
    }

    [Fact]
    public void MainMenuShowsTheTenBestScoresBestFirst()
    {
        using WebApplication server = Play.Server();
        foreach (int score in new[] { 5, 120, 33, 7, 98, 1, 64, 250, 12, 77, 40, 9 })
        {
            Record(server, score);
        }
        LeaderBoardIndividual[] rows = Rows();
        // Of the twelve seeded scores only the ten best are listed, highest first, so 5 and 1 drop
        // out.
        Assert.Equal(new[] { "250", "120", "98", "77", "64", "40", "33", "12", "9", "7" }, rows.Select(r => r.Score.text));
        Assert.Equal(new[] { "P250", "3", "1 / 2 / 2026" }, new[] { rows[0].Name.text, rows[0].Lv.text, rows[0].Date.text });
    }

    [Fact]
    public void NoRecordsLeaveTheRowsAtDash()
    {
        using WebApplication server = Play.Server();
        LeaderBoardIndividual[] rows = null;
        string log = Play.Output(() => rows = Rows());
        Assert.All(rows, r => Assert.Equal("--", r.Score.text + r.Name.text));
        Assert.DoesNotContain("Error", log);
    }

    [Fact]
    public void FewerThanTenRecordsFillTheirRowsAndLeaveTheRestAtDash()
    {
        using WebApplication server = Play.Server();
        Record(server, 10);
        Record(server, 30);
        LeaderBoardIndividual[] rows = null;
        string log = Play.Output(() => rows = Rows());
        // Two records fill the first two rows; later rows keep "-".
        Assert.Equal(new[] { "30", "10", "-", "-" }, rows.Take(4).Select(r => r.Score.text));
        Assert.DoesNotContain("Exception", log);
    }

    /// <summary>
    /// The Game scene with the given score and rounds, lost.
    /// </summary>
    static ScoreManager Lose(int score, int rounds)
    {
        // Zero health followed by one frame ends the game, and the score and rounds are set first
        // so that the lose screen shows them.
        Play.Scene("Game");
        ScoreManager manager = ScoreManager.Instance;
        manager.AddScore(score);
        manager.spawner.rounds = rounds;
        manager.ship.currHealth = 0f;
        Play.Frames(1);
        return manager;
    }

    static Dictionary<string, int> Levels(WeaponManager manager)
    {
        return typeof(WeaponManager).GetFields().Where(f => f.FieldType == typeof(int)).ToDictionary(f => f.Name, f => (int)f.GetValue(manager));
    }

    static LeaderBoardIndividual[] Rows()
    {
        Play.Scene("MainMenu");
        // The rows come over the network, so frames are stepped until Engine.Busy clears.
        Play.Until(() => !Engine.Busy);
        return Play.Find<LeaderBoardHandler>().leaderboardObj.Select(o => o.GetComponent<LeaderBoardIndividual>()).ToArray();
    }

    static void Record(WebApplication server, int score)
    {
        Ask(server, "submitrecord.php", new FormUrlEncodedContent(new Dictionary<string, string>
        {
            ["username"] = "P" + score, ["day"] = "1 / 2 / 2026", ["score"] = score.ToString(), ["highlv"] = "3"
        }));
    }

    static string Ask(WebApplication server, string page, HttpContent form)
    {
        // The call blocks on .Result, and a non-success status makes EnsureSuccessStatusCode
        // throw, which fails the calling test.
        HttpResponseMessage answer = new HttpClient().PostAsync(server.Urls.First() + "/" + page, form).Result;
        return answer.EnsureSuccessStatusCode().Content.ReadAsStringAsync().Result;
    }
}
