using UnityEngine;

public class StartLightBlinking : MonoBehaviour {
    SpriteRenderer renderer; 
    float t = 0;
    float blinkWait;
	// Use this for initialization
	void Start () 
    {
        renderer = GetComponent<SpriteRenderer>();
        // The wait between blinks is random per light, so lights do not blink in sync.
        blinkWait = Random.Range(0f, 3f);
	}
 
	// Update is called once per frame
	void Update () 
    {
        t = t + Time.deltaTime;
       
        if(t>blinkWait)
        {
            // Resetting to -1 adds one second to every wait after the first.
            t = -1f;
            Blink();
        }
	}

    void Blink()
    {
        // Off, on, off, on around half the wait; with a wait under 0.2 the first delay is
        // negative.
        Invoke("TurnOffLight", blinkWait/2-0.1f);
        Invoke("TurnOnLight", blinkWait / 2);
        Invoke("TurnOffLight", blinkWait / 2 + 0.1f);
        Invoke("TurnOnLight", 0.3f + blinkWait / 2);
    }

    void TurnOffLight()
    {
        renderer.enabled = false;
    }

    void TurnOnLight()
    {
        renderer.enabled = true;
    }
}
