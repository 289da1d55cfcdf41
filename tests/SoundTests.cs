/*
 * Covers the sound manager: settings applied about a second after start, and effect clips with
 * their volume and pitch. It also checks how the weather source follows the music and effects
 * mutes, and that mute settings persist between sessions sharing one data folder. The last test
 * checks which weather clip each score picks. Each test waits 1.1 s first so the start-up settings
 * are in place.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

public class SoundTests
{
    static AudioSource Source(Play play, string name) => play["SoundManager/" + name].GetComponent<AudioSource>();

    [Fact]
    public void SettingsApplyAtStartAndEffectsPlayTheirClips()
    {
        using var play = new Play();
        play.Do("wait 1.1");
        // With default settings the menu theme plays but is muted.
        Assert.True(Source(play, "MenuTheme").isPlaying && Source(play, "MenuTheme").mute);
        play.Do("send SoundManager UnMuteMusic\nsend SoundManager UnMuteSFX");
        Assert.True(play.Saw("sound menu_theme unmuted"));
        play.Do("send Menu StartGame\nwait 0.1");
        // Starting a game lowers the menu theme volume to 0.3.
        Assert.Equal(0.3f, Source(play, "MenuTheme").volume);
        play.Do("send SoundManager PlayCharacterDeath\nwait 0.6\nsend SoundManager PlayCoin\nsend SoundManager PlayPiggyCrush");
        Assert.True(play.Saw("sound character_death0") && play.Saw("sound coin volume 1") && play.Saw("sound piggyCrash"));
        // A Boing value of 4 yields a coin sound pitched at 0.25.
        BoingCoins.Boing = 4;
        play.Do("send SoundManager PlayCoinBoing");
        Assert.True(play.Saw("sound coin volume 1 pitch 0.25"));
        // Four seconds on the game over screen produce two piggy shakes.
        play.Do("activate GameOverScreen\nwait 4");
        Assert.Equal(2, play.Count("sound piggyShake"));
    }

    [Fact]
    public void MutesSaveAndHandTheWeatherBetweenMusicAndEffects()
    {
        using var play = new Play();
        // Weather is unmuted when music is off and effects are on, muted once music is on, and
        // muted when both are off. In that last state both saved prefs read false and pick-up
        // sounds stay silent.
        play.Do("wait 1.1\nsend SoundManager UnMuteSFX\nsend SoundManager MuteMusic");
        Assert.False(Source(play, "Weather").mute);
        play.Do("send SoundManager UnMuteMusic");
        Assert.True(Source(play, "Weather").mute);
        play.Do("send SoundManager MuteSFX\nsend SoundManager MuteMusic\nsend SoundManager PlayPickUp");
        Assert.True(Source(play, "Weather").mute && Source(play, "MenuTheme").mute);
        Assert.False(play.Saw("sound pickUp"));
        Assert.False(ObscuredPrefs.GetBool("sound") || ObscuredPrefs.GetBool("music"));
        play.Do("send SoundManager UnMuteSFX");
        Assert.False(Source(play, "Weather").mute);
    }

    [Fact]
    public void SettingsAreKeptAcrossTwoStarts()
    {
        using (var first = new Play())
        {
            first.Do("wait 1.1\nsend SoundManager UnMuteSFX\nsend SoundManager UnMuteMusic");
            // The second session reuses the first session's data folder, so the unmuted settings
            // carry over.
            using var second = new Play(first.Data);
            second.Do("wait 1.1\nsend SoundManager PlayPickUp");
            Assert.True(second.Saw("sound pickUp"));
            Assert.False(Source(second, "MenuTheme").mute);
        }
    }

    [Fact]
    public void WeatherFollowsTheScore()
    {
        using var play = new Play();
        var weather = Source(play, "Weather");
        // Score 3 plays nothing, scores 10, 11 and 13 play wind, and 12 plays rain; the source
        // plays only when a clip is set.
        foreach (var (score, clip) in new[] { (3, (string)null), (10, "wind_v01"), (11, "wind_v01"), (12, "rain_v01"), (13, "wind_v01") })
        {
            GameStats.CurrentScore = score;
            play.Do("send SoundManager ChangeWeatherSound");
            Assert.Equal(clip, weather.clip?.name);
            Assert.Equal(clip != null, weather.isPlaying);
        }
        Assert.Equal(0.5f, weather.clip.length, 3);
    }
}
