using UnityEngine;

public class GameController : MonoBehaviour {

	public GameObject plusLevelPrefab;

	/// <summary>
	/// Takes a touchdown raised by ScoreTrigger or ShowScore: one point, the score sound and the
	/// weather that goes with the new score.
	/// </summary>
	void Update () {
		if (AppSettings.IsScore)
		{
			AppSettings.IsScore = false;
			GameStats.CurrentScore++;
			SoundManagerScript.GetInstance().PlayScore();
			SoundManagerScript.GetInstance().ChangeWeatherSound();
		}
	}
}
