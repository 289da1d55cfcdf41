/*
 * Scrolls menu background fragments downward at 5 units per second and wraps each back up. Once a
 * game starts it places the gate above the last wrapped fragment and disables itself 5 s later.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class StartingLoop : MonoBehaviour {

	public GameObject[] fragments;
	public GameObject gate;
	private int topFrag;

	private float speed = 5.0f;

	void Start()
	{
		// Takes control away 0.1 s after start; StartGameScript gives it back.
		Invoke("DisableControl", 0.1f);
	}

	void Update () {
	

		for (int i=0; i < fragments.Length; i++)
		{
			if (AppSettings.IsGameStarted == true)
			{
				gate.transform.localPosition = new Vector3(0.0f, fragments[topFrag].transform.localPosition.y + 5.7f, -0.1f);
				Invoke("DisableItself", 5.0f);
				return;
			}

			fragments[i].transform.localPosition = new Vector3(0.0f , fragments[i].transform.localPosition.y - (speed * Time.deltaTime), 0.0f);

			// Fragments passing -17.9 jump up 33.6, and topFrag records the last one moved.
			if (fragments[i].transform.localPosition.y <= -17.9f)
			{
				fragments[i].transform.localPosition = new Vector3(0.0f , fragments[i].transform.localPosition.y + 33.6f, 0.0f);
				topFrag = i;
			}

		}
	}

	void DisableItself()
	{
		this.gameObject.SetActive(false);
	}

	void DisableControl()
	{
		AppSettings.TurnOffControl();
	}
}
