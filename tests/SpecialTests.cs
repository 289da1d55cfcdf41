/*
 * Tests the special move: filling the meter with pick-ups, firing it on touch release, and the
 * pause, recolouring and speed-up while it runs. It also checks coin and best-combo bookkeeping
 * when the move ends, and the per-skin timing of the move, blinking and invincibility. Each test
 * starts a running game and touches the screen centre first, so a later release is what fires or
 * fails the special.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

public class SpecialTests
{
    [Fact]
    public void ThreePickUpsThenReleaseFireTheSpecial()
    {
        using var play = Play.Running().Do("touch 360 640");
        // Each pick-up plays its collect animation and advances the meter trigger, and three fill
        // the meter on a plain skin.
        play.Do("contact player PickUp0\nwait 0.05\ncontact player PickUp1\nwait 0.05");
        Assert.True(play.Saw("PickUp0 animator trigger Collect") && play.Saw("sound pickUp volume 0.7"));
        Assert.True(play.Saw("SpecialInfo animator trigger PickUp1") && play.Saw("SpecialInfo animator trigger PickUp2"));
        Assert.False(SpecialController.CanUseSpecial);
        play.Do("contact player PickUp2\nwait 0.05");
        Assert.True(SpecialController.CanUseSpecial && play.Saw("SpecialInfo animator trigger PickUp3"));
        // Collected pick-ups are gone from the scene within a second.
        play.Do("wait 1");
        Assert.Null(GameObject.Find("PickUp0"));

        // Firing pauses time, puts the special sprite behind at order -3 and the particles in
        // front at 5. It also grays the background, sets the player speed to 20 and drops the
        // theme volume to 0.1.
        play.Do("release\nwait 0.05");
        Assert.True(play.Saw("SpecialInfo animator trigger Use") && play.Saw("Special shooter"));
        Assert.True(play.Saw("sound super_move_intro0") && play.Saw("animator trigger SpecialShoot"));
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(-3, play["Special"].GetComponent<SpriteRenderer>().sortingOrder);
        Assert.Equal(5, play["SpecialParticles"].GetComponent<Renderer>().sortingOrder);
        Color gray = play["Background"].GetComponent<SpriteRenderer>().color;
        Assert.True(gray.r == gray.g && gray.g == gray.b);
        Assert.Equal(20f, play["player"].GetComponent<PlayerIdleMoveScript>().speed);
        Assert.Equal(0.1f, play["SoundManager/MenuTheme"].GetComponent<AudioSource>().volume);

        // After 1.7 s the run resumes. A combo of 4 becomes 4 coins and a best combo of 4, with
        // sorting order 3, speed 5 and a green background.
        SpecialController.ComboCount = 4;
        play.Do("wait 1.7");
        Assert.True(play.Saw("animator trigger Run") && play.Saw("Combo count = 4"));
        Assert.Equal(new Color(0.2f, 0.6f, 0.25f), play["Background"].GetComponent<SpriteRenderer>().color);
        Assert.Equal(3, play["Special"].GetComponent<SpriteRenderer>().sortingOrder);
        Assert.Equal(5f, play["player"].GetComponent<PlayerIdleMoveScript>().speed);
        Assert.Equal(4, GameStats.CoinsThisGame);
        Assert.Equal(4, GameStats.BestCombo);
    }

    [Fact]
    public void BestComboKeepsTheLargest()
    {
        using var play = Play.Running().Do("touch 360 640");
        // Combos of 5 and then 2 give a best combo of 5 and 7 coins, their sum.
        foreach (int combo in new[] { 5, 2 })
        {
            SpecialController.CanUseSpecial = true;
            SpecialController.ComboCount = combo;
            play.Do("release\nwait 4\ntouch 360 640\nwait 0.1");
        }
        Assert.Equal(5, GameStats.BestCombo);
        Assert.Equal(7, GameStats.CoinsThisGame);
    }

    [Fact]
    public void UpgradedSkinNeedsTwoPickUps()
    {
        using var play = Play.Running().Do("touch 360 640");
        ObscuredPrefs.SetBool("isUpgraded0", true);
        // With isUpgraded0 set and the special info refreshed, two pick-ups fill the meter.
        play.Do("send TopUI UpdateSpecialInfo\ncontact player PickUp0\ncontact player PickUp1");
        Assert.True(SpecialController.CanUseSpecial);
    }

    [Fact]
    public void ReleaseWithoutAFullMeterFails()
    {
        using var play = Play.Running().Do("touch 360 640");
        play.Do("contact player PickUp0\nwait 0.1");
        Assert.False(play.Saw("Fail"));
        // Releasing with only one pick-up fires the Fail trigger once and leaves the special off.
        play.Do("release\nwait 0.5");
        Assert.Equal(1, play.Count("SpecialInfo animator trigger Fail"));
        Assert.False(SpecialController.IsSpecialEnabled);
    }

    [Theory]
    [InlineData(0, "SpecialShoot", 0.612f, false)]
    [InlineData(1, "SpecialDash", 1f, false)]
    [InlineData(2, "SpecialSpin", 1.5f, false)]
    [InlineData(3, "SpecialShoot", 0.612f, true)]
    public void EachMoveEndsBlinksAndStaysInvincibleOnItsOwnTimes(int skin, string move, float length, bool shaker)
    {
        // Timing for skin 1 (length 1): paused and invincible at 0.95 s, running at 1.05 s, and
        // the dash still on at 1.95 s. The dash is off with blinking at 2.05 s, blinking lasts
        // until between 3.0 and 3.1 s, and invincibility until between 3.5 and 3.6 s. Skin 3 fires
        // the shoot move with camera shake.
        using var play = Play.Running(skin).Do("touch 360 640");
        var player = play["player"];
        var guard = player.transform.GetComponentInChildren<PlayerGameOverTriggerScript>();
        SpecialController.CanUseSpecial = true;
        play.Do("release\nwait 0.95");
        Assert.True(play.Saw("animator trigger " + move));
        Assert.Equal(0f, Time.timeScale);
        Assert.True(guard.isInvincible);
        play.Do("wait 0.1");
        Assert.Equal(1f, Time.timeScale);
        play.Do("wait " + (length - 0.1f));
        Assert.True(SpecialController.IsSpecialEnabled);
        play.Do("wait 0.1");
        Assert.False(SpecialController.IsSpecialEnabled);
        Assert.True(player.GetComponent<Invincibility>().blinking);
        play.Do("wait 0.95");
        Assert.True(player.GetComponent<Invincibility>().blinking);
        play.Do("wait 0.1");
        Assert.False(player.GetComponent<Invincibility>().blinking);
        Assert.True(guard.isInvincible);
        play.Do("wait 0.4");
        Assert.True(guard.isInvincible);
        play.Do("wait 0.1");
        Assert.False(guard.isInvincible);
        Assert.Equal(shaker, Engine.Printed.Contains("CameraShake animator on"));
    }
}
