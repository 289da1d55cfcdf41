/*
 * When the player enters, this spawns specialItem ahead at a random x, then moves the trigger up
 * by specialFrequency.
 */
using UnityEngine;

public class SpecialSpawner : MonoBehaviour {
	public GameObject specialItem;
	public float specialFrequency;
	
	void OnTriggerEnter2D(Collider2D other){
		
		if (other.tag=="Player")
		{
			
			Debug.Log("Collision player special spawner");
			float xMovement = Random.Range(-5f,5f);
		 	// The random x also shifts y: at y=10 with a frequency of 20, an x of -3 gives a y of
		 	// 27.
		 	float newY = transform.position.y + specialFrequency + xMovement;
			Vector3 specialItemPosition = new Vector3 (xMovement, newY, transform.position.z);
			
			Instantiate(specialItem , specialItemPosition ,Quaternion.identity);
			
			transform.Translate(0,specialFrequency,0);
		
		}
		
	}
	
}
