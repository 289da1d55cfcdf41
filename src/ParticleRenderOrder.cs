using UnityEngine;

/// <summary>
/// Runs in the editor too, so the sorting change is visible without entering play mode.
/// </summary>
[ExecuteInEditMode]
public class ParticleRenderOrder : MonoBehaviour {

	// Use this for initialization
	void Start () {
		particleSystem.renderer.sortingLayerName = "Default";
		// Order 5 draws these particles above sprites in the same layer with a lower order, such
		// as the special sprite's 3.
		particleSystem.renderer.sortingOrder = 5 ;
	}
	
	// Update is called once per frame
	void Update () {
	}
}
