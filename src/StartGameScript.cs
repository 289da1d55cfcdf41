/*
 * Starts a run from the menu: StartGame bumps the saved play counters, hides the play button,
 * starts the camera and character animations, hides the menu, and hands control back 0.15 s later
 * through AppSettings.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;
using CodeStage.AntiCheat.ObscuredTypes;

public class StartGameScript : MonoBehaviour, IEventSystemHandler
{
	public GameObject playButton;
	private Animator animator;

	// The current skin's animator; the shown skin changes on the menu.
	private Animator player { get { return AppSettings.PlayerObject.GetComponent<Animator>(); } }

	public float safetyTime = 1.0f;
	public bool IsRandomAnimationEnabled = false;

	void Start()
	{
		animator = this.GetComponent<Animator>();
		if (IsRandomAnimationEnabled == true)
		{
			StartCoroutine("RandomAnimations");
		}
	}
	
	
	private IEnumerator RandomAnimations()
	{
		// While on the menu the current skin spins every 10 s; the loop ends once a game starts or
		// the level restarts.
		while (AppSettings.IsGameStarted == false && AppSettings.IsLevelRestarted == false)
		{
			player.SetTrigger("SpecialSpin");
			yield return new WaitForSeconds(10.0f);
		}
	}

	public void StartGame()
	{
		SoundManagerScript.GetInstance().PlayCharacterStart();

		ObscuredPrefs.SetInt("gamesplayed", ObscuredPrefs.GetInt("gamesplayed") + 1);
		ObscuredPrefs.SetInt("games_this_session", ObscuredPrefs.GetInt("games_this_session") + 1);
		ObscuredPrefs.SetInt("gamesToRate", ObscuredPrefs.GetInt("gamesToRate") + 1);
		// Per-skin play count; once above 0 the shop stops showing that character's new badge.
		ObscuredPrefs.SetInt("played_as_" + AppSettings.ActualPlayerSkin, ObscuredPrefs.GetInt("played_as_" + AppSettings.ActualPlayerSkin) + 1);

		if (playButton) { playButton.SetActive (false); }

		Invoke("TurnOnControl", 0.15f);

		AppSettings.IsGameStarted = true;

		// The camera intro and the menu fade run only on a first start, not on a restart.
		if (AppSettings.IsLevelRestarted == false)
		{
			Camera.main.GetComponent<Animator> ().SetTrigger ("RunGame");
		}
		player.SetTrigger("StartRun");

		FadeMenu();
	}

	void TurnOnControl()
	{
		AppSettings.TurnOnControl();
	}

	public void FadeMenu()
	{

		if (AppSettings.IsLevelRestarted == false)
		{
			animator.SetTrigger("HideMenu");
		}
	}

	public void DisableObject()
	{
		this.gameObject.SetActive(false);
	}
}
