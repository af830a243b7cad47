/*
 * Swings or spins the object's direct children around its position in the XY plane without turning
 * the object itself. Start records each child's distance and starting world position. Each
 * LateUpdate rotates every child's direction from the parent about the Z axis and puts the child
 * back at its recorded distance. The phase mDAngle either grows at angle degrees per second for a
 * full spin or drives a sine swing between -angle and +angle.
 */
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("Scripts/FX/FX_Pendulum")]
public class Pendulum : MonoBehaviour
{
	public float speedToPendulum = 1f;

	private float mDAngle;
    private float mSpeed;
    private Quaternion mFromAngle;
    private Quaternion mToAngle;
    
	public bool rotation = false;
	public float angle;
	public bool linearMove = false;

    private class ChildRays
    {
        public float ray;
        public Vector3 firstPos;
        public Transform transform;

        public ChildRays(float r, Vector3 fp, Transform t) { ray = r; firstPos = fp; transform = t; }
    }

    private List<ChildRays> mChildRays = new List<ChildRays>();
    private List<Vector3> mChildFirstPos = new List<Vector3>();

    public void PauseGame() { enabled = false; }
    public void UnPauseGame() { enabled = true; }

    void Start()
    {
        mDAngle = 0.0f;
        mFromAngle = Quaternion.Euler(0, 0, -angle);
        mToAngle = Quaternion.Euler(0, 0, angle);
        // One swing cycle lasts 360 / mSpeed seconds, which is speedToPendulum * 4; e.g. 1 gives
        // 90 degrees per second and a 4 second cycle.
        mSpeed = 360.0f / (speedToPendulum * 4.0f);

        mChildFirstPos.Clear();
        mChildRays.Clear();

        Vector3 zero = transform.position;

        foreach (Transform child in transform)
        {
            // Only children present at Start are recorded and moved.
            mChildRays.Add(new ChildRays((child.position - zero).magnitude, child.position, child)); 
            mChildFirstPos.Add(child.position - zero);
        }
    }

    void LateUpdate()
    {
        if (rotation)
        {
            Quaternion q = Quaternion.Euler(0.0f, 0.0f, mDAngle);

            Vector3 zero = transform.position;

            foreach (ChildRays child in mChildRays)
            {
                Vector3 rayTransform = child.firstPos - zero;
                rayTransform = q * rayTransform.normalized * child.ray;

                child.transform.position = zero + rayTransform;
            }

            mDAngle += angle * Time.deltaTime;
            if (mDAngle > 360.0f) { mDAngle -= 360.0f; }
            else if (mDAngle < -360.0f) { mDAngle += 360.0f; }
        }
        else
        {
            // Maps the sine of the phase to 0..1, so phase 0 gives 0.5, halfway between -angle and
            // +angle, which is no rotation, and the children start at their original places.
            float limit = (1.0f + Mathf.Sin(Mathf.PI / 180.0f * mDAngle)) / 2.0f;
            Quaternion q = Quaternion.Lerp(mFromAngle, mToAngle, limit);

            Vector3 zero = transform.position;

            foreach (ChildRays child in mChildRays)
            {
                Vector3 rayTransform = child.firstPos - zero;
                rayTransform = q * rayTransform.normalized * child.ray;

                child.transform.position = zero + rayTransform;
            }

            mDAngle += mSpeed * Time.deltaTime;
            if (mDAngle > 360.0f) { mDAngle -= 360.0f; }
            else if (mDAngle < -360.0f) { mDAngle += 360.0f; }
        }
    }
}
