/*
 * Moves the player up each frame once the game has started, and holds it in place while it
 * overlaps a Gate-tagged trigger.
 */
using UnityEngine;

public class PlayerIdleMoveScript: MonoBehaviour 
{

	public float speed;
	public float baseSpeed;

	bool gateCollision;

	void Start ()
	{

		baseSpeed = speed;

	}



	void Update () 
	{

		if (AppSettings.IsGameStarted && !gateCollision)
		{
			if (SpecialController.IsSpecialEnabled)
			{
				// During a special the move uses world up, so the object's rotation is ignored;
				// otherwise Translate follows the object's own up axis.
				this.transform.Translate(Vector3.up * Time.deltaTime * speed, Space.World);
			}
			else
			{
				this.transform.Translate(Vector3.up * Time.deltaTime * speed);
			}
		}
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		if(other.tag == "Gate")
		{
			gateCollision = true;
		}
	}

	void OnTriggerExit2D(Collider2D other)
	{
		if(other.tag == "Gate")
		{
			gateCollision = false;
		}
	}

}
