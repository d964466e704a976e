/*
 * Spins the object about its up axis at a random per-instance speed and direction.
 */
using UnityEngine;

public class SeaportAnimation : MonoBehaviour {
    
    int dir;
    float RotationSpeed;
    Transform _tm;
    
    void Start ()
    {
        _tm = transform;
        RotationSpeed = Random.Range(1.5f, 2.75f);
        // Integer Range excludes the top value, giving -1 or 0; 0 becomes 1, so each direction has
        // even odds.
        dir = Random.Range(-1, 1);
        if (dir == 0) dir = 1;
    }
    
    void Update ()
    {
        _tm.RotateAround(_tm.up, dir * RotationSpeed * DT.dt);
    }
}
