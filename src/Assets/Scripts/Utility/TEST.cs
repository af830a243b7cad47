/*
 * Turns on this object's renderer at start; Update does nothing.
 */
using UnityEngine;

public class TEST : MonoBehaviour
{
    public GameObject g;

	void Start()
	{
		renderer.enabled = true;
	}

    void Update()
    {
    }
}
