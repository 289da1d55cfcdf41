using UnityEngine;

public class BoingCoins : MonoBehaviour {

	// Divides the coin sound's pitch.
	public static int Boing = 1;
}
