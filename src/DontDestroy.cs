/*
 * Keeps the first instance's GameObject alive across scene loads and destroys any later GameObject
 * carrying this component before it registers, so one copy survives.
 */
using UnityEngine;

public class DontDestroy : MonoBehaviour {

    private static DontDestroy instance = null;

    public static DontDestroy Instance
    {
        get
        {
            return instance;
        }
    }

    private void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(this.gameObject);
            return;
        }
        else
        {
            instance = this;
        }
        DontDestroyOnLoad(this.gameObject);
    }
}
