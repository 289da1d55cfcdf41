/*
 * Instantiates one character per prefab into a pool and keeps exactly one active as the current
 * skin. ShowNext and ShowPrevious cycle through the pool with wraparound, and SelectSkin jumps to
 * an index and saves it under "currentSkin". Every switch publishes the active object, its
 * controller and the skin index to AppSettings, then refreshes the top UI. Awake must run before
 * Start, because Start's first ShowNext relies on the index Awake derives from the saved skin.
 */
using UnityEngine;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class PlayerSpawnerScript : MonoBehaviour {

    public float SpawnPosition = -22.18f;

    private static PlayerSpawnerScript instance;

    /// <summary>
    /// One prefab per skin; array order defines the skin indices used everywhere below.
    /// </summary>
    public GameObject[] pooledTypes;

    public List<GameObject> pooledObjects;

    /// <summary>
    /// Index into pooledObjects of the shown character; it is -1 only before the first ShowNext.
    /// </summary>
    public int actualPlayer = -1;

    public TopUIController topUIController;

    void Awake()
    {
        // Each Awake overwrites the static, so GetInstance returns the most recently awakened
        // spawner.
        instance = this;

        // Sets capacity only; the list still starts empty.
        pooledObjects = new List<GameObject>(AppSettings.CharactersAmount);

        // Stored one lower because Start's ShowNext increments first: a saved 2 becomes 1 and then
        // 2 again, while a saved 0 becomes -1 and then 0.
        actualPlayer = ObscuredPrefs.GetInt("currentSkin") - 1;
    }

    // Use this for initialization
    void Start()
    {
        foreach (GameObject objToPool in pooledTypes)
        {
            GameObject obj = GameObject.Instantiate(objToPool);

            obj.transform.position = new Vector3(0, SpawnPosition, -1f);

            obj.SetActive(false);

            // Every pooled character starts inactive with its controller disabled.
            obj.GetComponent<PlayerControllerScript>().enabled = false;

            pooledObjects.Add(obj);
        }

        ShowNext();

        // On a restarted level with a score of 0, the shown character starts higher, at y 55.5.
        if (AppSettings.IsLevelRestarted && GameStats.CurrentScore.GetDecrypted() == 0)
        {
            AppSettings.PlayerObject.transform.position = new Vector3(0f, 55.5f, -1f);
        }
    }

    public void SelectSkin(int skinID)
    {
        // Reselecting the current skin does nothing, so nothing is saved and the UI is not
        // refreshed.
        if (skinID == actualPlayer)
        {
            return;
        }
        foreach (GameObject obj in pooledObjects)
        {
            obj.SetActive(false);
        }

        if (actualPlayer + 1 > pooledObjects.Count - 1)
        {
            actualPlayer = -1;
        }

        actualPlayer = skinID;

        Debug.Log("changing skin to = " + actualPlayer);

        // skinID must be a valid pool index; the List indexer throws for anything else.
        pooledObjects[actualPlayer].SetActive(true);

        AppSettings.PlayerObject = pooledObjects[actualPlayer];

        AppSettings.playerController = AppSettings.PlayerObject.GetComponent<PlayerControllerScript>();

        AppSettings.ActualPlayerSkin = actualPlayer;

        // In this class only SelectSkin saves the skin; Awake subtracts one from this value on the
        // next load.
        ObscuredPrefs.SetInt("currentSkin", actualPlayer);

        topUIController.UpdateSpecialInfo();
    }

    void Update()
    {
    }

    public static PlayerSpawnerScript GetInstance()
    {
        return instance;
    }

    public void ShowNext()
    {
        foreach (GameObject obj in pooledObjects)
        {
            obj.SetActive(false);
        }
        // Without unlockall the cycle covers every index; with it the cycle stops at Count - 2.
        // With 5 entries and actualPlayer at 3, the unlockall branch wraps to 0 and index 4 is
        // never shown.
        if(ObscuredPrefs.GetBool("unlockall") == false)
        {
            if (actualPlayer + 1 > pooledObjects.Count - 1)
            {
                actualPlayer = -1;
            }
        }
        else
        {
            if (actualPlayer + 1 > pooledObjects.Count - 2)
            {
                actualPlayer = -1;
            }
        }

        

        actualPlayer++;    

        pooledObjects[actualPlayer].SetActive(true);
        // Only ShowNext re-enables the Animator of the character it shows.
        pooledObjects[actualPlayer].GetComponent<Animator>().enabled = true;

        AppSettings.PlayerObject = pooledObjects[actualPlayer];
        AppSettings.playerController = AppSettings.PlayerObject.GetComponent<PlayerControllerScript>();

        AppSettings.ActualPlayerSkin = actualPlayer;

        topUIController.UpdateSpecialInfo();
    }

    public void ShowPrevious()
    {
        foreach (GameObject obj in pooledObjects)
        {
            obj.SetActive(false);
        }

        // Mirrors ShowNext's wrap: from index 0 with 5 entries, it moves to 4 without unlockall
        // and to 3 with it.
        if (ObscuredPrefs.GetBool("unlockall") == false)
        {
          if (actualPlayer - 1 < 0)
            {
                actualPlayer =  pooledObjects.Count;
            }
        }
        else
        {
            if (actualPlayer - 1 < 0)
            {
                actualPlayer = pooledObjects.Count - 1;
            }
        }

        

        actualPlayer--;

        pooledObjects[actualPlayer].SetActive(true);
        AppSettings.PlayerObject = pooledObjects[actualPlayer];

        AppSettings.playerController = AppSettings.PlayerObject.GetComponent<PlayerControllerScript>();

        AppSettings.ActualPlayerSkin = actualPlayer;

        topUIController.UpdateSpecialInfo();
    }
}
