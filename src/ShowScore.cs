/*
 * When a Touchdown collider enters, this sets the score flag, briefly raises the global
 * zombie-clearing flag, and spawns a level bonus. isReady blocks repeat touchdowns for three
 * seconds, and timed Invoke calls reset each flag.
 */
using UnityEngine;

public class ShowScore : MonoBehaviour {
	GameController gameController;
	
	private bool isReady = true;
    // Use this for initialization
	void Start () {

		gameController = FindObjectOfType<GameController>();
	}
    void OnTriggerEnter2D(Collider2D target){
		
		if (target.tag=="Touchdown"&&isReady)
		{
			Debug.Log("SCORE collider enter");
			isReady = false;
			Invoke("Ready", 3f);
			
			AppSettings.IsScore = true;
			
			//destroy zombies from last level
			
			    AppSettings.DestroyLastLevelZombies = true;
				Invoke("StopDestroyingZombies", 1f);
				
				Invoke("ShowCoinBonus",0.3f);
		
		}
		
		
	}
	
	void ShowCoinBonus(){
		
		// The bonus appears two units above wherever this object is when the 0.3-second delay
		// ends.
		Vector3 BonusForLevelPosition = new Vector3 (gameObject.transform.position.x,gameObject.transform.position.y + 2f,  gameObject.transform.position.z);
		Instantiate(gameController.plusLevelPrefab, BonusForLevelPosition ,Quaternion.identity);
	}
	
	
	//stop destroying zombies
	
	void StopDestroyingZombies(){
		
		AppSettings.DestroyLastLevelZombies = false;
	}
	
	// ready
	
	void Ready(){
		
		isReady = true;
	}
	
}
