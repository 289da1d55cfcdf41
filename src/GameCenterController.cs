/*
 * Connects the game to the platform's social service through Unity's Social API and
 * GameCenterPlatform. On Start it asks the local user to authenticate; the callback then loads
 * achievements and the score leaderboard, and it only logs how many entries came back. Public
 * methods report an achievement as fully complete, submit scores, and open the leaderboard or
 * achievements UI. Each UI opening also increments a counter stored through ObscuredPrefs. The IDs
 * are public static strings, so callers pass them in rather than this class choosing them.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;

public class GameCenterController : MonoBehaviour {

    // Leaderboard IDs

    public static string leaderboardIDscore = "com.ixbedor.touchdownhero.Score";

    /// <summary>
    /// In this class only ReportScoreTest uses this ID; the score load and ShowLeaderboard use
    /// leaderboardIDscore.
    /// </summary>
    public static string leaderboardIDtotal = "com.ixbedor.touchdownhero.Total";

    // UNIFORM achievements IDs:

    public static string GoldenUnitUniform = "1";
    public static string CityofLakesUniform = "2";
    public static string RainCityUniform = "3";
    public static string DTownUniform = "4";
    public static string BigDUniform = "5";
    public static string CityofNationsUniform = "6";
    public static string IronCityUniform = "7";
    public static string CircleCityUniform = "8";
    public static string ValleyoftheSunUniform = "9";
    public static string TitletownUSAUniform = "10";
    public static string Omen = "11"; // secret uniform 11
    public static string Punk = "12"; // secret uniform 12
    public static string Champion = "13"; // secret uniform 13
    public static string MrTouchdown = "14"; // secret uniform 14
    public static string TouchdownHero = "15"; // secret uniform 15
    public static string MotownUniform = "16";
    public static string QueenCityUniform = "17";
    public static string BmoreUniform = "18";
    public static string CinCityUniform = "19";
    public static string BigAppleUniform = "20";
    public static string TheCityUniform = "21";
    public static string WindyCityUniform = "22";
    public static string OTownUniform = "23";
    public static string CapitalCityUniform = "24";
    public static string BigGuavaCityUniform = "25";
    public static string MagicCityUniform = "26";
    public static string JaxCityUniform = "27";
    public static string PhillyUniform = "28";
    public static string HeartOfAmericaUniform = "29";
    public static string SaintCityUniform = "30";
    public static string NickelCityUniform = "31";
    public static string ATownUniform = "32";
    public static string MusicCityUniform = "33";
    public static string SiliconBeachUniform = "34";
    public static string BayouCityUniform = "35";
    public static string MoundCityUniform = "36";
    public static string ForestCityUniform = "37";

    // Use this for initialization
	void Start () {
    // Keeps this object across scene loads, so its callbacks and public methods stay reachable
    // after a scene change.
    DontDestroyOnLoad(gameObject);

        // Authentication completes asynchronously, and ProcessAuthentication receives whether it
        // succeeded.
        Social.localUser.Authenticate(ProcessAuthentication);
        // Lets the platform show its own banner whenever an achievement completes.
        GameCenterPlatform.ShowDefaultAchievementCompletionBanner(true);
    }

    void ProcessAuthentication(bool success)
    {
        if (success)
        {
            Debug.Log("Authenticated, checking achievements");

            //  Request loaded achievements, and register a callback for processing them
            Social.LoadAchievements(ProcessLoadedAchievements);

            // Only the score leaderboard is loaded here; the total leaderboard is not.
            Social.LoadScores(leaderboardIDscore, ProcessLoadedScores);
        }
        else
            Debug.Log("Failed to authenticate");
    }

    /// <summary>
    /// Results are only counted in the log and never stored, and an empty array is logged as an
    /// error.
    /// </summary>
    void ProcessLoadedAchievements(IAchievement[] achievements)
    {
        if (achievements.Length == 0)
        {
            Debug.Log("Error: no achievements found");
        }
        else
        {
            Debug.Log("Got " + achievements.Length + " achievements");
        }
    }

    void ProcessLoadedScores(IScore[] scores)
    {
        if (scores.Length == 0)
        {
            Debug.Log("Error: no scores found");
        }
        else
        {
            Debug.Log("Got " + scores.Length + " scores");
        }
    }

    public void UnlockAchievement(string achievementID)
    {
        // Progress is a percentage, so 100.0 marks the achievement as fully unlocked; the callback
        // only logs the outcome.
        Social.ReportProgress(achievementID, 100.0, (bool result) =>
        {
            if (result)
            {
                Debug.Log("Successfully reported achievement progress " + achievementID);
            }
            else
            {
                Debug.Log("Failed to report achievement " + achievementID);
            }
        });
    }

    public void UnlockAchievementTest()
    {
        Debug.Log("Golden Unit Uniform Achievement test");
    }

    /// <summary>
    /// Submits fixed values, 8 to the score leaderboard and 18 to the total leaderboard, to
    /// exercise ReportScore.
    /// </summary>
    public void ReportScoreTest()
    {
        ReportScore(8, leaderboardIDscore);
        ReportScore(18, leaderboardIDtotal);

        Debug.Log("Report Score test, score: 8, total: 18");
    }

    public void ReportScore(long score, string leaderboardID)
    {
        Debug.Log("Reporting score " + score + " on leaderboard " + leaderboardID);
        // The lambda captures score, so the logged "New Score" is the value that was submitted
        // whether or not the report succeeded.
        Social.ReportScore(score, leaderboardID, success =>
        {
            Debug.Log(success ? "Reported score successfully" : "Failed to report score");
            Debug.Log("New Score: " + score);
        });
    }

    public void ShowLeaderboard()
    {
        GameCenterPlatform.ShowLeaderboardUI(leaderboardIDscore, TimeScope.AllTime);
        // The counter only grows here and this class never resets it; a missing key starts the
        // count from the default of 0.
        ObscuredPrefs.SetInt("gamecenter_visits_this_session", ObscuredPrefs.GetInt("gamecenter_visits_this_session") + 1);
    }

    public void ShowAchievements()
    {
        Social.ShowAchievementsUI();

        ObscuredPrefs.SetInt("gamecenter_visits_this_session", ObscuredPrefs.GetInt("gamecenter_visits_this_session") + 1);
    }
}
