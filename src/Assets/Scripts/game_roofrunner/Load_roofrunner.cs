/*
 * Loads the roof runner scene and keeps this object alive across the load, then destroys it a
 * second after that scene is up.
 */
using UnityEngine;

public class Load_roofrunner : MonoBehaviour
{
    public void Start()
    {
        DontDestroyOnLoad(this.gameObject);
        Application.LoadLevel("game_roofrunner");
    }


    public void LateUpdate()
    {
        if (!Application.isLoadingLevel && Application.loadedLevelName == "game_roofrunner")
        {
            Destroy(this.gameObject, 1.0f);
            // Disabling stops LateUpdate from scheduling Destroy again on later frames.
            enabled = false;
        }
    }
}
