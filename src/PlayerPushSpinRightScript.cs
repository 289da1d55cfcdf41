/*
 * When an Enemy-tagged collider enters while the player runs and its Invincibility isn't blinking,
 * fires either the right push or right spin animation at random, followed by the zombie run-by
 * sound.
 */
using UnityEngine;

public class PlayerPushSpinRightScript : MonoBehaviour
{
	public Animator playerAnimator;

	public Animator opponenetAnimator;

	void OnTriggerEnter2D(Collider2D target)
	{
		if (transform.GetComponentInParent<Invincibility>().blinking)
			return;

		if (IsEnemy(target.tag) && IsRunAnimation())
		{

				// With integer Range(0, 10) giving 0 to 9, values 6 to 9 push (40%) and 0 to 5
				// spin (60%).
				if( UnityEngine.Random.Range(0, 10) > 5)
				{
						//push player

						playerAnimator.SetTrigger("PushRight");

				}
				else
				{
						//spin player

						playerAnimator.SetTrigger("SpinRight");

				}

				SoundManagerScript.GetInstance().PlayZombieRunby();

		}

	}

	static bool IsEnemy(string tag)
	{

			return tag == "Enemy";


	}

	bool IsRunAnimation()
	{

			return playerAnimator.GetCurrentAnimatorStateInfo(0).IsName("PlayerRunAnimation");


	}


}
