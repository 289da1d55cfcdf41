/*
 * Checks how the runner answers enemy contacts in a started run: which animator trigger and sound
 * each side gives, that contacts are dropped while blinking or too soon after another, and that
 * the run-by sound is held to five a second.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class EnemyTests
{
    [Fact]
    public void EnemyOnEitherSideHitsOrPushesTheRunner()
    {
        using var play = Play.Running();
        play.Do("contact player/HitLeft Enemy0");
        Assert.True(play.Saw("animator trigger HitLeft") && play.Saw("sound zombie_runby"));
        // The 0.6 s wait lets the next contact count, since one straight after another is ignored,
        // as the next test shows.
        play.Do("wait 0.6\ncontact player/HitRight Enemy0");
        Assert.True(play.Saw("animator trigger HitRight"));
        play.Do("wait 0.6\ncontact player/PushSpinLeft Enemy0");
        Assert.True(play.Saw("animator trigger PushLeft") || play.Saw("animator trigger SpinLeft"));
        play.Do("wait 0.6\ncontact player/PushSpinRight Enemy0");
        Assert.True(play.Saw("animator trigger PushRight") || play.Saw("animator trigger SpinRight"));
    }

    [Fact]
    public void ContactsAreIgnoredWhileBlinkingOrOutOfTheRun()
    {
        using var play = Play.Running();
        play.Do("contact player/HitLeft Enemy0\ncontact player/HitRight Enemy0");
        Assert.False(play.Saw("HitRight"));
        play.Do("wait 0.6");
        play["player"].GetComponent<Invincibility>().blinking = true;
        play.Do("contact player/HitLeft Enemy0\ncontact player/PushSpinRight Enemy0\ncontact player/HitLeft PickUp0");
        Assert.Equal(0, play.Count("animator trigger"));
        Assert.False(play.Saw("sound"));
    }

    [Fact]
    public void AtMostFiveRunBySoundsASecond()
    {
        using var play = Play.Running();
        play.Do(string.Join("\n", Enumerable.Repeat("send SoundManager PlayZombieRunby", 7)));
        // Seven requests sent with no wait between them play only five; after a little over a
        // second, one more plays again.
        Assert.Equal(5, play.Count("sound zombie_runby"));
        play.Do("wait 1.05\nsend SoundManager PlayZombieRunby");
        Assert.Equal(1, play.Count("sound zombie_runby"));
    }
}
