/*
 * Checks what a launch restores from saved prefs and which services it starts, sprite language by
 * culture, and the Timer utility's cancellation and time handling. Each test launches afresh and
 * Dispose deletes the prefs.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LaunchTests : System.IDisposable
{
    public void Dispose() => Game.DeletePrefs();

    [Fact]
    public void LaunchShowsTheStartScreenWithSavedValuesAndStartsTheServices()
    {
        string prefs = Game.TempPrefs();
        // GameMode 1 is saved, so the best shown is LeftRightScore's 21 rather than UpDownScore's
        // 12.
        File.WriteAllText(prefs, "{\"CoinNum\":37,\"GameMode\":1,\"UpDownScore\":12,\"LeftRightScore\":21}");
        Game.Launch(prefs);

        Assert.True(Game.Shown("GameStartUI"));
        foreach (string screen in new[] { "GameUI", "Store", "Setting", "Resurrection", "GameOver" })
            Assert.False(Game.Shown(screen), screen);
        Assert.Equal("Sprites/english/kaishi", Game.Sprite("BtnStartGame"));
        Assert.Equal("Sprites/english/zhongxiangmoshi", Game.Sprite("ModeImg"));
        Assert.Equal("37", Game.Text("CoinNumText"));
        Assert.Equal("21", Game.Text("BestScoreText"));
        Color bg = Game.Find("BgL").GetComponent<Image>().color;
        var global = GameGlobal.GetInstance();
        // The launch background must equal one of the seven rows of background_RGB, each channel
        // divided by 255 and matched within 1e-4.
        Assert.Contains(Enumerable.Range(0, 7), i => Mathf.Abs(global.background_RGB[i, 0] / 255f - bg.r) < 1e-4f
            && Mathf.Abs(global.background_RGB[i, 1] / 255f - bg.g) < 1e-4f && Mathf.Abs(global.background_RGB[i, 2] / 255f - bg.b) < 1e-4f);

        string log = Game.Log.ToString();
        Assert.Contains("Login Success", log);
        // Both saved bests are reported to their leaderboards at launch.
        Assert.Contains("score=12, board=LEADERBOARD_ID_UPDOWN", log);
        Assert.Contains("score=21, board=LEADERBOARD_ID_LEFTRIGHT", log);
        Assert.Contains("--chartboost setup", log);
        Assert.Contains("Chartboost: caching rewarded video", log);
        Assert.Contains("--call java test sum 2,stat result 0", log);

        // The banner comes between 4.9 and 5.1 seconds after launch.
        Player.Wait(4.9f);
        Assert.DoesNotContain("show admob banner", Game.Log.ToString());
        Player.Wait(0.2f);
        Assert.Contains("show admob banner", Game.Log.ToString());

        // A second launch from the same file must restore the same best, mode and coins.
        Game.Launch(prefs);
        Assert.Equal("21", Game.Text("BestScoreText"));
        Assert.Equal("Sprites/english/zhongxiangmoshi", Game.Sprite("ModeImg"));
        Assert.Equal("37", Game.Text("CoinNumText"));
    }

    [Fact]
    public void ChineseMachineGetsChineseSprites()
    {
        Game.Launch(culture: "zh-CN");
        Assert.Equal("Sprites/chinese/kaishi", Game.Sprite("BtnStartGame"));
        Assert.Equal("Sprites/chinese/zueigaofen", Game.Sprite("BestScoreImg"));
    }

    [Fact]
    public void DestroyingItsObjectCancelsATimer()
    {
        Game.Launch();
        int fired = 0;
        Timer.createTimer("T").startTiming(0.5f, () => fired++, null, false, false, true);
        Player.Frame();
        // The timer's object is destroyed one frame in, so its callback must never fire even
        // though the full 0.5 s passes.
        Object.Destroy(GameObject.Find("T"));
        Player.Wait(1);
        Assert.Equal(0, fired);
    }

    [Fact]
    public void TimerCountsUnscaledTimeOnlyWhenAsked()
    {
        Game.Launch();
        int scaled = 0, unscaled = 0;
        float progress = 0;
        // With timeScale 0 scaled time stands still, so only the unscaled timer advances; halfway,
        // at 0.25 s, its progress callback reports about 0.5.
        Time.timeScale = 0;
        Timer.createTimer("Scaled").startTiming(0.5f, () => scaled++, null, false, false, true);
        Timer.createTimer("Unscaled").startTiming(0.5f, () => unscaled++, t => progress = t, true, false, true);
        Player.Wait(0.25f);
        Assert.InRange(progress, 0.4f, 0.6f);
        Player.Wait(0.5f);
        Assert.Equal(1, unscaled);
        Assert.Equal(0, scaled);
        // A finished timer removes its object, while the scaled one, never finished, remains.
        Assert.Null(GameObject.Find("Unscaled"));
        Assert.NotNull(GameObject.Find("Scaled"));
    }
}
