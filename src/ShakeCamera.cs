/*
 * Shakes the camera by enabling the CameraShake object's Animator for half a second per Shake
 * call.
 */
using UnityEngine;

public class ShakeCamera : MonoBehaviour
{
    Animator cameraShake;
	// Use this for initialization
	void Start () {

        cameraShake = GameObject.Find("CameraShake").GetComponent<Animator>();

	}

    public void Shake() 
    {
        cameraShake.enabled = true;
        // Each call queues its own EndShake, so overlapping shakes stop early.
        Invoke("EndShake", 0.5f);    
    }

    private void EndShake() 
    {
        cameraShake.enabled = false;
    }
	
}
