/*
 * Drives the game's ads, leaderboards, sharing, link buttons, build info and small helpers end to
 * end, asserting on UI state, saved prefs and the shared text log. Launch writes a temporary prefs
 * file and starts the game. GameOver plays one run to its death. GameOverWith primes a counter on
 * GameGlobal and repeats GameOver until the wanted ad decision happens. The Count-based helpers
 * tally log lines per ad network. Every test launches afresh and Dispose deletes the prefs, so
 * saved coins, counters and scores never carry from one test to the next.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using ChartboostSDK;
using GoogleMobileAds.Api;
using GooglePlayGames;
using GooglePlayGames.Native;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class AdsTests : IDisposable
{
    /// <summary>
    /// xUnit builds a new instance per test and disposes it afterwards, so deleting the prefs here
    /// isolates each test's saved state.
    /// </summary>
    public void Dispose() => Game.DeletePrefs();

    /// <summary>
    /// Running time of a rewarded video, in the units Player.Wait takes; tests wait Video plus a
    /// small margin to let a video finish and pay its reward.
    /// </summary>
    const float Video = 15;

    /// <summary>
    /// The default prefs set GameGuide to 3, the value RunTests shows the guide leaves behind once
    /// it is done, so runs start without the guide window; culture picks the language of sprites
    /// and shared text.
    /// </summary>
    static void Launch(string prefs = "{\"GameGuide\":3}", string culture = "en-US")
    {
        string file = Game.TempPrefs();
        File.WriteAllText(file, prefs);
        Game.Launch(file, culture);
    }

    /// <summary>Starts a run (or retries) and lets it die at its first obstacle; returns once the game over has decided its ad.</summary>
    static void GameOver()
    {
        // After the first game over the retry button is visible, so later calls retry rather than
        // start from the menu.
        Game.Click(Game.Shown("BtnRetry") ? "BtnRetry" : "BtnStartGame");
        // No input is given, so the runners die at their first obstacle; 1200 frames is the cap
        // before the assert fails the test.
        for (int i = 0; i < 1200 && !Game.Shown("GameOver"); i++) Player.Frame();
        Assert.True(Game.Shown("GameOver"));
        Player.Wait(0.35f);
    }

    /// <summary>
    /// Counts regex matches over the whole log so far, so counts only grow within a test; callers
    /// compare against a snapshot or, after a fresh launch, against absolute totals.
    /// </summary>
    static int Count(string pattern) => Regex.Matches(Game.Log.ToString(), pattern).Count;
    /// <summary>
    /// Each alternative matches the play line of one of the three video networks, so the count
    /// covers plays on any of them.
    /// </summary>
    static int Videos() => Count(@"video of placement \S+ plays|rewarded video plays|rewarded video \S+ shows");
    /// <summary>
    /// Includes Chartboost's "NOT ready" line and Admob's "ready to" lines, so Inters rises when an
    /// interstitial is attempted; Shown counts only interstitials actually displayed.
    /// </summary>
    static int Inters() => Count(@"chartboost inter (NOT )?ready|admob inter ready to");
    static int Shown() => Count(@"Admob interstitial \S+ shows|Chartboost: interstitial shows");
    /// <summary>
    /// Reads the score from the on-screen title text, not from a field.
    /// </summary>
    static int Score() => int.Parse(Game.Text("TitleScoreText"));
    static GameGlobal Global => GameGlobal.GetInstance();
    /// <summary>
    /// The cast reaches NativeClient.BestScore, which the tests use to read what a leaderboard
    /// holds.
    /// </summary>
    static NativeClient PlayGames => (NativeClient)PlayGamesPlatform.Instance.Client;

    /// <summary>Game overs until one makes the video offer (its counter full) or, with inter, shows an interstitial.</summary>
    static void GameOverWith(bool inter)
    {
        // A counter at 5 makes its ad come due; after use the counter starts again at 1, as the
        // interstitial test checks.
        if (inter) Global.Count_Inter = 5;
        else Global.Count_Video = 5;
        // inters is taken once before the loop. With inter the loop stops when Inters rises,
        // otherwise when the video button shows. It allows up to ten game overs because the wanted
        // ad need not come at the first.
        for (int i = 0, inters = Inters(); i < 10 && (inter ? Inters() == inters : !Game.Shown("BtnGameOverVideo")); i++) GameOver();
        // Only the video case is asserted here; interstitial callers check Inters or Shown
        // themselves.
        Assert.True(inter || Game.Shown("BtnGameOverVideo"));
    }

    static void PlayUntil(Func<bool> done)
    {
        // Each step is one second of bot play; 120 steps is the cap before the assert.
        for (int i = 0; i < 120 && !done(); i++) Game.Play(1);
        Assert.True(done());
    }

    /// <summary>A run played until its heart bar is full and then lost, so the revive window opens.</summary>
    static void ReviveWindow()
    {
        Launch("{\"GameGuide\":3,\"CoinNum\":5}");
        Game.Click("BtnStartGame");
        // The Heart shows once the heart bar is full, and only then does a death open the revive
        // window instead of the game over screen.
        PlayUntil(() => Game.Shown("Heart"));
        // Plays frames without input until the runners die and the Resurrection window opens;
        // callers rely on the window being open.
        for (int i = 0; i < 900 && !Game.Shown("Resurrection"); i++) Player.Frame();
    }

    [Fact]
    public void BannerShowsAfterFiveSecondsAndOnMoreGame()
    {
        Launch();
        // LaunchTests shows no banner at 4.9 s and one at 5.1 s, so 5.1 s is just past the timed
        // banner.
        Player.Wait(5.1f);
        Assert.True(BannerView.Showing);
        Game.Click("ShowBanner");
        // One show from the timer and one from the click make two.
        Assert.Equal(2, BannerView.ShowCount);
    }

    [Fact]
    public void GameOverShowsAnInterstitialWhenItsCounterComesUp()
    {
        Launch();
        GameOverWith(inter: true);
        Assert.Equal(1, Inters());
        Assert.Equal(1, Shown());
        Assert.False(Game.Shown("VideoOffer"));
        // The interstitial counter set to 5 has been used and started again at 1.
        Assert.Equal(1, Global.Count_Inter);
    }

    [Fact]
    public void GameOverVideoPaysFifteenCoinsThatFlyToTheCounter()
    {
        Launch("{\"GameGuide\":3,\"CoinNum\":5}");
        GameOverWith(inter: false);
        Game.Click("BtnGameOverVideo");
        // The first click only opens the Loading cover; the second click, while loading, must not
        // start another video, so Videos stays at 1.
        Assert.True(Game.Shown("Loading"));
        Game.Click("BtnGameOverVideo");
        Assert.Equal(1, Videos());

        Player.Wait(5.1f);
        Assert.False(Game.Shown("Loading"));
        // At 5.1 s the cover is gone but the reward waits for the video's end, so coins stay at 5.
        Assert.Equal(5, PlayerPrefs.GetInt("CoinNum"));
        // About Video plus 0.1 s have now passed since the click, so the video has ended and 15
        // coins were added to prefs at once: 5 + 15 = 20.
        Player.Wait(Video - 5);
        Assert.Equal(20, PlayerPrefs.GetInt("CoinNum"));
        // The reward shows as 15 child objects under the button, one per coin; the counter text
        // still reads 5 until they arrive about 1.7 s later.
        Assert.Equal(15, Game.Find("BtnGameOverVideo").transform.childCount);
        Assert.Equal("5", Game.Text("CoinNumText"));
        Player.Wait(1.7f);
        Assert.Equal("20", Game.Text("CoinNumText"));
        // The button stays until the coins land and hides 0.4 s later, leaving the game over
        // screen.
        Assert.True(Game.Shown("BtnGameOverVideo"));
        Player.Wait(0.4f);
        Assert.False(Game.Shown("BtnGameOverVideo"));
        Assert.True(Game.Shown("GameOver"));
    }

    [Fact]
    public void ReviveWindowVideoRevivesTheRun()
    {
        ReviveWindow();
        // Taken before the video so the test can check that a revive by video keeps the score and
        // costs no coins.
        int score = Score(), coins = PlayerPrefs.GetInt("CoinNum");
        Game.Click("BtnShowVideoADs");
        Assert.True(Game.Shown("Loading"));
        Player.Wait(Video + 0.1f);

        Assert.False(Game.Shown("Resurrection"));
        Assert.False(Game.Shown("GameOver"));
        Assert.False(Global.GameOver);
        // After the revive Role holds two children, where a run start holds four.
        Assert.Equal(2, Game.Find("Role").transform.childCount);
        Assert.Equal(score, Score());
        Assert.Equal(coins, PlayerPrefs.GetInt("CoinNum"));
        // Eight more seconds of bot play must raise the score, showing the run really goes on.
        Game.Play(8);
        Assert.True(Score() > score);
    }

    [Fact]
    public void AVideoClosedBeforeItsEndPaysNothingAndTheNextOfferStillPaysCoins()
    {
        ReviveWindow();
        int coins = PlayerPrefs.GetInt("CoinNum");
        Game.Click("BtnShowVideoADs");
        Game.Click("CloseAd");
        Player.Wait(5.1f);
        // The video was closed early, so the revive window is still open and nothing was paid.
        Assert.True(Game.Shown("Resurrection"));
        Game.Click("ResurrectionWinClose");
        Player.Wait(0.35f);

        GameOverWith(inter: false);
        Game.Click("BtnGameOverVideo");
        Player.Wait(Video + 0.1f);
        // The next game-over offer still pays its 15 coins.
        Assert.Equal(coins + 15, PlayerPrefs.GetInt("CoinNum"));
        Assert.True(Game.Shown("GameOver"));
        // Lets the coin flight finish before the next game over.
        Player.Wait(2);

        // Whichever network plays it, a video closed before its end pays nothing.
        var networks = new System.Collections.Generic.HashSet<string>();
        // Rounds continue until early-closed videos from three distinct network types are seen,
        // capped at 30; every round must leave the coin total where the paid video left it.
        for (int round = 0; round < 30 && networks.Count < 3; round++)
        {
            Global.Count_Video = 5;
            GameOver();
            // A Count_Video of 1 means this game over used the offer and restarted the counter;
            // only then is there a video button to click.
            if (Global.Count_Video != 1) continue;
            // The log length marks where this round's output starts, so the match sees only this
            // round's network line.
            int log = Game.Log.ToString().Length;
            Game.Click("BtnGameOverVideo");
            Game.Click("CloseAd");
            Player.Wait(5.1f);
            networks.Add(Regex.Match(Game.Log.ToString().Substring(log), @"--video gen ad type = (\d)").Groups[1].Value);
            Assert.Equal(coins + 15, PlayerPrefs.GetInt("CoinNum"));
        }
        Assert.Equal(3, networks.Count);
    }

    [Fact]
    public void LeaderboardsKeepTheBestsReportedAtLaunchAndWhenPassed()
    {
        // Saved bests are 2 for UpDown and 9 for LeftRight; a mode 0 run to 3 beats only the
        // first.
        Launch("{\"GameGuide\":3,\"UpDownScore\":2,\"LeftRightScore\":9}");
        Game.Click("BtnStartGame");
        PlayUntil(() => Score() >= 3);
        // After reaching 3 the bot stops and frames run until the runners die.
        for (int i = 0; i < 900 && !Game.Shown("GameOver"); i++) Player.Frame();
        int best = PlayerPrefs.GetInt("UpDownScore");
        Assert.Equal(best.ToString(), Game.Text("GO_ScoreText"));
        Assert.Equal(best, PlayGames.BestScore("LEADERBOARD_ID_UPDOWN"));
        Assert.Equal(9, PlayGames.BestScore("LEADERBOARD_ID_LEFTRIGHT"));
        Game.Click("BtnGameOverToMain");
        Game.Click("BtnLeaderboards");
        // Matches the whole listing text, including the order of the two boards.
        Assert.Contains("Play Games leaderboards of Player:\n  LEADERBOARD_ID_LEFTRIGHT: 9\n  LEADERBOARD_ID_UPDOWN: " + best + "\n", Game.Log.ToString());
    }

    [Fact]
    public void ShareSendsTheTextInTheMachinesLanguageWithTheStoreAddress()
    {
        // The store address is appended directly after the shared text, with no separator.
        const string store = "https://play.google.com/store/apps/details?id=com.zenbetix.doublejump";
        Launch();
        Game.Click("BtnGameShare");
        Assert.Contains("[share] title: Share | subject:  | text: Double Jump - Challenge your skills and reflexes!" + store, Game.Log.ToString());
        // A second launch with a Chinese culture must share the same text in that language,
        // followed by the same address.
        Launch(culture: "zh-CN");
        Game.Click("BtnGameShare");
        Assert.Contains("[share] title: Share | subject:  | text: 双跳 - 挑战您的技巧和反应极限！" + store, Game.Log.ToString());
    }

    [Fact]
    public void CommentRateAndMoreGameOpenTheirAddresses()
    {
        Launch();
        Game.Click("BtnGameComments");
        Game.Click("RateStar");
        Game.Click("MoreGameLink");
        // Each of the three clicks logs its own open url line.
        Assert.Contains("[open url] https://play.google.com/store/apps/details?id=com.example.doublejump\n", Game.Log.ToString());
        Assert.Contains("[open url] https://play.google.com/store/apps/details?id=com.zenbetix.linktrack\n", Game.Log.ToString());
        Assert.Contains("[open url] http://zenbetix.example\n", Game.Log.ToString());
    }

    [Fact]
    public void SixthTapOnTheBuildTimeShowsTheBuildDateTheBannerAndTheAdLog()
    {
        // With AdRemoved set, the banner stays hidden until the build info is revealed.
        Launch("{\"GameGuide\":3,\"AdRemoved\":1}");
        for (int i = 0; i < 5; i++) Game.Click("BtnShowBuildTime");
        // Five taps reveal nothing; the sixth shows the date and turns the banner on.
        Assert.Equal("", Game.Text("BuildDate"));
        Assert.False(BannerView.Showing);
        Game.Click("BtnShowBuildTime");
        // "g" is the general short date and time pattern of the current culture.
        Assert.Equal(BuildDate.ToString("g"), Game.Text("BuildDate"));
        Assert.True(BannerView.Showing);

        Version version = typeof(BuildDate).Assembly.GetName().Version;
        Assert.Equal((1, 0), (version.Major, version.Minor));
        DateTime built = File.GetLastWriteTime(typeof(BuildDate).Assembly.Location);
        // The build date must fall between ten minutes before and two seconds after the assembly
        // file was last written.
        Assert.InRange(BuildDate.Date(), built.AddMinutes(-10), built.AddSeconds(2));

        GameOverWith(inter: true);
        Assert.Equal(":0", AdsManager.instance().InterLog());
        // The on-screen AdLog text mirrors AdsManager's InterLog.
        Assert.Equal(":0", Game.Text("AdLog"));
    }

    [Fact]
    public void LoadNextSceneCoversTheScreenThenSwitchesToTheLoadedScene()
    {
        Launch();
        GameUIController before = GameUIController.instance;
        GameObject cover = Game.Find("IAP").GetComponent<IAP>().Loading;
        Game.Find("IAP").GetComponent<IAP>().LoadNextScene(MainScene.Name);
        // The cover turns on at the call, one frame later the old scene's controller is still
        // current, and within ten more frames a new controller replaces it.
        Assert.True(cover.activeSelf);
        Player.Frame();
        Assert.Same(before, GameUIController.instance);
        for (int i = 0; i < 10; i++) Player.Frame();
        Assert.NotSame(before, GameUIController.instance);
        // A destroyed Unity object compares as false, so this checks the cover was destroyed with
        // the old scene.
        Assert.False(cover);
        Assert.True(Game.Shown("BtnStartGame"));
        Assert.False(Game.Shown("Loading"));

        // The new scene's videos pay there, whichever network plays them.
        for (int round = 0; round < 30 && !Game.Log.ToString().Contains("--video gen ad type = 3"); round++)
        {
            GameOverWith(inter: false);
            int coins = PlayerPrefs.GetInt("CoinNum");
            Game.Click("BtnGameOverVideo");
            Player.Wait(Video + 0.1f);
            Assert.Equal(coins + 15, PlayerPrefs.GetInt("CoinNum"));
            Assert.Equal(15, Game.Find("BtnGameOverVideo").transform.childCount);
            Player.Wait(2);
        }
        Assert.Contains("--video gen ad type = 3", Game.Log.ToString());
    }

    [Fact]
    public void ExcelReadLogsEachFieldOfTheSecondRow()
    {
        Launch();
        // Adding the component and running one frame makes it log each field of the row.
        new GameObject("ExcelRead").AddComponent<ExcelRead>();
        Player.Frame();
        Assert.Contains(" -------  \n1\n -------  R1\n -------  0.06\n -------  2\n", Game.Log.ToString());
    }

    [Serializable]
    public class Link
    {
        /// <summary>
        /// The three public fields are what the round trip compares.
        /// </summary>
        public int id;
        public string lane;
        public float speed;
    }

    [Fact]
    public void JsonHelperCarriesAnArrayThereAndBack()
    {
        var links = new[] { new Link { id = 1, lane = "R1", speed = 0.06f }, new Link { id = 2, lane = "R2", speed = 2 } };
        // Both the compact and the pretty-printed JSON must read back to the same values.
        foreach (string json in new[] { JsonHelper.ToJson(links), JsonHelper.ToJson(links, true) })
        {
            Link[] back = JsonHelper.FromJson<Link>(json);
            // Compared as tuples because Link defines no equality of its own.
            Assert.Equal(links.Select(l => (l.id, l.lane, l.speed)), back.Select(l => (l.id, l.lane, l.speed)));
        }
        // The compact form has no line breaks and the pretty form has some.
        Assert.DoesNotContain("\n", JsonHelper.ToJson(links));
        Assert.Contains("\n", JsonHelper.ToJson(links, true));
    }

    // Rules

    [Fact]
    public void InterstitialAndOfferCountersRiseEveryGameOverAndTheUsedOneStartsAgain()
    {
        Launch();
        for (int round = 0; round < 25; round++)
        {
            // Counters, interstitial count and log length are taken before each game over to
            // compare with after it.
            var (inter, video, inters, log) = (Global.Count_Inter, Global.Count_Video, Inters(), Game.Log.ToString().Length);
            GameOver();
            bool shown = Inters() > inters, offered = Game.Shown("VideoOffer");
            // One game over never both shows an interstitial and offers a video.
            Assert.False(shown && offered);
            // Each counter either rises by one or, when its ad was used, starts again at 1: an
            // interstitial counter at 3 without an interstitial becomes 4.
            Assert.Equal((shown ? 1 : inter + 1, offered ? 1 : video + 1), (Global.Count_Inter, Global.Count_Video));
            // Each interstitial goes to one network: Chartboost's, or Admob's when loaded, else Admob loads one.
            Assert.Equal(shown ? 1 : 0, Regex.Matches(Game.Log.ToString().Substring(log),
                @"Chartboost: (interstitial shows|no interstitial cached)|admob inter ready to (show!\nAdmob interstitial \S+ shows|load!\nAdmob interstitial \S+ loaded)").Count);
        }
    }

    [Fact]
    public void OneVideoPerOfferAndTheNextOfferPlaysAgain()
    {
        Launch();
        GameOverWith(inter: false);
        Game.Click("BtnGameOverVideo");
        Player.Wait(Video + 0.5f);
        // A second click on the same offer after its video has ended plays nothing, so one video
        // paid 15 coins from a start of zero.
        Game.Click("BtnGameOverVideo");
        Player.Wait(Video);
        Assert.Equal(1, Videos());
        Assert.Equal(15, PlayerPrefs.GetInt("CoinNum"));

        // A new offer plays again and pays again: 15 + 15 = 30.
        GameOverWith(inter: false);
        Game.Click("BtnGameOverVideo");
        Player.Wait(Video + 0.1f);
        Assert.Equal(2, Videos());
        Assert.Equal(30, PlayerPrefs.GetInt("CoinNum"));
    }

    [Fact]
    public void VideoIsPickedAmongReadyNetworksAndNoneShowsWhenNoneIsReady()
    {
        Launch();
        GameOverWith(inter: false);
        // Other placements take every network's video.
        Advertisement.Show("rewardedVideo", new ShowOptions());
        Chartboost.showRewardedVideo(CBLocation.HomeScreen);
        RewardBasedVideoAd.Instance.Show();
        Game.Click("BtnGameOverVideo");
        // The three direct shows use up every network's video, so the click plays none, opens no
        // cover and shows the no-video message.
        Assert.Equal(3, Videos());
        Assert.False(Game.Shown("Loading"));
        Assert.Equal("Temporarily No Video Resoures", Game.Text("PopText"));

        // Each round waits out the previous video so networks can get a video ready again, then
        // asks for one directly; 3 + 30 = 33 plays.
        for (int i = 0; i < 30; i++)
        {
            Player.Wait(Video + 0.1f);
            ShowADs.instance.ShowADVideo();
        }
        Assert.Equal(33, Videos());
        // Over all plays the picked network types are exactly 0, 1 and 3.
        Assert.Equal(new[] { "0", "1", "3" }, Regex.Matches(Game.Log.ToString(), @"--video gen ad type = (\d)")
            .Select(m => m.Groups[1].Value).Distinct().OrderBy(s => s));
    }

    [Fact]
    public void AdRemovalStopsBannersAndInterstitialsButNotTheBuildInfosBanner()
    {
        Launch("{\"GameGuide\":3,\"AdRemoved\":1}");
        Player.Wait(5.1f);
        Game.Click("ShowBanner");
        // With ads removed, the banner button shows no banner.
        Assert.Equal(0, BannerView.ShowCount);
        for (int i = 0; i < 3; i++)
        {
            // Even with the counter forced due on each of three game overs, no interstitial is
            // attempted.
            Global.Count_Inter = 5;
            GameOver();
        }
        Assert.Equal(0, Inters());

        // Six taps on the build time turn the banner on and let interstitials show again.
        for (int i = 0; i < 6; i++) Game.Click("BtnShowBuildTime");
        Assert.True(BannerView.Showing);
        GameOverWith(inter: true);
        Assert.Equal(1, Shown());
    }

    [Fact]
    public void ScoresAreReportedOnlyWhenSignedInAndTheFirstTapThenOnlySignsIn()
    {
        Launch("{\"GameGuide\":3,\"UpDownScore\":1}");
        // The player signs out of Play Games (in its own app) while the game runs.
        typeof(NativeClient).GetField("playerName", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(PlayGames, null);
        Game.Click("BtnStartGame");
        PlayUntil(() => Score() >= 2);
        Assert.Equal(Score(), PlayerPrefs.GetInt("UpDownScore"));
        // The new best is saved locally, but the leaderboard still holds 1 because nothing was
        // reported while signed out.
        Assert.Equal(1, PlayGames.BestScore("LEADERBOARD_ID_UPDOWN"));
        for (int i = 0; i < 900 && !Game.Shown("GameOver"); i++) Player.Frame();
        Game.Click("BtnGameOverToMain");

        int boards = Count("Play Games leaderboards of");
        Game.Click("BtnLeaderboards");
        // The first tap signs in without listing any leaderboard.
        Assert.True(Social.localUser.authenticated);
        Assert.Equal(boards, Count("Play Games leaderboards of"));
        Game.Click("BtnLeaderboards");
        Assert.Equal(boards + 1, Count("Play Games leaderboards of"));
        // The second tap lists them, and UpDown still holds 1, since signing in did not report the
        // newer local best.
        Assert.Contains("LEADERBOARD_ID_UPDOWN: 1\n", Game.Log.ToString());
    }
}
