using UnityEngine;

/// <summary>
/// Both callbacks are empty, so attaching this script changes nothing at runtime.
/// </summary>
public class NewBehaviourScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
