/*
 * Moves the object back and forth along x, y or both. Awake disables the component, so Update runs
 * only after it is re-enabled (as UnPauseGame does), and Init must run first because Update relies
 * on tForm and the values Init derives. With lineMove set, Init builds a constant velocity and a
 * midpoint, and Update reverses the velocity whenever the object gets too far from it. Otherwise
 * Update places the object at a centre plus a cosine offset, with alfa as the phase in degrees.
 */
using UnityEngine;

[AddComponentMenu("Scripts/FX/FX_LineMover")]
public class FX_LineMover : MonoBehaviour 
{
	public DirectMove direct = DirectMove.horizontal;
    public float speed;
    public float dystans;
    public float sleepTime = 0f;
	public bool lineMove = false;

    private Vector3 firstPosition;
    private Vector3 startPosition;
    private float alfa = 0.0f;

    private Vector3 currentSpeed;
    private Vector3 lineMoveSpeed;

    private static readonly float toRadians = Mathf.PI / 180.0f;

    public Vector3 GetCurrentSpeed() { return currentSpeed; }
    
	public enum DirectMove
    {
        horizontal,
        vertical,
        both,
    }

    private Transform tForm;
    private Vector3 lineStartPos;
    private float lineDystans;

    public void PauseGame() { enabled = false; }
    
	public void UnPauseGame() { enabled = true; }

	public void Awake() { enabled = false; }

    public void Init()
    {
        tForm = transform;
        startPosition = tForm.position;
        firstPosition = tForm.position;
        lineStartPos = tForm.position;

		float tDistance = 0;
        float tHalfWayPosition = 0;

        if (lineMove)
        {
            // Used as a per-second velocity on each chosen axis and applied through Translate,
            // which works in local space.
            tDistance = (dystans / speed);

            switch (direct)
            {
                case DirectMove.horizontal: lineMoveSpeed = new Vector3(tDistance, 0f, 0f); break;
                case DirectMove.vertical: lineMoveSpeed = new Vector3(0, tDistance, 0f); break;
                case DirectMove.both: lineMoveSpeed = new Vector3(tDistance, tDistance, 0f); break;
            }

            // Example: dystans 4, speed 2, horizontal gives velocity (2,0,0), midpoint x+2 and
            // lineDystans 2, so the object shuttles between x and x+4.
            float sign = (speed > 0.0f) ? 0.5f : -0.5f;
            tHalfWayPosition = dystans * sign;

            lineStartPos.x += ((direct == DirectMove.horizontal) || (direct == DirectMove.both)) ? tHalfWayPosition : 0;
            lineStartPos.y += ((direct == DirectMove.vertical) || (direct == DirectMove.both)) ? tHalfWayPosition : 0;

            lineDystans = (startPosition - lineStartPos).magnitude;
        }
        else
        {
            // Example: dystans 4, speed 90 give alfa 180 and dystans 2; the centre below moves to
            // x+2 and cos(180) puts the object at x, so it starts where placed and swings to x+4
            // every 4 seconds.
            if (speed > 0.0f) { alfa += 180.0f; }
            dystans *= 0.5f;
        }

        float sign2 = (speed > 0.0f) ? 1 : -1;
        float halfWay = dystans * sign2;

        firstPosition.x += ((direct == DirectMove.horizontal) || (direct == DirectMove.both)) ? halfWay : 0;
        firstPosition.y += ((direct == DirectMove.vertical) || (direct == DirectMove.both)) ? halfWay : 0;
    }

    public void Update()
    {
        if (sleepTime > 0)
        {
            sleepTime -= Time.deltaTime;
            return;
        }
		
        if (lineMove == true)
        {
            tForm.Translate(lineMoveSpeed * Time.deltaTime);

            float dys = (tForm.position - lineStartPos).magnitude;

            if (dys >= lineDystans)
            {
                lineMoveSpeed *= -1.0f;
            }
        }
        else
        {
            float toAdd = Mathf.Cos(toRadians * alfa) * dystans;

            Vector3 sinX = new Vector3()
            {
                x = ((direct == DirectMove.horizontal) || (direct == DirectMove.both)) ? toAdd : 0,
                y = ((direct == DirectMove.vertical) || (direct == DirectMove.both)) ? toAdd : 0,
                z = 0,
            };

            Vector3 newPosition = firstPosition + sinX;
            // GetCurrentSpeed returns this offset from the centre, not a rate.
            currentSpeed = sinX;

            transform.position = newPosition;

            alfa += speed * Time.deltaTime;
            if (alfa > 360.0f) { alfa -= 360.0f; }
            else if (alfa < -360.0f) { alfa += 360.0f; }
        }
    }
}
