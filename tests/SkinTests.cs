/*
 * Checks the player spawner: one scene instance per skin with only the saved one active,
 * selecting, stepping and wrapping through skins, and starting a game with the shown skin. Current
 * reads the spawner's actualPlayer index.
 */
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

public class SkinTests
{
    static int Current() => PlayerSpawnerScript.GetInstance().actualPlayer;

    [Fact]
    public void OneInstancePerSkinAndTheSavedOneShows()
    {
        using var play = new Play();
        // The scene holds 31 Player-tagged instances, for indices 0 to 30, and exactly one of them
        // is active.
        var skins = Engine.Scene().Where(go => go.tag == "Player").ToList();
        Assert.Equal(31, skins.Count);
        Assert.Single(skins, go => go.activeSelf);
        Assert.Equal("Player0(Clone)", AppSettings.PlayerObject.name);

        // The upgrade flag is per skin: skin 5 reports upgraded, and stepping to skin 6 does not.
        ObscuredPrefs.SetBool("isUpgraded5", true);
        play.Do("send PlayerSpawner SelectSkin 5");
        Assert.Equal(5, ObscuredPrefs.GetInt("currentSkin"));
        Assert.True(SpecialController.IsPlayerUpgraded);
        play.Do("reload");
        Assert.Equal("Player5(Clone)", AppSettings.PlayerObject.name);
        Assert.Same(AppSettings.PlayerObject, AppSettings.playerController.gameObject);
        play.Do("send PlayerSpawner ShowNext");
        Assert.Equal(6, AppSettings.ActualPlayerSkin);
        Assert.False(SpecialController.IsPlayerUpgraded);
    }

    [Fact]
    public void PlayRunsTheShownSkin()
    {
        using var play = new Play();
        // Starting a game after ShowNext runs skin 1 and records one play for it under
        // played_as_1.
        play.Do("send PlayerSpawner ShowNext\nsend Menu StartGame\nwait 0.5");
        Assert.True(play.Saw("Player1(Clone) animator trigger StartRun"));
        Assert.Equal("PlayerRunAnimation", AppSettings.PlayerObject.GetComponent<Animator>().state);
        Assert.Equal(1, ObscuredPrefs.GetInt("played_as_1"));
    }

    [Theory]
    [InlineData(false, 30)]
    [InlineData(true, 29)]
    public void NextAndPreviousWrap(bool unlockAll, int last)
    {
        using var play = new Play();
        // Going back from 0 wraps to 30 without unlockall and to 29 with it; going forward from
        // there returns to 0.
        ObscuredPrefs.SetBool("unlockall", unlockAll);
        play.Do("send PlayerSpawner ShowPrevious");
        Assert.Equal(last, Current());
        Assert.Equal("Player" + last + "(Clone)", AppSettings.PlayerObject.name);
        play.Do("send PlayerSpawner ShowNext");
        Assert.Equal(0, Current());
    }
}
