/*
 * Polls SpecialController.SpecialMeter each frame and fires an animator trigger only when the
 * value changes. A value of 0 sets Idle, values 1 to 3 set PickUp1 to PickUp3, and any other value
 * changes nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpecialInfo : MonoBehaviour {

	public Image fill;

	public Animator specialAnimator;

	/// <summary>
	/// Starting at -1 forces a refresh on the first frame for any meter value of 0 or above.
	/// </summary>
	int lastMeterCount = -1;
	// Use this for initialization
	void Start () {
		specialAnimator.SetTrigger ("Idle");
	}
	
	// Update is called once per frame
	void Update () {
	
		if (SpecialController.SpecialMeter != lastMeterCount) {
			UpdateMeter();	
		}
		lastMeterCount = SpecialController.SpecialMeter;
	
	}

	public void UpdateMeter()
	{
		if (SpecialController.SpecialMeter == 0) {

			specialAnimator.SetTrigger("Idle");

			}
		else if (SpecialController.SpecialMeter == 1) {

			// Clears any pending Idle so it cannot fire after PickUp1.
			specialAnimator.ResetTrigger("Idle");
			specialAnimator.SetTrigger("PickUp1");

				}
		else if (SpecialController.SpecialMeter == 2) {

			specialAnimator.SetTrigger("PickUp2");

				}
		else if (SpecialController.SpecialMeter == 3 ) { 

			specialAnimator.SetTrigger("PickUp3");

				}

	}

}
