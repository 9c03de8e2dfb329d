/*
 * Drives the store, the settings panel and the ad-removal purchase through the game's scene with
 * simulated clicks, drags and waits, then checks sprites, texts, saved prefs and log lines. Most
 * tests start from OpenStore, which writes a prefs file and launches into the store. Dispose
 * clears the saved values after each test. Card and Marked read the role carousel, FlingTo moves
 * it, and Count tallies matching log lines so a test can compare counts before and after an
 * action.
 */
using System.IO;
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The store, the settings panel and the ad-removal purchase, played through the example's scene.</summary>
public class StoreTests : System.IDisposable
{
    /// <summary>
    /// xUnit builds a new instance for each test and disposes it afterwards, so the saved values a
    /// test leaves are cleared before the next test runs.
    /// </summary>
    public void Dispose() => Game.DeletePrefs();

    /// <summary>A launch with these saved values, in the store.</summary>
    static string OpenStore(string prefsJson, string culture = "en-US")
    {
        // The JSON is written to a temporary prefs file before launch, so the game reads it as its
        // saved state.
        string prefs = Game.TempPrefs();
        File.WriteAllText(prefs, prefsJson);
        Game.Launch(prefs, culture);
        Game.Click("BtnToStore");
        // The short wait lets the store come up before any test reads it.
        Player.Wait(0.2f);
        // The path is returned so a test can relaunch later with whatever the game saved into the
        // same file.
        return prefs;
    }

    static GameObject Card(int role) => Game.Find("RoleCard" + role);

    /// <summary>The role whose card carries the mark of the centred one; -1 when none or more than one do.</summary>
    static int Marked()
    {
        // Child 2 of a card is the centred mark, while child 1 is the role image checked
        // elsewhere. Scanning every card is what lets -1 report both no mark and two marks.
        int[] marked = Enumerable.Range(0, MainScene.RoleCount).Where(i => Card(i).transform.GetChild(2).gameObject.activeSelf).ToArray();
        return marked.Length == 1 ? marked[0] : -1;
    }

    /// <summary>Brings a role to the centre with one fling from role 0, the short way round.</summary>
    static void FlingTo(int role)
    {
        // Roles up to 10 are reached forward and higher ones backward. With the 21 roles implied
        // by the fling data below, role 16 gives 16 − 21 = −5 slots.
        int slots = role <= 10 ? role : role - MainScene.RoleCount;
        // A one-frame drag flings one slot per 10 pixels, and the extra 5 keeps it clear of the
        // boundary. For 3 slots the drag is −35 px. For −5 slots it is +55 px.
        if (slots != 0) Player.Drag("RoleScroll", -(slots * 10 + 5 * System.Math.Sign(slots)), 1);
        // The wait gives the easing time to settle before the mark is read.
        Player.Wait(1.5f);
        Assert.Equal(role, Marked());
    }

    static int Count(string text) => Game.Log.ToString().Split('\n').Count(l => l.Contains(text));

    [Fact]
    public void StoreOpensWithSavedCoinsAndRolesInUseAndShowsLockedRolesLocked()
    {
        // Roles 1 and 4 are bought, runner 1 uses role 4 and runner 2 uses role 1. Card sprites
        // run role + 2, so role 4 shows 6renwu, and every locked card shows 1renwu.
        OpenStore("{\"CoinNum\":120,\"Role1\":1,\"Role4\":1,\"Role1_Using\":4,\"Role2_Using\":1}");

        Assert.False(Game.Shown("GameStartUI"));
        Assert.Equal("120", Game.Text("StoreCoinNumText"));
        Assert.Equal("Sprites/RoleImg/6renwu", Game.Sprite("BtnRole1"));
        Assert.Equal("Sprites/RoleImg/3renwu", Game.Sprite("BtnRole2"));
        foreach (int role in Enumerable.Range(0, MainScene.RoleCount))
            Assert.Equal(role == 0 || role == 1 || role == 4 ? $"Sprites/RoleImg/{role + 2}renwu" : "Sprites/RoleImg/1renwu",
                Card(role).transform.GetChild(1).GetComponent<Image>().sprite.name);
        // The store opens on role 0, with the centred card scaled up from the others' 0.5.
        Assert.Equal(0, Marked());
        Assert.Equal(0.635f, Card(0).transform.localScale.x, 3);
        Assert.Equal(0.5f, Card(1).transform.localScale.x, 3);
        Assert.Equal("Sprites/english/xuanzhong", Game.Sprite("SaveRoleSelect"));
    }

