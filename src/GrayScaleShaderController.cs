using UnityEngine;

public class GrayScaleShaderController : MonoBehaviour {

	public static bool desaturateBG;
	public static bool saturateBG;

	SpriteRenderer background;
	Color colour;

	void Start () {
		background = GetComponent<SpriteRenderer>();
		colour = background.color;
	}

	/// <summary>
	/// Each flag is taken once: the background turns gray for a special and back to its colour after.
	/// </summary>
	void Update () {
		if (desaturateBG)
		{
			desaturateBG = false;
			float gray = colour.grayscale;
			background.color = new Color(gray, gray, gray, colour.a);
		}
		if (saturateBG)
		{
			saturateBG = false;
			background.color = colour;
		}
	}
}
