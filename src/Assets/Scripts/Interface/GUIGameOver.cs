/*
 * Shows a "Game over" label; Awake hides it, and a GameOver message turns it on.
 */
using UnityEngine;

public class GUIGameOver : MonoBehaviour
{
    public Rect txtPos = new Rect(300, 200, 200, 80);

    public void Awake() { enabled = false; }

    public void GameOver() { enabled = true; }

    public void OnGUI()
    {
        GUI.Label(txtPos, "Game over");
    }
}
