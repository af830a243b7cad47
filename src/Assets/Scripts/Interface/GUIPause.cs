/*
 * A pause overlay that starts off in Awake. Pause turns it on and sends PauseGame to every object.
 * Its Resume button sends UnPauseGame to them all and turns the overlay off again.
 */
using UnityEngine;

public class GUIPause : MonoBehaviour
{
    public Rect buttonResumePosition = new Rect(300, 200, 200, 80);

    public void Awake() { enabled = false; }

    public void Pause()
    {
        enabled = true;
        SendToAll("PauseGame");
    }

    public void OnGUI()
    {
        if (GUI.Button(buttonResumePosition, "Resume"))
        {
            SendToAll("UnPauseGame");
            enabled = false;
        }
    }

    private void SendToAll(string message)
    {
        foreach (GameObject g in FindObjectsOfType(typeof(GameObject)))
        {
            g.SendMessage(message, SendMessageOptions.DontRequireReceiver);
        }
    }
}
