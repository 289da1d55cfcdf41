using UnityEngine;

/// <summary>
/// Game state shared between the scripts.
/// </summary>
public static class AppSettings
{
	public static GameObject PlayerObject;
	public static PlayerControllerScript playerController;

	public static bool IsGameStarted;
	public static bool IsLevelRestarted;
	public static bool IsScore;
	public static bool DestroyLastLevelZombies;
	public static bool IsRetryMenu;
	public static bool RetrySetup;
	public static bool RetryStart;
	public static bool IsSoundEnabled;
	public static bool IsMusicEnabled;
	public static bool IsGamePaused;
	public static bool RefreshShop;

	// How far above the finger the player follows; PlayerControllerScript starts with 3.
	public static float FingerDistAmount = 3f;

	public static int ActualPlayerSkin;
	public static int CharactersAmount = 31;

	public static void TurnOnControl()
	{
		playerController.enabled = true;
	}

	public static void TurnOffControl()
	{
		playerController.enabled = false;
	}
}