    [Fact]
    public void CarouselReachesEveryRoleBothWaysWithTheSelectionSoundAtEachChange()
    {
        // Only role 2 is bought here, so roles 0 and 2 are the owned stops on the way round.
        OpenStore("{\"Role2\":1}");
        foreach (int way in new[] { 1, -1 })
            for (int step = 1; step <= MainScene.RoleCount; step++)
            {
                int sounds = Count("[audio] sound drag");
                // A slow 100-pixel drag over 30 frames moves one slot. A negative dx moves
                // forward.
                Player.Drag("RoleScroll", -100 * way, 30);
                Player.Wait(1.5f);
                // The double modulo keeps the expected index non-negative. Going back one step
                // gives (−1 % 21 + 21) % 21 = 20.
                int role = ((way * step) % MainScene.RoleCount + MainScene.RoleCount) % MainScene.RoleCount;
                Assert.Equal(role, Marked());
                Assert.InRange(Card(role).transform.localPosition.x, -1f, 0f);   // the easing stops short of the aim by under a pixel
                Assert.True(Card(role).transform.localScale.x > 0.63f);
                // Exactly one drag sound plays for each change of the centred role.
                Assert.Equal(sounds + 1, Count("[audio] sound drag"));
                // Owned roles show the select sprite. Locked roles show their price tier: 1–5 cost
                // 200, 6–10 cost 300, 11–15 cost 400 and the rest 500.
                Assert.Equal(role == 0 || role == 2 ? "Sprites/english/xuanzhong" : "Sprites/icon/jingbi" + (role <= 5 ? 200 : role <= 10 ? 300 : role <= 15 ? 400 : 500),
                    Game.Sprite("SaveRoleSelect"));
            }
    }

    [Theory]
    [InlineData(-38, 19, 0)]   // a slow drag within a seventh of a slot snaps back
    [InlineData(-39, 13, 1)]   // past it, on to the next slot
    [InlineData(38, 19, 0)]
    [InlineData(39, 13, 20)]
    [InlineData(-10, 1, 0)]    // a last step of 10 pixels is no fling
    [InlineData(-11, 1, 1)]    // faster is, one slot per 10 pixels of the last step
    [InlineData(25, 1, 19)]
    [InlineData(-250, 1, 4)]   // a fling across the end lands the slots it moved, modulo 21
    public void DragSnapsPastASeventhOfASlotAndAFlingMovesOneSlotPerTenPixels(int dx, int frames, int centred)
    {
        OpenStore("{}");
        Player.Drag("RoleScroll", dx, frames);
        Player.Wait(1.5f);
        Assert.Equal(centred, Marked());
    }

    [Theory]
    [InlineData(1, 200)]
    [InlineData(6, 300)]
    [InlineData(11, 400)]
    [InlineData(16, 500)]
    public void PriceImageShowsTheTierThatIsCharged(int role, int price)
    {
        // Starting with the price plus 7 coins means the 7 left after buying shows that exactly
        // the price was taken.
        string prefs = OpenStore("{\"CoinNum\":" + (price + 7) + "}");
        FlingTo(role);
        Assert.Equal("Sprites/icon/jingbi" + price, Game.Sprite("SaveRoleSelect"));

        Game.Click("SaveRoleSelect");
        Assert.Equal("7", Game.Text("StoreCoinNumText"));
        Assert.Equal(1, PlayerPrefs.GetInt("Role" + role));
        // Relaunching from the same file shows the deducted coins reached the saved values.
        Game.Launch(prefs);
        Assert.Equal("7", Game.Text("CoinNumText"));
    }

