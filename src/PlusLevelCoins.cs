using UnityEngine;

public class PlusLevelCoins : MonoBehaviour 
{

	TextMesh textMesh;

	// Use this for initialization
	void Start () 
	{
		textMesh = GetComponent<TextMesh>();
		// The bonus is 8 plus twice the current score; a score of 3 shows "+14".
		textMesh.text = "+" + (8+GameStats.CurrentScore*2).ToString();

	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
