using UnityEngine;

public class DeliveryItem : MonoBehaviour {

	// Use this for initialization
	void OnEnable () {
	    

        // Snaps to the player's current position every time the object is re-enabled, so it suits
        // pooled reuse; the player object must already exist.
        transform.position = AppSettings.PlayerObject.transform.position;

	}

}
