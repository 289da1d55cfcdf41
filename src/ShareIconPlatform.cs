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
	/// The Android icon is used on every platform, sized to its sprite.
	/// </summary>
	void OnEnable()
	{

		icon.sprite = iconAndroid;

		icon.SetNativeSize();

	}



}
