using UnityEngine;

public class SpecialRenderOrder : MonoBehaviour {

  SpriteRenderer renderer;

	// Use this for initialization
	void Start () {
	
		renderer = GetComponent<SpriteRenderer> ();


	}
	
	// Update is called once per frame
	void Update () {
	
		if (SpecialController.IsSpecialEnabled) {
			// Drops behind other sprites while the special is active, and returns in front
			// otherwise.
			renderer.sortingOrder = -3;
		} else {
			renderer.sortingOrder = 3;
		}

	}
}
