/*
 * Exercises the end-of-game share screen: share buttons that open dialog URLs carrying the score,
 * and the Android path that writes a PNG of the screen and launches a chooser. It also covers
 * platform-specific buttons and icons and the rate pop-up, which depends on a count of games. The
 * Shared helper sets network reachability and the score before running any setup script, and only
 * then activates the share screen, so whatever is read on activation is already in place. Prefs
 * are inspected through ObscuredPrefs, and opened URLs through the lines the session saw.
 */
using System;
using System.IO;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

public class SharingTests
{
    static Play Shared(int score, bool online = true, string setup = "")
    {
        var play = new Play();
        // Reachability must be set before activation, because the offline test relies on the
        // screen reading it when it opens.
        Application.internetReachability = online ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
        GameStats.CurrentScore = score;
        // The setup script runs first, then a short wait, then activation; an empty setup just
        // leaves a blank first line in the script.
        play.Do(setup + "\nwait 0.05\nactivate ShareScreen\nwait 0.05");
        return play;
    }

    [Fact]
    public void ShareButtonsOpenTheDialogsWithTheScore()
    {
        using var play = Shared(7);
        Assert.Equal("share_android", play["ShareScreen/ShareIcon"].GetComponent<UnityEngine.UI.Image>().sprite.name);
        Assert.Equal(new Vector2(96f, 96f).ToString(), ((RectTransform)play["ShareScreen/ShareIcon"].transform).sizeDelta.ToString());
        play.Do("send ShareScreen FacebookButton\nsend ShareScreen TwitterButton\nsend ShareScreen SylaVanButton");
        // Pressing the three buttons opens nothing at once. All three URLs appear only within the
        // next 0.15 s, with the score 7 embedded in the caption and tweet text.
        Assert.False(play.Saw("open "));
        play.Do("wait 0.15");
        Assert.Equal(3, play.Count("open "));
        Assert.True(play.Saw("open http://www.facebook.com/dialog/feed?app_id=") && play.Saw("&caption=Just+scored+7+in+"));
        Assert.True(play.Saw("open http://twitter.com/intent/tweet?text=Just+scored+7+in+") && play.Saw("%23football"));
    }

    [Fact]
    public void AndroidShareWritesTheScreenAndStartsAChooser()
    {
        using var play = Shared(12);
        play.Do("send ShareScreen ShareIntentIOS\nsend ShareScreen ShareIntentAndroid\nwait 0.2");
        Assert.True(play.Saw("Starting share intent IOS button"));
        // The screenshot is the first PNG file found in the session's data folder.
        string png = Directory.GetFiles(play.Data, "*.png")[0];
        byte[] bytes = File.ReadAllBytes(png);
        // Bytes 0 to 3 are the start of the PNG signature. Bytes 16 to 19 and 20 to 23 are the
        // header's width and height read big-endian, so the image must be 720 wide and 1280 high.
        Assert.Equal(new byte[] { 137, 80, 78, 71 }, bytes[..4]);
        Assert.Equal(720, (bytes[16] << 24) | (bytes[17] << 16) | (bytes[18] << 8) | bytes[19]);
        Assert.Equal(1280, (bytes[20] << 24) | (bytes[21] << 16) | (bytes[22] << 8) | bytes[23]);

        // The chooser wraps a send intent whose stream is a file-provider content URI built from
        // the app identifier and the written file name.
        var chooser = AndroidJavaObject.LastStarted;
        Assert.Equal("android.intent.action.CHOOSER", chooser.action);
        var intent = (AndroidJavaObject)chooser.extras["android.intent.extra.INTENT"];
        Assert.Equal("android.intent.action.SEND", intent.action);
        Assert.Equal("content://" + Application.identifier + ".fileprovider/" + Path.GetFileName(png), intent.extras["android.intent.extra.STREAM"].ToString());
        Assert.Equal(1, intent.flags);
        Assert.StartsWith("Just scored 12 in ", (string)intent.extras["android.intent.extra.TEXT"]);
        Assert.True(play.Saw("start activity intent android.intent.action.CHOOSER"));
        Assert.True(play.Saw("file written " + png));
    }

