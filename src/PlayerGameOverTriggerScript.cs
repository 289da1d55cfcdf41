using UnityEngine;

public class PlayerGameOverTriggerScript : MonoBehaviour {

	// Set by PlayerControllerScript during a special move and for a while after it.
	public bool isInvincible;
}
