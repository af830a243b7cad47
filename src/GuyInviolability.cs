/*
 * Blinks the player's body and hat while the guy is inviolable. StartBlink schedules MeshOff,
 * which hides both and schedules MeshOn. MeshOn shows them and schedules MeshOff again while
 * isInviolability holds. StopBlink sets a flag that makes any pending call return at once, and it
 * leaves both visible.
 */
using UnityEngine;

public class GuyInviolability : MonoBehaviour
{
    private SkinnedMeshRenderer mesh;
    private Guy guy;
    public MeshRenderer hat;
    public float blinkTime = 0.1f;
    private bool stopBlink;

    public void Start()
    {
        mesh = GetComponent<SkinnedMeshRenderer>();
        guy = GameObject.FindWithTag(Tags.GUY).GetComponent<Guy>();
    }

    public void StartBlink()
    {
        stopBlink = false;
        Invoke("MeshOff", blinkTime);
    }

    public void MeshOff()
    {
        if (stopBlink)
            return;

        mesh.enabled = false;
        hat.enabled = false;
        Invoke("MeshOn", blinkTime);
    }

    public void MeshOn()
    {
        if (stopBlink)
            return;

        mesh.enabled = true;
        hat.enabled = true;

        if (guy.isInviolability)
        {
            Invoke("MeshOff", blinkTime);
        }
    }

    public void StopBlink()
    {
        mesh.enabled = true;
        hat.enabled = true;
        stopBlink = true;
    }
}
