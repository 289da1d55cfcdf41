/*
 * Shows a countdown before a retry, ticking every 0.667 seconds with a beep that rises in pitch,
 * then sets the retry start flag and hides the retry canvas.
 */
using UnityEngine;

using UnityEngine.UI;

public class RestartCounter : MonoBehaviour {

	public GameObject retryAfterCanvas;

	int counter = 5;

	AudioSource countdown;

	Text text;

	bool stopCounting = false;

	// Use this for initialization
	void Start () 
	{
	
		AppSettings.IsRetryMenu = false;
		AppSettings.RetrySetup = true;

		CancelInvoke ();

		text = GetComponent<Text>();

		countdown = GetComponent<AudioSource>();

		InvokeRepeating ("UpdateCounter", 0f, 0.667f);

	}

	void UpdateCounter()
	{
		if( !stopCounting)
		{

				

				if(counter>0 && counter <4 && AppSettings.IsSoundEnabled)
				{
					countdown.pitch+= 0.25f;
					countdown.Play();
				}

				// Starting at 5, the ticks show 3, 3, 3, 2, 1, 0; beeps play on counter values 3,
				// 2 and 1, each 0.25 higher in pitch than the last.
				if(counter>3)
				{
					text.text = "3";
				}
				else
					text.text = counter.ToString();

				if(counter>=0)
				{
					counter--;
				}

				// The tick that shows 0 drops the counter to -1, which ends the countdown;
				// stopCounting then turns later repeats into no-ops.
				if(counter<0)
				{

					AppSettings.RetryStart = true;
					Debug.Log("restart = true");

					counter = 0;

					DisableRestartScreen();

					
				}
		}
	
	}


	void DisableRestartScreen()
	{

		retryAfterCanvas.SetActive(false);

		stopCounting = true;

	}


}
