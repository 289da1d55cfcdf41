/*
 * Central audio manager for the scene. Awake keeps the menu theme stopped and stores this
 * component as the shared instance returned by GetInstance. One second after Start, the saved
 * "sound" and "music" flags decide the mute state, and the theme is started. One-shot effects go
 * through the private Play overloads, which do nothing while mutedSFX is set. The mute methods
 * keep the local flags, the AppSettings flags and ObscuredPrefs in step, and from them decide
 * whether the weather loop can be heard. ChangeWeatherSound swaps that loop between wind and rain
 * by score.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class SoundManagerScript : MonoBehaviour
{

    /// <summary>
    /// Awake assigns this without checking for an existing manager, so GetInstance returns
    /// whichever manager woke most recently.
    /// </summary>
    private static SoundManagerScript instance;
    public AudioSource weatherEffect;
    public AudioSource menuTheme;

    /// <summary>
    /// characterSelected is indexed by the saved "currentSkin" value and the other skin arrays by
    /// AppSettings.ActualPlayerSkin, so each array needs an entry for every skin index.
    /// </summary>
    public AudioClip[] characterSelected;
    public AudioClip[] characterStartGame;
    public AudioClip[] characterDeath;

    public AudioClip[] superMovesIntro;
    public AudioClip[] superMoves;

    public AudioClip[] zombieDeaths;

    public AudioClip[] zombieRunby;

    public AudioClip gameOverZombie;

    public AudioClip zombieDefault;
    public AudioClip zombieClose;

    public AudioClip gateOpen;
    public AudioClip gateClose;

    public AudioClip score;
    public AudioClip pickUp;
    public AudioClip coin;
    public AudioClip upgradeCharacter;
    public AudioClip piggyCrash;
    public AudioClip piggyShake;
    public AudioClip clawMachine;

    public AudioClip wooBooDoo;

    public AudioClip countdown;
    public AudioClip buttonClick;
    public AudioClip gameOver;

    public bool mutedSFX;
    public bool mutedMusic;

    /// <summary>
    /// These clips are loaded from Resources only when ChangeWeatherSound first needs them, and
    /// stay null until then.
    /// </summary>
    AudioClip wind;
    AudioClip rain;
	// Use this for initialization
	void Awake () {
        // The theme stays silent until CheckMusicSettings has applied the saved mute state.
        StopMenuTheme();
        AudioSettings.outputSampleRate = 44100;
        instance = this;
	}

	// Use this for initialization
	void Start () {
        // Invoke finds the method by its name as a string, so renaming CheckMusicSettings breaks
        // this call silently.
        Invoke("CheckMusicSettings", 1.0f);
    }

    void CheckMusicSettings()
    {
        if (ObscuredPrefs.GetBool("sound"))
        {
            UnMuteSFX();
        }
        else
        {
            MuteSFX();
        }

        // The theme is started in both branches. When music is muted it plays on a muted source,
        // so unmuting later brings it back without a restart.
        if (ObscuredPrefs.GetBool("music"))
        {
            UnMuteMusic();
            PlayMenuTheme();
        }
        else
        {
            MuteMusic();
            PlayMenuTheme();
        }
    }

	// Update is called once per frame
    void Update()
    {
        // Both checks run every frame. When both are true, the later one wins, so the volume is
        // 0.1. Nothing here raises the volume again.
        if (AppSettings.IsGameStarted)
            menuTheme.volume = 0.3f;
        if (SpecialController.IsSpecialEnabled)
            menuTheme.volume = .1f;
    }

    void Play(AudioClip audioClip, float volume)
    {
        // PlayClipAtPoint makes a temporary source at the world origin, so the volume can be set
        // but the pitch cannot.
        if (!mutedSFX) AudioSource.PlayClipAtPoint(audioClip, Vector3.zero, volume);
    }

    void Play(AudioClip audioClip)
    {
        if (!mutedSFX) AudioSource.PlayClipAtPoint(audioClip, Vector3.zero);
    }

    /// <summary>
    /// Uses its own source so the pitch can change, which PlayClipAtPoint cannot do; the object is
    /// destroyed once the clip has played at that pitch, and null is returned when effects are muted.
    /// </summary>
    AudioSource PlayClipAt(AudioClip clip, float pitch)
    {
        if (!mutedSFX)
        { 
            GameObject tempGO = new GameObject("TempAudio");        // create the temp object
            tempGO.transform.position = Vector3.zero;         // set its position
            var aSource = tempGO.AddComponent<AudioSource>();       // add an audio source
            aSource.clip = clip;                                    // define the clip
            aSource.pitch = pitch;
            aSource.Play();                                         // start the sound
            Destroy(tempGO, clip.length / pitch);                   // destroy object after clip duration at this pitch
            return aSource;                                         // return the AudioSource reference
        }
        else {
            return null;
        }
    }

    public static SoundManagerScript GetInstance()
    {
        return instance;
    }

    public void MuteSFX()
    {
        mutedSFX = true;
        // The component's own AudioSource and the weather loop are muted along with every later
        // one-shot.
        audio.mute = true;
        weatherEffect.mute = true;

        AppSettings.IsSoundEnabled = false;
        ObscuredPrefs.SetBool("sound", false);
        ObscuredPrefs.Save();
    }

    public void UnMuteSFX()
    {
        mutedSFX = false;
        audio.mute = false;
        AppSettings.IsSoundEnabled = true;
        ObscuredPrefs.SetBool("sound", true);
        ObscuredPrefs.Save();

        // The weather loop is heard only when sound is on and music is off. With music on, the
        // theme takes its place.
        if (!AppSettings.IsMusicEnabled)
        {
            weatherEffect.mute = false;
        }
    }

    public void MuteMusic()
    {
        mutedMusic = true;
        menuTheme.mute = true;
        AppSettings.IsMusicEnabled = false;
        ObscuredPrefs.SetBool("music", false);
        ObscuredPrefs.Save();

        // This mirrors UnMuteSFX: turning music off brings the weather back only if sound effects
        // are enabled.
        if (AppSettings.IsSoundEnabled)
        {
            weatherEffect.mute = false;
        }
    }

    public void UnMuteMusic()
    {
        mutedMusic = false;
        menuTheme.mute = false;
        // UnMuteMusic always silences the weather, whatever the sound setting is.
        weatherEffect.mute = true;
        AppSettings.IsMusicEnabled = true;
        ObscuredPrefs.SetBool("music", true);
        ObscuredPrefs.Save();
    }

    public void PlayPickUp()
    {
        Play(pickUp, 0.7f);
    }

    public void PlaySpecialMove()
    {
        Play(buttonClick);
    }

    public void PlayClawMachine()
    {
        Play(clawMachine);
    }

    public void PlayGateOpen()
    {
        Play(gateOpen,0.3f);
    }

    public void PlayGateClose()
    {
        Play(gateClose, 0.3f);
    }

    /// <summary>
    /// Each runby sound adds one to this counter for one second. The check allows a new sound while
    /// the count is at most 4, so up to five can overlap within a second.
    /// </summary>
    int zombieSoundAtOnce = 0;
    public void PlayZombieRunby()
    {
        if (zombieSoundAtOnce <= 4)
        {
            int index = UnityEngine.Random.Range(0, zombieRunby.Length);
            Play(zombieRunby[index], 0.7f);
            zombieSoundAtOnce++;
            // The matching decrement runs one second later, not when the clip ends.
            Invoke("DecreaseZombieRunby", 1);
        }
    }

    void DecreaseZombieRunby()
    {
        zombieSoundAtOnce -= 1;
    }

    public void PlayZombieDeath()
    {
        int index = UnityEngine.Random.Range(0, zombieDeaths.Length);
        Play(zombieDeaths[index],0.8f);
    }

    public void PlaySuperMoveIntro()
    {
        Play(superMovesIntro[AppSettings.ActualPlayerSkin]);
        // The super move follows the intro after 0.01 seconds, so the two sounds almost overlap.
        Invoke("PlaySuperMove", 0.01f);
    }

    public void PlaySuperMove()
    {
        Play(superMoves[AppSettings.ActualPlayerSkin]);
    }

    public void PlayCharacterSelect()
    {
        Play(characterSelected[ObscuredPrefs.GetInt("currentSkin")]);
    }

    public void PlayCharacterStart()
    {
        Play(characterStartGame[AppSettings.ActualPlayerSkin]);
    }

    public void PlayCharacterDeath()
    {
        // The death sound starts half a second after the call. The skin index is read when the
        // delayed call runs.
        Invoke("DelayedDeath", .5f);
    }

    void DelayedDeath()
    {
        Play(characterDeath[AppSettings.ActualPlayerSkin]);
    }

    public void PlayWooBooDoo()
    {
        Play(wooBooDoo);
    }

    public void PlayGameOverZombie()
    {
        Play(gameOverZombie);
    }

    public void PlayCountdown()
    {
        Play(countdown);
    }

    public void PlayButtonClick()
    {
        Play(buttonClick);
    }

    public void PlayGameOver()
    {
        Play(gameOver);
    }

    public void PlayPiggyCrush()
    {
        Play(piggyCrash);
    }

    public void PlayPiggyShake()
    {
        Play(piggyShake);
    }

    public void PlayUpgradeCharacter()
    {
        Play(upgradeCharacter);
    }

    public void PlayCoin()
    {
        Play(coin);
    }

    public void PlayCoinBoing()
    {
        // The pitch is the reciprocal of Boing. For example, Boing 2 gives pitch 0.5: the coin
        // sound plays lower and takes twice its length. The returned source is not used.
        PlayClipAt(coin, 1f/BoingCoins.Boing);
    }

    public void PlayScore()
    {
        // A volume of 1.5 is louder than the other effects, which use 1 or less.
        Play(score, 1.5f);
    }

    public void StopMenuTheme()
    {
        menuTheme.Stop();
    }

    public void PlayMenuTheme()
    {
        menuTheme.Play();
    }

    public void ChangeWeatherSound()
    {
        int currentScore = GameStats.CurrentScore;
        // The source is cleared and stopped first, so each branch starts its clip fresh.
        weatherEffect.clip = null;
        weatherEffect.Stop();

        // Only scores 10 and 12 select a specific clip. Any other score falls through to wind.
        switch (currentScore)
        {
            case 10:
                // Rain is unloaded before the switch to wind, and wind is loaded only the first
                // time.
                Resources.UnloadAsset(rain);
                if (wind == null)
                {
                    wind = Resources.Load<AudioClip>("MD/SFX/wind_v01");
                    Debug.Log("settings wind res = " + wind);
                }
                weatherEffect.clip = wind;
                weatherEffect.Play();
                break;
            case 12:
                if (rain == null)
                {
                    rain = Resources.Load<AudioClip>("MD/SFX/rain_v01");
                    Debug.Log("settings rain res");
                }
                weatherEffect.clip = rain;
                weatherEffect.Play();
                break;
            default:
                // This branch does not load wind. It plays wind only if score 10 has loaded it
                // before; otherwise the clip is null and nothing is heard.
                Resources.UnloadAsset(rain);
                weatherEffect.clip = wind;
                weatherEffect.Play();
                break;
        }
        // This frees loaded assets that nothing still references, such as a weather clip that has
        // just been replaced.
        Resources.UnloadUnusedAssets();
    }
}
