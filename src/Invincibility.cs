using UnityEngine;

public class Invincibility : MonoBehaviour {

	public bool blinking;

	const float BlinkInterval = 0.1f;

	SpriteRenderer sprite;
	float blinkTimer;

	void Start () {
		sprite = GetComponent<SpriteRenderer>();
	}

	/// <summary>
	/// While blinking the sprite turns off and on; afterwards it stays on.
	/// </summary>
	void Update () {
		if (blinking)
		{
			blinkTimer += Time.deltaTime;
			if (blinkTimer >= BlinkInterval)
			{
				blinkTimer = 0f;
				sprite.enabled = !sprite.enabled;
			}
		}
		else
		{
			blinkTimer = 0f;
			sprite.enabled = true;
		}
	}
}
