using UnityEngine;

//Auto rotate the object at a constant speed.
public class CFX2_AutoRotate : MonoBehaviour
{
    /// <summary>
    /// Euler degrees, scaled by DT.dt each frame and applied in local space.
    /// </summary>
    public Vector3 speed = new Vector3(0,40,0);

    void Start()
    {
    }
    void Update()
    {
        transform.Rotate(speed * DT.dt);
    }
}
