/*
 * Plays a shake sound every two seconds while the piggy is active, and shows or hides the piggy
 * along with this component.
 */
using UnityEngine;

public class PiggyActive : MonoBehaviour
{


	public GameObject piggy;

	/// <summary>
	/// Starting at 0.27 makes the first sound come about 1.73 seconds after the piggy first shows.
	/// </summary>
	float piggyShakeTimer = 0.27f;
	float piggyShakeTime = 2;


	void Update ()
	{

		if (piggy.activeSelf)
		{


			piggyShakeTimer += Time.deltaTime;

			if(piggyShakeTimer>=piggyShakeTime)
			{
				SoundManagerScript.GetInstance().PlayPiggyShake();
				piggyShakeTimer = 0;
			}





		}



	}

	void OnEnable()
	{
		piggy.SetActive(true);
	}

	void OnDisable ()
	{
		piggy.SetActive(false);
	}


}
