using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class MDIAP : MonoBehaviour {

	/// <summary>
	/// Buys a character from the store; once paid, the character whose number ends the product id
	/// is saved as unlocked and the shop redraws.
	/// </summary>
	public void BuyCharacter(string productId)
	{
		if (!AppStore.Purchase(productId))
		{
			Debug.Log("purchase not completed: " + productId);
			return;
		}

		string character = productId.Substring(productId.LastIndexOf("character") + "character".Length);
		ObscuredPrefs.SetBool(character, true);
		ObscuredPrefs.Save();

		AppSettings.RefreshShop = true;
	}
}
