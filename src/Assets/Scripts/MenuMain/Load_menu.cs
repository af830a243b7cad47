/*
 * Loads the main menu scene and keeps this object alive across the load, then destroys it a second
 * after the menu is up.
 */
using UnityEngine;

public class Load_menu : MonoBehaviour
{
    public void Start()
    {
        DontDestroyOnLoad(this.gameObject);
        Application.LoadLevel("menu_main");
    }


    public void LateUpdate()
    {
        if (!Application.isLoadingLevel && Application.loadedLevelName == "menu_main")
        {
            Destroy(this.gameObject, 1.0f);
            // Disabling stops LateUpdate from scheduling Destroy again on later frames.
            enabled = false;
        }
    }
}
