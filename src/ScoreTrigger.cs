/*
 * When the player enters this trigger, sets the score and zombie-clearing flags and schedules the
 * steps that follow: the delivery item shows at 0.1 seconds and hides 2 seconds later, the coin
 * bonus pops up at 0.3 seconds, zombie clearing stops at 1 second and the parent object is
 * disabled at 4 seconds.
 */
using UnityEngine;

public class ScoreTrigger : MonoBehaviour 
{
	
	bool isReady = true;

	bool isPlay;

	GameController gameController;

	GameObject player;

	public GameObject deliveryItem;

	// Use this for initialization
	void Start () 
	{
	
		gameController = FindObjectOfType<GameController>();

		player = AppSettings.PlayerObject;


	}
	
	// Update is called once per frame
	void Update ()
	{

		float distance = Vector3.Distance (transform.position, Camera.main.transform.position);

		// isPlay latches once the camera comes within 18 units, so Play runs only once.
		if (distance < 18 && !isPlay) 
		{
			Play();
		}


	}


	void Play()
	{

		isPlay = true;

	}

	void OnTriggerEnter2D(Collider2D target)
	{

		if (target.tag == "Player" && isReady)
		{

			Debug.Log("SCORE collider enter");

			isReady = false;

			// isReady blocks repeat scoring for 3 seconds, so one pass through the trigger counts
			// once.
			Invoke("Ready", 3f);


			//PLAYER SCORED

			AppSettings.IsScore = true;
			AppSettings.DestroyLastLevelZombies = true;

			Invoke("StopDestroyingZombies",1f);

			Invoke("ShowCoinBonus", 0.3f);

			Invoke("DisableBG",4f);

			Invoke ("EnableDeliveryItem",0.1f);



		}
	}

	void DisableBG()
	{

		gameObject.transform.parent.gameObject.SetActive(false);

	}

	void EnableDeliveryItem()
	{
		deliveryItem.SetActive (true);

		Invoke ("DisableDeliveryItem",2f);

	}

	void DisableDeliveryItem()
	{

		deliveryItem.SetActive (false);

	}


	void StopDestroyingZombies()
	{
		AppSettings.DestroyLastLevelZombies = false;
	}


	void Ready()
	{
		isReady = true;

	}

	void ShowCoinBonus()
	{
		// The bonus text spawns 2 units above where the player stands 0.3 seconds after scoring.
		Vector3 pos = new Vector3(player.transform.position.x, player.transform.position.y+2f, player.transform.position.z);
		Instantiate(gameController.plusLevelPrefab, pos , Quaternion.identity);

	}







}
