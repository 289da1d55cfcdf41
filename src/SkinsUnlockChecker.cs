/*
 * Declares a date and an expiredInfo panel reference; Start is empty.
 */
using UnityEngine;
using System;

public class SkinsUnlockChecker : MonoBehaviour {
	DateTime blockDate;
	public GameObject expiredInfo;

	void Start(){
	}
}
