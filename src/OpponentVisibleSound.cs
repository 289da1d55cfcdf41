/*
 * Plays the zombie run-by sound whenever any camera starts rendering this object.
 */
using UnityEngine;

public class OpponentVisibleSound : MonoBehaviour {

	void OnBecameVisible(){
		SoundManagerScript.GetInstance().PlayZombieRunby();
	}
	
}