    [Theory]
    [InlineData(300, "en-US", null)]
    [InlineData(299, "en-US", "Not enough Coins")]
    [InlineData(299, "zh-CN", "金币数量不足")]
    public void BuyingTakesThePriceWhenTheCoinsSufficeAndElsePopsUpAndChangesNothing(int coins, string culture, string popup)
    {
        // Role 7 is in the 300 tier, so 300 coins is just enough and 299 is one short.
        OpenStore("{\"CoinNum\":" + coins + "}", culture);
        FlingTo(7);
        Game.Click("SaveRoleSelect");
        // One frame lets the popup or the updated UI appear.
        Player.Frame();

        if (popup == null)
        {
            Assert.False(Game.Shown("PopTip"));
            Assert.Equal("0", Game.Text("StoreCoinNumText"));
            Assert.Equal("0", Game.Text("CoinNumText"));
            Assert.Equal(0, PlayerPrefs.GetInt("CoinNum"));
            Assert.Equal("Sprites/RoleImg/9renwu", Card(7).transform.GetChild(1).GetComponent<Image>().sprite.name);
            Assert.Equal(1, PlayerPrefs.GetInt("Role7"));
            // The button switches to the select sprite, in the launch culture's language, only
            // after a short wait.
            Player.Wait(0.1f);
            Assert.Equal("Sprites/" + (culture == "zh-CN" ? "chinese" : "english") + "/xuanzhong", Game.Sprite("SaveRoleSelect"));
            return;
        }
        Assert.True(Game.Shown("PopTip"));
        Assert.Equal(popup, Game.Text("PopText"));
        Assert.Equal(coins.ToString(), Game.Text("StoreCoinNumText"));
        Assert.Equal(coins.ToString(), Game.Text("CoinNumText"));
        Assert.Equal(coins, PlayerPrefs.GetInt("CoinNum"));
        Assert.Equal(0, PlayerPrefs.GetInt("Role7"));
        Assert.Equal("Sprites/RoleImg/1renwu", Card(7).transform.GetChild(1).GetComponent<Image>().sprite.name);
        Assert.Equal(0, PlayerPrefs.GetInt("Role1_Using"));
        // The popup takes itself down by 1.6 seconds.
        Player.Wait(1.6f);
        Assert.False(Game.Shown("PopTip"));
    }

    [Theory]
    [InlineData(1)]
    [InlineData(2)]
    public void SavedChoiceGoesToTheChosenRunnerAndTheNextRunUsesIt(int slot)
    {
        string prefs = OpenStore("{\"Role3\":1}");
        // Clicking slot 2 and then slot 1 checks that the frame and the select image follow the
        // last click.
        Game.Click("BtnRole2");
        if (slot == 1) Game.Click("BtnRole1");
        Assert.True(Game.Shown("Kuang" + slot));
        Assert.False(Game.Shown("Kuang" + (3 - slot)));
        Assert.True(Game.Shown($"Select{slot}Img"));
        Assert.False(Game.Shown($"Select{3 - slot}Img"));

        FlingTo(3);
        Game.Click("SaveRoleSelect");
        // The chosen runner gets role 3 (5renwu), and the other keeps role 0 (2renwu).
        Assert.Equal("Sprites/RoleImg/5renwu", Game.Sprite("BtnRole" + slot));
        Assert.Equal("Sprites/RoleImg/2renwu", Game.Sprite("BtnRole" + (3 - slot)));

        Game.Launch(prefs);
        Game.Click("BtnStartGame");
        // The wait gives the run time to spawn both runners before their prefabs are read.
        Player.Wait(3);
        Assert.Equal("Role3(Clone)", Game.Runner(slot).name);
        Assert.Equal("Role0(Clone)", Game.Runner(3 - slot).name);
    }

    [Fact]
    public void BackToMainShowsTheStartScreenWithANewBackgroundColour()
    {
        OpenStore("{}");
        Image bg = Game.Find("BgL").GetComponent<Image>();
        // Painting it black first makes the check below read the colour set on return. That colour
        // must equal one row of background_RGB, whose 0–255 components are divided by 255 and
        // matched within 1e-4.
        bg.color = new Color(0, 0, 0);
        Game.Click("BtnBackToMain");
        Assert.False(Game.Shown("Store"));
        Assert.True(Game.Shown("GameStartUI"));
        var global = GameGlobal.GetInstance();
        Assert.Contains(Enumerable.Range(0, 7), i => Mathf.Abs(global.background_RGB[i, 0] / 255f - bg.color.r) < 1e-4f
            && Mathf.Abs(global.background_RGB[i, 1] / 255f - bg.color.g) < 1e-4f && Mathf.Abs(global.background_RGB[i, 2] / 255f - bg.color.b) < 1e-4f);
    }

