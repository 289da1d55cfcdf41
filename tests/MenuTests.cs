/*
 * Checks the main menu before and after Play: the scrolling fragments and the gate, the start of a
 * run with its triggers, counters and delayed control, the menu-only spin, the blinking lights,
 * and a reload with kept objects.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

public class MenuTests
{
    [Fact]
    public void PlayStartsARunFromTheMenu()
    {
        using var play = new Play();
        play.Do("wait 0.5");
        // Expects 31 frames of 1/60 s at 5 units a second down from -11.2, which is about -13.78.
        Assert.Equal(-11.2 - 5.0 * 31 / 60, play["Fragment0"].transform.localPosition.y, 0.01);

        play.Do("send Menu StartGame");
        Assert.True(play.Saw("sound character_start0"));
        Assert.True(play.Saw("PlayButton hidden") && play.Saw("MainCamera animator trigger RunGame"));
        Assert.True(play.Saw("animator trigger StartRun") && play.Saw("Menu animator trigger HideMenu"));
        Assert.Equal(1, ObscuredPrefs.GetInt("gamesplayed"));
        Assert.Equal(1, ObscuredPrefs.GetInt("games_this_session"));
        // Control goes to the player only some time after StartGame, and 0.2 s later it is on.
        Assert.False(AppSettings.playerController.enabled);

        play.Do("wait 0.2");
        Assert.True(AppSettings.playerController.enabled);
        // The gate stands 5.7 above Fragment0.
        Assert.Equal(play["Fragment0"].transform.localPosition.y + 5.7f, play["Gate"].transform.localPosition.y, 2);
        play.Do("wait 5");
        Assert.False(play["StartingLoop"].activeSelf);
    }

    [Fact]
    public void FragmentsWrapAndTheGateGoesAboveTheTopOne()
    {
        using var play = new Play();
        play.Do("wait 1.4");
        // After 85 frames Fragment0 would be at about -18.28, so it has wrapped up by 33.6 to
        // about 15.32.
        Assert.Equal(-11.2 - 5.0 * 85 / 60 + 33.6, play["Fragment0"].transform.localPosition.y, 0.01);
        play.Do("send Menu StartGame\nwait 0.1");
        Assert.Equal(play["Fragment0"].transform.localPosition.y + 5.7f, play["Gate"].transform.localPosition.y, 2);
    }

    [Fact]
    public void PlayerSpinsEveryTenSecondsOnTheMenuOnly()
    {
        using var play = new Play();
        play.Do("wait 10.1");
        Assert.Equal(1, play.Count("animator trigger SpecialSpin"));
        play.Do("send Menu StartGame\nwait 10.1");
        Assert.Equal(0, play.Count("animator trigger SpecialSpin"));
    }

    [Fact]
    public void EveryLightBlinksOnItsOwn()
    {
        using var play = new Play();
        var lights = new SpriteRenderer[4];
        var blinked = new bool[4];
        for (int i = 0; i < 4; i++) lights[i] = play["Light" + i].GetComponent<SpriteRenderer>();
        for (int frame = 0; frame < 300; frame++)
        {
            Engine.Frame();
            // A light counts once it is seen off in any of the 300 frames.
            for (int i = 0; i < 4; i++) blinked[i] |= !lights[i].enabled;
        }
        Assert.All(blinked, Assert.True);
    }

    [Fact]
    public void AReloadKeepsOneCopyOfAKeptObjectAndCanStartARunAtOnce()
    {
        using var play = new Play();
        play.Do("reload\nsend Menu StartGame");
        // Objects kept across the reload must not be duplicated.
        Assert.Single(Engine.Scene(), go => go.name == "KeepAlive");
        Assert.Single(Engine.Scene(), go => go.name == "KeepAlive2");
        Assert.True(play.Saw("animator trigger StartRun"));
    }
}
