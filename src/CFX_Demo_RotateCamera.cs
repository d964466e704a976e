/*
 * Orbits the object around rotationCenter while the static rotating flag, shared by every
 * instance, is true.
 */
using UnityEngine;

public class CFX_Demo_RotateCamera : MonoBehaviour
{
    public Transform rotationCenter;
    public static bool rotating = true;
    public float speed = 30f;
 
    void Update()
    {
        if (rotating)
            transform.RotateAround(rotationCenter.position, DT.up, speed * DT.dt);
    }
}
