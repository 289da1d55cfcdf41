/*
 * Right-side twin of the left hit check: an Enemy-tagged collider entering while the player runs
 * and isn't blinking fires HitRight and plays the zombie run-by sound.
 */
using UnityEngine;

public class PlayerHitRightScript : MonoBehaviour 
{
	public Animator playerAnimator;

	void OnTriggerEnter2D(Collider2D target)
	{
		if (transform.GetComponentInParent<Invincibility>().blinking)
			return;

		if (IsEnemy(target.tag) && IsRunAnimation())
		{

			playerAnimator.SetTrigger("HitRight");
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
