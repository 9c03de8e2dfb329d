/*
 * Plays runs through the game's core loop: the start, the guide, jumps, scoring, coins, deaths,
 * the revive window, the game over screen, the comment panel and mode switching. LaunchWith seeds
 * saved values, StartRun picks the mode and gets past the intro and guide, PlayTo drives the bot
 * until the private Score reaches a target, and WaitForDeath runs frames until GameGlobal reports
 * game over. Each loop asserts a cap, so a stuck game fails rather than hangs. In mode 0 height
 * runs along y, while in mode 1 gravity points along x, so Height measures there.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RunTests : IDisposable
{
    public void Dispose() => Game.DeletePrefs();

    /// <summary>A launch with these saved values, as a returning player's.</summary>
    static void LaunchWith(string savedJson)
    {
        string prefs = Game.TempPrefs();
        File.WriteAllText(prefs, savedJson);
        Game.Launch(prefs);
    }

    /// <summary>Starts a run in the mode and waits until the runners stand in place (past the guide, when it shows).</summary>
    static void StartRun(int mode = 0)
    {
        // Clicks the mode button only when the mode differs; with two modes one click switches.
        if (GameGlobal.GetInstance().GameMode != mode) Game.Click("BtnGameMode");
        Game.Click("BtnStartGame");
        // 4.6 s covers the runners' entry, after which the guide, if due, is on screen.
        Player.Wait(4.6f);
        if (Game.Shown("GameGuideWin")) Game.Click("BtnCloseGameGuideWin");
    }

    /// <summary>
    /// Reads the controller's private Score field by reflection, not the displayed text.
    /// </summary>
    static int Score => Game.Field<int>(GameUIController.instance, "Score");

    static SpriteRenderer[] Backgrounds(string mode)
    {
        Transform t = Game.Find(mode).transform;
        // Only children carrying a SpriteRenderer count as backgrounds.
        return Enumerable.Range(0, t.childCount).Select(i => t.GetChild(i).GetComponent<SpriteRenderer>()).Where(r => r != null).ToArray();
    }

    static void PlayTo(int score)
    {
        for (int i = 0; Score < score; i++)
        {
            // 5000 steps of 0.05 s allow 250 s of play before the test fails.
            Assert.True(i < 5000, "the bot could not reach " + score);
            Game.Play(0.05f);
        }
    }

    static void WaitForDeath()
    {
        for (int i = 0; !GameGlobal.GetInstance().GameOver; i++)
        {
            Assert.True(i < 1200, "no death");
            Player.Frame();
        }
    }

    static float Height(int lane, int mode) =>
        mode == 0 ? Game.Runner(lane).transform.position.y : Math.Abs(Game.Runner(lane).transform.position.x);

    [Fact]
    public void StartingARunBringsTheChosenRunnersInAndHoldsTheGameForTheGuide()
    {
        LaunchWith("{\"Role1_Using\":3,\"Role2_Using\":5}");
        Game.Click("BtnStartGame");
        // The start button leaves the screen at once.
        Assert.DoesNotContain("BtnStartGame", Player.Look());
        Player.Wait(2.6f);
        Assert.Equal(new[] { "role3", "role5" }, new[] { 1, 2 }.Select(l => Game.Runner(l).GetComponent<SpriteRenderer>().sprite.name));
        // At 2.6 s the chosen sprites are in place, with the lane 1 runner left of -3, and Role
        // holds four children.
        Assert.True(Game.Runner(1).transform.position.x < -3);
        Assert.Equal(4, Game.Find("Role").transform.childCount);
        Assert.Contains("[audio] music bgm playing", Game.Log.ToString());

        Player.Wait(2);
        Assert.True(Game.Shown("GameGuide"));
        // The guide freezes time, so no obstacle spawns in the next three seconds.
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(new Vector3(-3, 3.75f, 0), Game.Runner(1).transform.position);
        Player.Wait(3);
        Assert.Equal(0, Game.Find("ObstacleObj").transform.childCount);

        Game.Click("BtnCloseGameGuideWin");
        Assert.Equal(1, Time.timeScale);
        // Each obstacle is recorded with the lane it first appeared in.
        var seen = new Dictionary<ObstacleMove, int>();
        for (int i = 0; i < 300; i++)
        {
            Game.Play(0.1f);
            foreach (int lane in new[] { 1, 2 })
                foreach (var coming in Game.Coming(lane))
                    if (!seen.ContainsKey(coming.obstacle)) seen[coming.obstacle] = lane;
        }
        foreach (int lane in new[] { 1, 2 })
        {
            string[] names = seen.Where(s => s.Value == lane).Select(s => s.Key.name).ToArray();
            Assert.True(names.Length > 8, "lane " + lane + " had " + names.Length);
            // Each lane's first three obstacles are the basic one, and a different kind appears
            // among the later ones.
            Assert.All(names.Take(3), n => Assert.Equal("Obstacle0(Clone)", n));
            Assert.Contains(names.Skip(3), n => n != "Obstacle0(Clone)");
        }
    }

    [Fact]
    public void TheGuideShowsInTheFirstThreeRunsOnly()
    {
        // GameGuide 2 still shows the guide; the run then saves 3, so the retry runs with no guide
        // and at full time.
        LaunchWith("{\"GameGuide\":2}");
        Game.Click("BtnStartGame");
        Player.Wait(4.6f);
        Assert.True(Game.Shown("GameGuide"));
        Game.Click("BtnCloseGameGuideWin");
        WaitForDeath();
        Player.Wait(1);
        Game.Click("BtnRetry");
        Player.Wait(3.5f);
        Assert.False(Game.Shown("GameGuide"));
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(3, PlayerPrefs.GetInt("GameGuide"));
    }

    [Theory, InlineData(0), InlineData(1)]
    public void PressingAJumpButtonJumpsThatRunnerOnlyAndHidesItsFollower(int mode)
    {
        Game.Launch();
        StartRun(mode);
        float ground = Height(1, mode), other = Height(2, mode);
        Assert.True(Player.Press("R1"));
        Player.Wait(0.2f);
        Assert.True(Height(1, mode) > ground + 0.5f);
        Assert.Equal(other, Height(2, mode));
        // Role's child 2 hides while lane 1 jumps, and child 3 stays visible.
        Assert.False(Game.Find("Role").transform.GetChild(2).gameObject.activeSelf);
        Assert.True(Game.Find("Role").transform.GetChild(3).gameObject.activeSelf);
        Player.Wait(1);
        // After a second the runner is back at its ground height.
        Assert.Equal(ground, Height(1, mode));

        // The A key jumps both runners at once.
        Player.Key(KeyCode.A);
        Player.Wait(0.2f);
        Assert.True(Height(1, mode) > ground + 0.5f && Height(2, mode) > other + 0.5f);
    }

    [Fact]
    public void ARunnerJumpsTwiceAtMostUntilItLands()
    {
        LaunchWith("{\"GameGuide\":3}");
        Game.Click("BtnStartGame");
        Player.Wait(2.6f);
        Player.Press("R1");
        Player.Wait(0.1f);
        // At 2.6 s the runners are still coming in, so this press moves nothing.
        Assert.Equal(3.75f, Game.Runner(1).transform.position.y);
        Player.Wait(1.5f);

        // Over 75 frames, pressing on the listed frames, returns the highest y reached and checks
        // the runner has landed back at 3.75.
        float Peak(params int[] pressFrames)
        {
            float top = 0;
            for (int frame = 0; frame < 75; frame++)
            {
                if (pressFrames.Contains(frame)) Player.Press("R1");
                else Player.Frame();
                top = Math.Max(top, Game.Runner(1).transform.position.y);
            }
            Assert.Equal(3.75f, Game.Runner(1).transform.position.y);
            return top;
        }
        // A second press at frame 10 lifts the peak; a third at frame 14 adds nothing, so the
        // peaks match to three decimals.
        float single = Peak(0), twice = Peak(0, 10), thrice = Peak(0, 10, 14);
        Assert.True(twice > single + 0.5f);
        Assert.Equal(twice, thrice, 3);
    }

    [Theory, InlineData(0, "UpDownScore", "LEADERBOARD_ID_UPDOWN"), InlineData(1, "LeftRightScore", "LEADERBOARD_ID_LEFTRIGHT")]
    public void PassedObstaclesScoreAndANewBestIsSavedAndReportedAtOnce(int mode, string bestKey, string board)
    {
        // Both bests start at 3; reaching 4 saves and reports only the played mode's best, at
        // once.
        LaunchWith("{\"UpDownScore\":3,\"LeftRightScore\":3}");
        StartRun(mode);
        PlayTo(4);
        Assert.Equal(4, PlayerPrefs.GetInt(bestKey));
        Assert.Contains("score=4, board=" + board, Game.Log.ToString());
        Assert.Equal(3, PlayerPrefs.GetInt(bestKey == "UpDownScore" ? "LeftRightScore" : "UpDownScore"));
        Game.Play(0.6f);
        Assert.Equal(Score.ToString(), Game.Text("TitleScoreText"));
        // The level bar fills in steps of 1/30, so a score of 6 shows 0.2.
        Assert.Equal(Score / 30f, Game.Find("Lv").GetComponent<Image>().fillAmount, 2);
    }

    [Fact]
    public void EveryFifthPointAndNoOtherEarnsACoin()
    {
        Game.Launch();
        StartRun();
        // Coins are checked after every step as Score / 5: scores 4 and 5 give 0 and 1, and 11
        // gives 2.
        for (int i = 0; Score < 11; i++)
        {
            Assert.True(i < 5000, "the bot could not reach 11");
            Game.Play(0.05f);
            Assert.Equal(Score / 5, PlayerPrefs.GetInt("CoinNum"));
        }
        Player.Wait(0.5f);
        Assert.Equal("2", Game.Text("CoinNumText"));
        // Two coins earned mean the particle played twice.
        Assert.Equal(2, Game.Find("GoldParticle").GetComponent<ParticleSystem>().playCount);
    }

    [Theory, InlineData(0), InlineData(1)]
    public void AnObstacleThatTouchesARunnerEndsTheRun(int mode)
    {
        Game.Launch();
        StartRun(mode);
        WaitForDeath();
        Player.Frame();
        Assert.All(new[] { 1, 2 }, l => Assert.StartsWith("death", Game.Runner(l).GetComponent<Animator>().lastTrigger));
        Assert.Null(GameObject.Find("R1Born"));
        Assert.Null(GameObject.Find("R2Born"));
        // Obstacles whose move field is true are compared before and after one second and must not
        // have moved.
        ObstacleMove[] landed = Game.Coming(1).Concat(Game.Coming(2)).Select(c => c.obstacle).Where(o => Game.Field<bool>(o, "move")).ToArray();
        Vector3[] before = landed.Select(o => o.transform.position).ToArray();
        Player.Wait(1);
        Assert.Equal(before, landed.Select(o => o.transform.position).ToArray());
        string log = Game.Log.ToString();
        Assert.Contains("[audio] music bgm stopped", log);
        Assert.Contains("[audio] sound dead", log);
        Assert.True(Game.Shown("GameOver"));
        Assert.False(Game.Shown("Resurrection"));
    }

    [Theory, InlineData(0), InlineData(1)]
    public void AFullHeartBarOffersARevivePaidWithFiftyCoinsAndTheNextNeedsSixty(int mode)
    {
        // 44 coins plus one per five points up to 30 makes 44 + 6 = 50, just enough for the
        // revive.
        LaunchWith("{\"CoinNum\":44,\"GameGuide\":3}");
        StartRun(mode);
        PlayTo(30);
        Assert.True(Game.Shown("Heart"));
        GameObject firstRunner = Game.Runner(1).gameObject;
        WaitForDeath();
        // The revive window opens between 0.9 and 1.1 s after death.
        Player.Wait(0.9f);
        Assert.False(Game.Shown("Resurrection"));
        Player.Wait(0.2f);
        Assert.True(Game.Shown("Resurrection"));
        Assert.False(Game.Shown("GameOver"));

        int coins = PlayerPrefs.GetInt("CoinNum"), score = Score;
        Game.Click("SpendCoinBackToGame");
        Assert.Equal(coins - 50, PlayerPrefs.GetInt("CoinNum"));
        Assert.Equal((coins - 50).ToString(), Game.Text("CoinNumText"));
        Player.Wait(1.5f);
        // The old runner object has been destroyed, so it compares as false.
        Assert.False(firstRunner);
        // The old obstacles move for one frame before they go, so one frozen at the line may still score.
        Assert.InRange(Score, score, score + 1);
        Assert.NotEmpty(Game.Coming(1));
        // Another full bar and death go straight to the game over screen without the revive
        // window.
        PlayTo(score + 30);
        WaitForDeath();
        Player.Wait(1.5f);
        Assert.False(Game.Shown("Resurrection"));
        Assert.True(Game.Shown("GameOver"));
        Assert.Equal(Score.ToString(), Game.Text("GO_ScoreText"));
    }

    [Fact]
    public void AReviveWithTooFewCoinsTakesNothingAndClosingItEndsTheGame()
    {
        // 40 + 6 = 46 coins is below 50, so the revive takes nothing and shows "Not enough".
        LaunchWith("{\"CoinNum\":40,\"GameGuide\":3}");
        StartRun();
        PlayTo(30);
        WaitForDeath();
        Player.Wait(1.1f);
        Game.Click("SpendCoinBackToGame");
        Assert.Equal("Not enough", Game.Text("PopText"));
        Assert.Equal(46, PlayerPrefs.GetInt("CoinNum"));
        Assert.True(Game.Shown("Resurrection"));
        Game.Click("ResurrectionWinClose");
        Assert.False(Game.Shown("Resurrection"));
        Assert.True(Game.Shown("GameOver"));
    }

    [Fact]
    public void GameOverShowsTheScoresAndLeadsToARetryOrTheMenu()
    {
        LaunchWith("{\"UpDownScore\":9,\"GameGuide\":3}");
        StartRun();
        PlayTo(2);
        WaitForDeath();
        Player.Wait(0.5f);
        Assert.Equal(Score.ToString(), Game.Text("GO_ScoreText"));
        Assert.Equal("9", Game.Text("GO_BestScoreText"));

        Game.Click("BtnRetry");
        // 0.6 s after retry the run starts over at 0 with four Role children and four backgrounds,
        // one of them fading.
        Player.Wait(0.6f);
        Assert.False(Game.Shown("GameOver"));
        Assert.Equal(0, Score);
        Assert.Equal(4, Game.Find("Role").transform.childCount);
        Assert.Equal(4, Backgrounds("Mode1").Length);
        Assert.Contains(Backgrounds("Mode1"), r => r.color.a < 1);
        // A little later the fade is done, two backgrounds remain, and they show the sprites
        // ChangeGameBg picked.
        Player.Wait(1.5f);
        Sprite[] all = ResourcesManager.GetInstance().BackgroundSprites;
        Assert.Equal(all[Game.Field<int>(ChangeGameBg.instance, "Img1")], Game.Find("BG_U").GetComponent<SpriteRenderer>().sprite);
        Assert.Equal(all[Game.Field<int>(ChangeGameBg.instance, "Img2")], Game.Find("BG_D").GetComponent<SpriteRenderer>().sprite);
        Assert.Equal(2, Backgrounds("Mode1").Length);

        WaitForDeath();
        Player.Wait(0.5f);
        // The background is set to black so the return to the menu can be seen to recolor it.
        Game.Find("BgL").GetComponent<Image>().color = new Color(0, 0, 0);
        Game.Click("BtnGameOverToMain");
        Player.Frame();
        Assert.Contains("BtnStartGame", Player.Look());
        // Returning to the menu removes every runner and obstacle.
        Assert.Equal(0, Game.Find("Role").transform.childCount);
        Assert.Equal(0, Game.Find("ObstacleObj").transform.childCount);
        Assert.NotEqual(new Color(0, 0, 0), Game.Find("BgL").GetComponent<Image>().color);
    }

    [Fact]
    public void TheCommentPanelOpensAtTheTenthGameOverAndNeverAfterRating()
    {
        // CommentTimes 8 makes the loop's first game over the ninth; the panel shows only at the
        // tenth and twentieth of these.
        LaunchWith("{\"CommentTimes\":8,\"GameGuide\":3}");
        for (int over = 9; over <= 22; over++)
        {
            StartRun();
            WaitForDeath();
            Player.Wait(0.5f);
            Assert.Equal(over == 10 || over == 20, Game.Shown("CommentPanel"));
            if (over == 10) Game.Click("BtnCommentPanelClose");
            if (over == 20) Game.Click("BtnCommentPanelComment");
            Assert.False(Game.Shown("CommentPanel"));
            Game.Click("BtnGameOverToMain");
        }
        // Clicking comment at the twentieth game over opened the store page.
        Assert.Contains("[open url] https://play.google.com/store/apps/details?id=com.example.doublejump", Game.Log.ToString());
    }

    [Fact]
    public void TheModeButtonSwitchesModeShowsItsBestAndIsSaved()
    {
        string prefs = Game.TempPrefs();
        File.WriteAllText(prefs, "{\"UpDownScore\":7,\"LeftRightScore\":4}");
        Game.Launch(prefs);
        // The click switches mode and shows that mode's best, 4; the relaunch keeps mode 1.
        Game.Click("BtnGameMode");
        Assert.Equal("Sprites/english/zhongxiangmoshi", Game.Sprite("ModeImg"));
        Assert.Equal("4", Game.Text("BestScoreText"));
        Game.Launch(prefs);
        Assert.Equal(1, GameGlobal.GetInstance().GameMode);
        Assert.Equal("4", Game.Text("BestScoreText"));
        Game.Click("BtnStartGame");
        Player.Wait(4.6f);
        Game.Click("BtnCloseGameGuideWin");
        // Mode 1 turns gravity along x.
        Assert.Equal(new Vector2(9.8f, 0), Physics2D.gravity);
        Player.Wait(1.6f);
        // 1.6 s after the guide closes, lane 1's only obstacle stands at y 12.7, to one decimal.
        Assert.Equal(12.7f, Game.Coming(1).Single().obstacle.transform.position.y, 1);
    }

    [Fact]
    public void TheStartScreenButtonsDoNothingDuringARun()
    {
        Game.Launch();
        StartRun();
        // Clicks on the menu buttons during a run must leave the mode at 0, open neither window
        // and keep Role's four children.
        foreach (string button in new[] { "BtnStartGame", "BtnGameMode", "BtnToStore", "BtnSetting" })
            Player.Click(button);
        Player.Wait(3);
        Assert.Equal(0, GameGlobal.GetInstance().GameMode);
        Assert.False(Game.Shown("Store"));
        Assert.False(Game.Shown("Setting"));
        Assert.Equal(4, Game.Find("Role").transform.childCount);
    }
}