    [Fact]
    public void OnAnIPhoneTheShareScreenShowsTheIOSButtonAndIcon()
    {
        using var play = new Play();
        Application.platform = RuntimePlatform.IPhonePlayer;
        play.Do("activate ShareScreen");
        Assert.Equal("share_ios", play["ShareScreen/ShareIcon"].GetComponent<UnityEngine.UI.Image>().sprite.name);
        Assert.True(play["ShareScreen/IOSShare"].activeSelf);
        Assert.False(play["ShareScreen/AndroidShare"].activeSelf);
    }

    [Fact]
    public void RatePopUpShowsAfterFiveCountedGames()
    {
        // Four games in the setup leave the pop-up hidden on activation. A fifth game followed by
        // reopening the screen brings gamesToRate to 5 and shows the pop-up.
        using var play = Shared(0, true, "send Menu StartGame\nsend Menu StartGame\nsend Menu StartGame\nsend Menu StartGame");
        Assert.False(play["ShareScreen/RatePopUp"].activeSelf);
        play.Do("deactivate ShareScreen\nsend Menu StartGame\nactivate ShareScreen");
        Assert.Equal(5, ObscuredPrefs.GetInt("gamesToRate"));
        Assert.True(play["ShareScreen/RatePopUp"].activeSelf);

        // After Rate the pop-up slides upward: at 0.4 s it is between 500 and 899, and by 0.7 s it
        // sits at 900 and is deactivated. Once the game is rated, reopening the screen and asking
        // for the pop-up keeps it hidden.
        play.Do("send ShareScreen Rate\nwait 0.4");
        Assert.True(play.Saw("open http://play.google.com/store/apps/details?id="));
        Assert.Equal(1, ObscuredPrefs.GetInt("rate"));
        Assert.InRange(play["ShareScreen/RatePopUp"].transform.localPosition.y, 500f, 899f);
        play.Do("wait 0.3");
        Assert.Equal(900f, play["ShareScreen/RatePopUp"].transform.localPosition.y, 3);
        Assert.False(play["ShareScreen/RatePopUp"].activeSelf);
        play.Do("deactivate ShareScreen\nactivate ShareScreen\nsend ShareScreen OpenRatePopUp");
        Assert.False(play["ShareScreen/RatePopUp"].activeSelf);
    }

    [Theory]
    [InlineData("RateLater", 2, true)]
    [InlineData("NeverRate", 3, false)]
    public void LaterAndNeverDecideWhetherThePopUpReturns(string button, int rate, bool reopens)
    {
        using var play = Shared(0, true);
        ObscuredPrefs.SetInt("gamesToRate", 6);
        // RateLater stores 2 and NeverRate stores 3. Both reset the game count to 0, but only
        // RateLater lets OpenRatePopUp show the pop-up again.
        play.Do("send ShareScreen OpenRatePopUp\nsend ShareScreen " + button + "\nwait 0.8");
        Assert.Equal(rate, ObscuredPrefs.GetInt("rate"));
        Assert.Equal(0, ObscuredPrefs.GetInt("gamesToRate"));
        Assert.False(play["ShareScreen/RatePopUp"].activeSelf);
        play.Do("send ShareScreen OpenRatePopUp");
        Assert.Equal(reopens, play["ShareScreen/RatePopUp"].activeSelf);
    }

    [Fact]
    public void OfflineTheRatePopUpStaysHidden()
    {
        // Offline, the pop-up stays hidden even with 9 counted games, while the Android share
        // button remains the visible one.
        using var play = Shared(0, false);
        Assert.False(play["ShareScreen/RatePopUp"].activeSelf);
        ObscuredPrefs.SetInt("gamesToRate", 9);
        play.Do("deactivate ShareScreen\nactivate ShareScreen");
        Assert.False(play["ShareScreen/RatePopUp"].activeSelf);
        Assert.True(play["ShareScreen/AndroidShare"].activeSelf);
        Assert.False(play["ShareScreen/IOSShare"].activeSelf);
    }
}