    [Fact]
    public void SettingsSwitchSoundOffAndOnForLaterLaunchesAndReopen()
    {
        string prefs = Game.TempPrefs();
        Game.Launch(prefs);
        Game.Click("BtnSetting");
        Assert.True(Game.Shown("Setting"));
        Assert.Equal("SettingAnim", Game.Find("Setting").GetComponent<Animator>().runtimeAnimatorController.name);
        // Muting shows the guanyinyue icon, and the setting is saved for later launches.
        Game.Click("BtnSoundCtrl");
        Assert.Equal("Sprites/icon/guanyinyue", Game.Sprite("BtnSoundCtrl"));
        Game.Click("BtnMain");
        Player.Frame();
        Assert.False(Game.Shown("Setting"));

        // After relaunching, a store drag and a whole run start must log no audio at all.
        Game.Launch(prefs);
        Game.Click("BtnToStore");
        Player.Wait(0.2f);
        Player.Drag("RoleScroll", -270, 30);
        Game.Click("BtnBackToMain");
        Game.Click("BtnStartGame");
        Player.Wait(3);
        Assert.Equal(0, Count("[audio]"));

        Game.Launch(prefs);
        Game.Click("BtnSetting");
        Assert.NotNull(Game.Find("Setting").GetComponent<Animator>());
        // Switching sound back on plays the button sound once for that same click.
        Game.Click("BtnSoundCtrl");
        Assert.Equal("Sprites/icon/guandiaoshengyin", Game.Sprite("BtnSoundCtrl"));
        Assert.Equal(1, Count("[audio] sound button"));
        Game.Click("BtnMain");
        Player.Frame();
        Game.Click("BtnSetting");
        Assert.True(Game.Shown("Setting"));
        Assert.NotNull(Game.Find("Setting").GetComponent<Animator>());
        Game.Click("BtnMain");
        Game.Click("BtnStartGame");
        Player.Wait(3);
        // Background music starts exactly once when the run begins.
        Assert.Equal(1, Count("[audio] music bgm playing"));
    }

    /// <summary>Counts the times the loading cover comes up.</summary>
    class Shows : MonoBehaviour
    {
        public int count;
        /// <summary>
        /// OnEnable runs each time the object is activated, so count is the number of times the
        /// cover came up after the component was added.
        /// </summary>
        void OnEnable() => count++;
    }

    [Theory]
    [InlineData("Remove_Ads")]
    [InlineData("Restore_IAP")]
    public void UnpaidAnswerTakesTheCoverDownAndKeepsTheAds(string button)
    {
        Game.Launch(Game.TempPrefs());
        // The counter is attached after launch, so any showing during startup is not counted.
        Shows cover = GameUIController.instance.Loading.AddComponent<Shows>();
        Game.Click("BtnSetting");
        Game.Click(button);
        Assert.Equal(1, cover.count);
        Assert.False(Game.Shown("Loading"));
        Assert.Contains("store answers 0", Game.Log.ToString());
        Assert.Equal(0, PlayerPrefs.GetInt("AdRemoved"));
        Assert.True(Game.Shown("Remove_Ads"));
        Assert.True(Game.Shown("Restore_IAP"));
        // The banner still appears after about five seconds.
        Player.Wait(5.1f);
        Assert.True(BannerView.Showing);
    }

    [Fact]
    public void PaidAnswerTakesTheBannerDownAndHidesThePurchaseButtonsForGood()
    {
        string prefs = Game.TempPrefs();
        Game.Launch(prefs);
        // The test waits for the banner first, so its removal can be seen.
        Player.Wait(5.1f);
        Assert.True(BannerView.Showing);
        Shows cover = GameUIController.instance.Loading.AddComponent<Shows>();
        // Setting AnswerPaid makes the store answer that the purchase is paid.
        IAB.instance.AnswerPaid = true;
        Game.Click("BtnSetting");
        Game.Click("Remove_Ads");

        Assert.Equal(1, cover.count);
        Assert.False(Game.Shown("Loading"));
        Assert.False(BannerView.Showing);
        Assert.Equal(1, PlayerPrefs.GetInt("AdRemoved"));
        Assert.False(Game.Shown("Remove_Ads"));
        Assert.False(Game.Shown("Restore_IAP"));
        // With both purchase buttons hidden, the remaining two sit at ±70.
        Assert.Equal(new Vector3(-70, 0, 0), Game.Find("BtnMain").transform.localPosition);
        Assert.Equal(new Vector3(70, 0, 0), Game.Find("BtnSoundCtrl").transform.localPosition);

        // The relaunch and the reopen below check that the removal was saved and holds on every
        // later showing of the panel.
        Game.Launch(prefs);
        Game.Click("BtnSetting");
        Assert.False(Game.Shown("Remove_Ads"));
        Assert.False(Game.Shown("Restore_IAP"));
        Assert.Equal(new Vector3(-70, 0, 0), Game.Find("BtnMain").transform.localPosition);
        Game.Click("BtnMain");
        Player.Frame();
        Game.Click("BtnSetting");
        Assert.False(Game.Shown("Remove_Ads"));
    }
}
