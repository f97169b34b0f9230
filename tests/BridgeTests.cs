using System;
using System.Collections.Generic;
using System.IO;
using buycoms.quavevel;
using com.ixlenex;
using com.unity3d.player;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The bridge is one per process, as in the game: each test reaches it through Evledex4Unity.Instance
// and the two callback components, and the constructor puts back what a test may have changed.
public class BridgeTests
{
    private readonly Evledex4Unity bridge = Evledex4Unity.Instance;

    /// <summary>
    /// xUnit builds a new BridgeTests for each test, so these resets run before every test: ads
    /// back on, charges unpaid, no touches, no pause wait and no icon left over from an earlier
    /// test.
    /// </summary>
    public BridgeTests()
    {
        PlayerPrefs.SetInt("IS_ADS_FREE", 0);
        BuyAnkleAcademic.status = "0";
        Input.touches = new Touch[0];
        AdVedioCallBack.Instance.stopPauseTimer();
        bridge.HiddenVideoIcon();
    }

    private static string Output(Action act)
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try { act(); }
        finally { Console.SetOut(console); }
        return output.ToString();
    }

    private static Touch TouchAt(TouchPhase phase, float x, float y) => new Touch { phase = phase, position = new Vector2(x, y) };

    private static GameObject Child(GameObject parent, string name, bool active = true)
    {
        GameObject child = new GameObject { name = name };
        child.transform.parent = parent.transform;
        child.SetActive(active);
        return child;
    }

    /// <summary>
    /// The stubs keep the names from setHandleName, and UnitySendMessage finds its target by
    /// GameObject name, so these names must match for any answer to arrive.
    /// </summary>
    [Fact]
    public void StartRegistersBothCallbackObjects()
    {
        Assert.Equal("AdVedioCallBack", AdVedioCallBack.Instance.gameObject.name);
        Assert.Equal("PayCallback", AdPayCallback.Instance.gameObject.name);
        Assert.Equal("AdVedioCallBack", AcadeAnkle.handleName);
        Assert.Equal("PayCallback", BuyAnkleAcademic.handleName);
    }

    [Fact]
    public void BannerShowsAndCloses()
    {
        string output = Output(() => { bridge.ShowBanner("top"); bridge.CloseBanner(); });
        Assert.Contains("[Android] banner at top", output);
        Assert.Contains("[Android] banner closed", output);
    }

    [Fact]
    public void FullScreenAdsReachTheAdSide()
    {
        string output = Output(() => { bridge.ShowFullScreenAd("3"); bridge.AndroidFullAd("4"); });
        Assert.Contains("[Android] full-screen ad 3", output);
        Assert.Contains("[Android] full-screen ad 4", output);
    }

    /// <summary>
    /// Every route to a full-screen ad is tried after SetAdFree: a direct call, a delayed ad and
    /// the pause timer, followed by ten seconds of frames. Not one full-screen line may appear.
    /// </summary>
    [Fact]
    public void NoFullScreenAdOnceAdsAreRemoved()
    {
        string output = Output(() =>
        {
            bridge.SetAdFree();
            bridge.ShowFullScreenAd("3");
            AdVedioCallBack.Instance.showDelayFull("7");
            AdVedioCallBack.Instance.stratPauseTimer();
            MonoBehaviour.RunFrame(10f);
        });
        Assert.DoesNotContain("[Android] full-screen ad", output);
    }

    /// <summary>
    /// The stub's showVideo answers "1" at once, so each call is a fully watched video. The reward
    /// count must still be 1 after two videos, so the second answer finds no callback to run.
    /// </summary>
    [Fact]
    public void WatchedVideoGivesTheRewardOnce()
    {
        int rewards = 0;
        AdVedioCallBack.Instance.SetCallback(() => rewards++);
        bridge.ShowVideoAd("2");
        bridge.ShowVideoAd("2");
        Assert.Equal(1, rewards);
    }

    /// <summary>
    /// These are sent directly, as the SDK's own answers would be: an empty message and "0" must
    /// both be ignored.
    /// </summary>
    [Fact]
    public void EmptyOrUnfinishedVideoAnswerGivesNoReward()
    {
        int rewards = 0;
        AdVedioCallBack.Instance.SetCallback(() => rewards++);
        UnityPlayer.UnitySendMessage("AdVedioCallBack", "handleResult", "");
        UnityPlayer.UnitySendMessage("AdVedioCallBack", "handleResult", "0");
        Assert.Equal(0, rewards);
    }

    /// <summary>
    /// With status "1", each charge answers "1,5,gems"; only the first paid answer may grant.
    /// </summary>
    [Fact]
    public void PaidPurchaseGrantsItsPayStrOnce()
    {
        List<string> granted = new List<string>();
        AdPayCallback.Instance.SetCallback(granted.Add);
        BuyAnkleAcademic.status = "1";
        bridge.Pay(5, "gems");
        bridge.Pay(5, "gems");
        Assert.Equal(new[] { "gems" }, granted);
    }

    /// <summary>
    /// The second SetCallback must replace the first: the unpaid answer "0,6," grants nothing, and
    /// the paid one grants "coins" with no "replaced" entry.
    /// </summary>
    [Fact]
    public void UnpaidAnswerLeavesTheNewestCallbackPending()
    {
        List<string> granted = new List<string>();
        AdPayCallback.Instance.SetCallback(payStr => granted.Add("replaced " + payStr));
        AdPayCallback.Instance.SetCallback(granted.Add);
        bridge.Pay(6);
        Assert.Empty(granted);
        BuyAnkleAcademic.status = "1";
        bridge.Pay(6, "coins");
        Assert.Equal(new[] { "coins" }, granted);
    }

    [Fact]
    public void ShareOpensTheShareDialog()
    {
        Assert.Contains("[Android] share dialog", Output(bridge.FbShare));
    }

    [Fact]
    public void ExitGameAsksInADialog()
    {
        Assert.Contains("[Android] exit dialog: Are you sure exit game?", Output(bridge.ExitGame));
    }

    [Fact]
    public void ToastAndAlertsReachTheDevice()
    {
        string output = Output(() => { bridge.ShowToast("hi"); bridge.Toast("note"); bridge.ShowVideoRewardDlg(40); });
        Assert.Contains("[Android] toast: hi", output);
        Assert.Contains("[Android] alert: note", output);
        Assert.Contains("[Android] alert: Congratulations! Get a double rewards, Gold: 40", output);
    }

    /// <summary>
    /// ShowVideoIcon is called with its defaults, and the tap at 60,120 in phase Began lands in the
    /// frame's Update. The test expects video 26 and TargetNum set to 50.
    /// </summary>
    [Fact]
    public void TapOnTheVideoIconShowsVideo26()
    {
        AdVedioCallBack.TargetNum = 0;
        bridge.ShowVideoIcon();
        Input.touches = new[] { TouchAt(TouchPhase.Began, 60, 120) };
        string output = Output(() => MonoBehaviour.RunFrame(0.1f));
        Assert.Contains("[Android] rewarded video 26", output);
        Assert.Equal(50, AdVedioCallBack.TargetNum);
    }

    /// <summary>
    /// The icon at x 10, y 10, 30x30 covers x and y from 10 up to but not including 40. So 15,15 is
    /// inside and 45,15 is outside. Before the icon is shown, the stub's icon is null, which gives
    /// false. A Stationary touch at 15,15 must also give false.
    /// </summary>
    [Fact]
    public void NoIconTapOutsideOrHeldTouchIsNoIconTap()
    {
        Input.touches = new[] { TouchAt(TouchPhase.Began, 15, 15) };
        Assert.False(bridge.CheckInVideoIconArea());
        bridge.ShowVideoIcon("coin", "1", 10, 10, 30, 30, true);
        Assert.True(bridge.CheckInVideoIconArea());
        Input.touches = new[] { TouchAt(TouchPhase.Began, 45, 15) };
        Assert.False(bridge.CheckInVideoIconArea());
        Input.touches = new[] { TouchAt(TouchPhase.Stationary, 15, 15) };
        Assert.False(bridge.CheckInVideoIconArea());
    }

    [Fact]
    public void LargeIconReachesTheAdSide()
    {
        string output = Output(() => bridge.ShowLargeIcon("big", "3", 1, 2, 30, 40));
        Assert.Contains("[Android] large icon big at 3: x 1, y 2, 30x40", output);
    }

    /// <summary>
    /// A coroutine resumes once realtimeSinceStartup reaches its resume time. At 0.9 s neither
    /// delay is over. At 1.1 s only the 1 s delay is, so ad 8 shows. At 2.1 s the 2 s delay is over
    /// and ad 12 shows.
    /// </summary>
    [Fact]
    public void DelayedFullAdsWaitTheirDelays()
    {
        AdVedioCallBack callBack = AdVedioCallBack.Instance;
        callBack.normalDelay = 1f;
        callBack.overDelay = 2f;
        callBack.showDelayFull("8");
        callBack.showDelayOver();
        string early = Output(() => MonoBehaviour.RunFrame(0.9f));
        string normal = Output(() => MonoBehaviour.RunFrame(0.2f));
        string over = Output(() => MonoBehaviour.RunFrame(1f));
        Assert.DoesNotContain("full-screen ad", early);
        Assert.Contains("[Android] full-screen ad 8", normal);
        Assert.DoesNotContain("full-screen ad 12", normal);
        Assert.Contains("[Android] full-screen ad 12", over);
    }

    /// <summary>
    /// At 4.9 s no pause ad has shown; at 5.1 s one does. Ten more seconds must still leave exactly
    /// one ad 11 line.
    /// </summary>
    [Fact]
    public void PauseAdShowsOnceAfterFiveQuietSeconds()
    {
        AdVedioCallBack.Instance.stratPauseTimer();
        string quiet = Output(() => MonoBehaviour.RunFrame(4.9f));
        string later = Output(() => { MonoBehaviour.RunFrame(0.2f); MonoBehaviour.RunFrame(10f); });
        Assert.DoesNotContain("full-screen ad 11", quiet);
        Assert.Single(later.Split('\n'), line => line.Contains("[Android] full-screen ad 11"));
    }

    /// <summary>
    /// A zero-second frame runs Update with the touch without moving time. The 4 s that follow add
    /// up to 8 s since the start but only 4 s since the touch, so no pause ad may show. After
    /// stopPauseTimer, even 10 s shows none.
    /// </summary>
    [Fact]
    public void TouchRestartsThePauseWaitAndStopCancelsIt()
    {
        AdVedioCallBack.Instance.stratPauseTimer();
        MonoBehaviour.RunFrame(4f);
        Input.touches = new[] { TouchAt(TouchPhase.Moved, 0, 0) };
        MonoBehaviour.RunFrame(0f);
        Input.touches = new Touch[0];
        string afterTouch = Output(() => MonoBehaviour.RunFrame(4f));
        AdVedioCallBack.Instance.stopPauseTimer();
        string afterStop = Output(() => MonoBehaviour.RunFrame(10f));
        Assert.DoesNotContain("full-screen ad 11", afterTouch + afterStop);
    }

    /// <summary>
    /// Setting WatchAdNum and then setting the "targetNum" pref directly checks that both counters
    /// live under these PlayerPrefs keys.
    /// </summary>
    [Fact]
    public void RewardCountersAreKeptInPlayerPrefs()
    {
        AdVedioCallBack.WatchAdNum = 3;
        PlayerPrefs.SetInt("targetNum", 7);
        Assert.Equal(3, PlayerPrefs.GetInt("watchAdNum"));
        Assert.Equal(7, AdVedioCallBack.TargetNum);
    }

    /// <summary>
    /// The expected value adds the local UTC offset to Unix seconds; at UTC+2 that is 7200 more.
    /// The range of one second either side covers a tick between the two reads.
    /// </summary>
    [Fact]
    public void FakeServerTimeCountsLocalSecondsSince1970()
    {
        DateTimeOffset now = DateTimeOffset.Now;
        long expected = now.ToUnixTimeSeconds() + (long)now.Offset.TotalSeconds;
        Assert.InRange(bridge.getFakeServerTime(), expected - 1, expected + 1);
    }

    [Fact]
    public void RemoveAndLoadMenuReachTheAndroidSide()
    {
        string output = Output(() => { bridge.Remove(); bridge.loadMenu(); });
        Assert.Contains("[Android] page removed", output);
        Assert.Contains("[Android] game menu", output);
    }

    /// <summary>
    /// The root's own Transform comes first, then each child in the order it was added. Logging
    /// must also make "Title Normal" inactive.
    /// </summary>
    [Fact]
    public void LogGOsChildsNameListsChildrenAndHidesTheTitle()
    {
        GameObject root = new GameObject { name = "root" };
        GameObject title = Child(root, "Title Normal");
        Child(root, "Play");
        string output = Output(() => bridge.LogGOsChildsName(root));
        Assert.Contains("has childs as follow: \nroot\nTitle Normal\nPlay", output);
        Assert.False(title.activeSelf);
    }

    /// <summary>
    /// The "ad" under the inactive panel must stay active, as must the child with another name;
    /// only the directly reachable "ad" is hidden.
    /// </summary>
    [Fact]
    public void HideChildeByNameHidesOnlyActiveNamedChildren()
    {
        GameObject root = new GameObject { name = "root" };
        GameObject ad = Child(root, "ad");
        GameObject underHidden = Child(Child(root, "panel", false), "ad");
        GameObject other = Child(root, "play");
        bridge.HideChildeByName(root, new[] { "ad" });
        Assert.False(ad.activeSelf);
        Assert.True(underHidden.activeSelf);
        Assert.True(other.activeSelf);
    }

    /// <summary>
    /// dealText must give back its text unchanged, and plusLog must print its number after "+++ ".
    /// </summary>
    [Fact]
    public void DealTextReturnsItsTextAndPlusLogLogsIt()
    {
        string output = Output(() => { Assert.Equal("abc", bridge.dealText("abc")); bridge.plusLog(42); });
        Assert.Contains("+++ 42", output);
    }
}
