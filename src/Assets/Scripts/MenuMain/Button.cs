/*
 * Holds one static flag, lockButtnos, which starts false.
 */
using UnityEngine;

public class Button : MonoBehaviour
{
    public static bool lockButtnos = false;
}
