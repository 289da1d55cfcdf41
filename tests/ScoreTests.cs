/*
 * Checks scoring, the score bonus label and the retry countdown by running scripted play sessions.
 * Each test starts a running game and passes newline-separated commands to Do, such as contacts,
 * waits, activations and button sends. It then asserts on game statics, on scene objects and on
 * the lines the session printed or saw. Waits add up, so each assertion describes the state at the
 * total time elapsed since the session began.
 */
using UnityEngine;
using Xunit;

public class ScoreTests
{
    [Fact]
    public void TouchdownScoresAndShowsTheBonus()
    {
        using var play = Play.Running();
        play.Do("contact player EndZone\nwait 0.05");
        Assert.Equal(1, (int)GameStats.CurrentScore);
        Assert.True(play.Saw("SCORE collider enter") && play.Saw("sound score volume 1.5"));
        Assert.True(AppSettings.DestroyLastLevelZombies);
        // Elapsed time trace: the score and DestroyLastLevelZombies are set at 0.05 s and the
        // delivery item is visible by 0.15 s. The "+10" label appears by 0.35 s, 1.6 to 2 units
        // above the player. The flag is cleared by 1.05 s, the item and label are gone by 2.35 s,
        // and the section is hidden by 4.15 s.
        play.Do("wait 0.1");
        Assert.True(play["DeliveryItem"].activeSelf);
        play.Do("wait 0.2");
        var bonus = GameObject.Find("PlusLevel(Clone)");
        Assert.Equal("+10", bonus.GetComponent<TextMesh>().text);
        Assert.InRange(bonus.transform.position.y - play["player"].transform.position.y, 1.6f, 2f);
        play.Do("wait 0.7");
        Assert.False(AppSettings.DestroyLastLevelZombies);
        play.Do("wait 1.3");
        Assert.False(play["DeliveryItem"].activeSelf);
        Assert.Null(GameObject.Find("PlusLevel(Clone)"));
        Assert.True(play["Section"].activeSelf);
        play.Do("wait 1.8");
        Assert.False(play["Section"].activeSelf);
    }

    [Fact]
    public void OneTriggerScoresOnceInThreeSecondsAndTheBonusGrows()
    {
        using var play = Play.Running();
        // The second contact comes 2.9 s after the first and is ignored. The third, at about 3.05
        // s, scores again and the label grows from +10 to +12.
        play.Do("contact player EndZone\nwait 2.9\ncontact player EndZone\nwait 0.05");
        Assert.Equal(1, (int)GameStats.CurrentScore);
        play.Do("wait 0.1\ncontact player EndZone\nwait 0.4");
        Assert.Equal(2, (int)GameStats.CurrentScore);
        Assert.True(play.Saw("PlusLevel(Clone) text \"+12\""));
    }

    [Fact]
    public void RetryCountdownBeepsOnThreeTwoOneThenRestarts()
    {
        using var play = Play.Running();
        play.Do("activate RetryCanvas\nwait 4");
        // Counter values are taken from the printed lines as the text between the first pair of
        // quotes. Four seconds cover the whole 3-2-1-0 run with three rising beeps, and there is
        // exactly one restart, after which the retry canvas is hidden.
        Assert.Equal(new[] { "3", "2", "1", "0" }, Engine.Printed.FindAll(l => l.StartsWith("Counter text")).ConvertAll(l => l.Split('"')[1]));
        Assert.Equal(3, play.Count("sound countdown_beep"));
        Assert.True(play.Saw("pitch 1.25") && play.Saw("pitch 1.5") && play.Saw("pitch 1.75"));
        Assert.Equal(1, play.Count("restart = true"));
        Assert.True(AppSettings.RetryStart);
        Assert.False(play["RetryCanvas"].activeSelf);
    }

    [Fact]
    public void RetryCountdownIsSilentWithSoundOff()
    {
        using var play = Play.Running();
        // Muting effects before the countdown does not stop the counter: after 2.1 s it reads 2
        // and no beep was played.
        play.Do("send SoundManager MuteSFX\nactivate RetryCanvas\nwait 2.1");
        Assert.Equal("2", play["RetryCanvas/Counter"].GetComponent<UnityEngine.UI.Text>().text);
        Assert.False(play.Saw("countdown_beep"));
    }
}
