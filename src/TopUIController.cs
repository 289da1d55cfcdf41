using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class TopUIController : MonoBehaviour {

	/// <summary>
	/// An upgraded skin (saved by the shop's UpgradeHero) needs fewer pickups for its special.
	/// </summary>
	public void UpdateSpecialInfo()
	{
		SpecialController.IsPlayerUpgraded = ObscuredPrefs.GetBool("isUpgraded" + AppSettings.ActualPlayerSkin.ToString());
	}
}
