/*
 * Loads the runner scene and keeps this object alive across the load, then destroys it a second
 * after that scene is up.
 */
using UnityEngine;

public class Load : MonoBehaviour
{
    public void Start()
    {
        DontDestroyOnLoad(this.gameObject);
        Application.LoadLevel("game_runner");
    }


    public void LateUpdate()
    {
        if (!Application.isLoadingLevel && Application.loadedLevelName == "game_runner")
        {
            Destroy(this.gameObject, 1.0f);
            // Disabling stops LateUpdate from scheduling Destroy again on later frames.
            enabled = false;
        }
    }
}
