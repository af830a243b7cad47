/*
 * Loads the splatter scene and keeps this object alive across the load, then destroys it a second
 * after that scene is up.
 */
using UnityEngine;

public class Load_splatter : MonoBehaviour
{
    public void Start()
    {
        DontDestroyOnLoad(this.gameObject);
        Application.LoadLevel("game_splatter");
    }


    public void LateUpdate()
    {
        if (!Application.isLoadingLevel && Application.loadedLevelName == "game_splatter")
        {
            Destroy(this.gameObject, 1.0f);
            // Disabling stops LateUpdate from scheduling Destroy again on later frames.
            enabled = false;
        }
    }
}
