using UnityEngine;

public class PickUpFirstLevel : MonoBehaviour {

	// Use this for initialization
	void Start () 
    {
        // The range covers a horizontal lane from -5 to 5; only x is randomised, keeping the
        // placed height.
        float xFirst = Random.Range(-5f, 5f);
        
        transform.position = new Vector3(xFirst, transform.position.y, transform.position.z);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
