using UnityEngine;

public class StartLightBlinking : MonoBehaviour {
    SpriteRenderer renderer; 
    float t = 0;
    float seed;
	// Use this for initialization
	void Start () 
    {
        renderer = GetComponent<SpriteRenderer>();
        // The wait between blinks is random per light, so lights do not blink in sync.
        seed = Random.Range(0f, 3f);
	}
 
	// Update is called once per frame
	void Update () 
    {
        t = t + Time.deltaTime;
       
        if(t>seed)
        {
            // Resetting to -1 adds one second to every wait after the first.
            t = -1f;
            Blink();
        }
	}

    void Blink()
    {
        // Off, on, off, on around half the seed; with a seed under 0.2 the first delay is
        // negative.
        Invoke("TurnOffLight", seed/2-0.1f);
        Invoke("TurnOnLight", seed / 2);
        Invoke("TurnOffLight", seed / 2 + 0.1f);
        Invoke("TurnOnLight", 0.3f + seed / 2);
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
