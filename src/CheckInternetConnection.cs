/*
 * Keeps internetConnection true while the platform reports any network reachability.
 */
using UnityEngine;

public class CheckInternetConnection : MonoBehaviour {

	public bool internetConnection;

	void Awake () {
		Update();
	}

	void Update () {
		internetConnection = Application.internetReachability != NetworkReachability.NotReachable;
	}
}
