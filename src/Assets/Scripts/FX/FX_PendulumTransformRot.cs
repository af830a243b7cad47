/*
 * Rocks or spins this object about its local Z axis by setting localRotation each frame, which
 * carries its children with it. With rotation set, the angle grows by angle degrees per second.
 * Otherwise a sine of the phase eases it between -angle and +angle, one full cycle every
 * speedToPendulum * 4 seconds.
 */
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("Scripts/FX/FX_PendulumTransformRot")]
public class PendulumTransformRot : MonoBehaviour
{
	public float speedToPendulum = 1f;

	private float mDAngle;
    private float mSpeed;
    private Quaternion mFromAngle;
    private Quaternion mToAngle;
    
	public bool rotation = false;
	public float angle;
	public bool linearMove = false;

    
    private List<Vector3> mChildFirstPos = new List<Vector3>();

    public void PauseGame() { enabled = false; }
    public void UnPauseGame() { enabled = true; }

    void Start()
    {
        mDAngle = 0.0f;
        mFromAngle = Quaternion.Euler(0, 0, -angle);
        mToAngle = Quaternion.Euler(0, 0, angle);
        mSpeed = 360.0f / (speedToPendulum * 4.0f);

        mChildFirstPos.Clear();

        Vector3 zero = transform.position;

        foreach (Transform child in transform)
        {
            mChildFirstPos.Add(zero - child.position);
        }
    }

    void LateUpdate()
    {
        if (rotation)
        {
            Quaternion q = Quaternion.Euler(0, 0, mDAngle);

            // Replaces the whole local rotation each frame, so any X or Y tilt is lost.
            transform.localRotation = q;

            mDAngle += angle * Time.deltaTime;
            if (mDAngle > 360.0f) { mDAngle -= 360.0f; }
            else if (mDAngle < -360.0f) { mDAngle += 360.0f; }
        }
        else
        {
            // At phase 0 this is 0.5, so the swing starts from the midpoint.
            float limit = (1.0f + Mathf.Sin(Mathf.PI / 180.0f * mDAngle)) / 2.0f;
            Quaternion q = Quaternion.Lerp(mFromAngle, mToAngle, limit);

            transform.localRotation = q;

            mDAngle += mSpeed * Time.deltaTime;
            if (mDAngle > 360.0f) { mDAngle -= 360.0f; }
            else if (mDAngle < -360.0f) { mDAngle += 360.0f; }
        }
    }
}
