using UnityEngine;

public class CameraZFix : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

        // Resets a camera z that has run off past -1000 back to -10.
        if (gameObject.transform.position.z < -1000f)
        {
            gameObject.transform.position = new Vector3(transform.position.x, transform.position.y, -10f);
        }
	}
}
