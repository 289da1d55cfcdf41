using UnityEngine;

using UnityEngine.UI;

public class ShareIconPlatform: MonoBehaviour 
{

	public Sprite iconAndroid;
	public Sprite iconIOS;

	Image icon;

	void Awake()
	{

		icon = GetComponent<Image>();

	}

	/// <summary>
	/// The icon of the platform the game runs on, sized to its sprite.
	/// </summary>
	void OnEnable()
	{

		icon.sprite = Application.platform == RuntimePlatform.IPhonePlayer ? iconIOS : iconAndroid;

		icon.SetNativeSize();

	}



}
