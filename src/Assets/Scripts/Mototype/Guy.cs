/*
 * Keeps the guy's death flag: StopGame sets it and ignores its vector, and IsDie reads it.
 */
using UnityEngine;

public class Guy : MonoBehaviour
{
    public bool isInviolability = false;

    private bool isDie = false;

    public bool IsDie
    {
        get { return isDie; }
    }

    public void StopGame(Vector3 v)
    {
        isDie = true;
    }
}
