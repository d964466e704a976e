/*
 * Moves the object every frame along a random direction fixed at Start, optionally adding a
 * gravity drift.
 */
using UnityEngine;

public class CFX_Demo_RandomDirectionTranslate : MonoBehaviour
{
    public float speed = 30f;
    public Vector3 baseDir = Vector3.zero;
    public Vector3 axis = Vector3.forward;
    public bool gravity;
 
    Vector3 dir;
    Transform this_transform;
 
    void Start()
    {
        dir = new Vector3(UnityEngine.Random.Range(0f,360f), UnityEngine.Random.Range(0f,360f), UnityEngine.Random.Range(0f,360f)).normalized;
        // Component-wise scaling by axis zeroes the other axes: the default forward axis keeps
        // only z, and baseDir is added afterwards.
        dir.Scale(axis);
        dir+= baseDir;
        this_transform = transform;
    }

    void Update()
    {
        this_transform.Translate (dir * speed * DT.dt);
        if (gravity)
            this_transform.Translate (Physics.gravity * DT.dt);
    }
}
