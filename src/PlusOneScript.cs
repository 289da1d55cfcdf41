using UnityEngine;

public class PlusOneScript : MonoBehaviour 
{

	// Use this for initialization
	void Start () 
	{
		// This removes the popup two seconds after it spawns, with no further cleanup needed.
		Destroy (gameObject, 2f);
	}
	

}
