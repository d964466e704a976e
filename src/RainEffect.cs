/*
 * Keeps rain centred under the main camera: each frame every child is reset to 90 degrees about X,
 * and this object moves to the camera's X and Z at height zero.
 */
using UnityEngine;

public class RainEffect : MonoBehaviour
{
    private Transform cam;
    private Vector3 rain_90;
    private int childIndex;
    private Transform child;

    private void Awake()
    {
        rain_90 = new Vector3(90, 0, 0);
    }

    private void Start()
    {
        cam = Camera.main.transform;
    }

    private void Update()
    {
        childIndex = 0;
        while (childIndex < transform.childCount)
        {
            child = transform.GetChild(childIndex);
            child.localEulerAngles = rain_90;
            childIndex++;
        }
        transform.position = new Vector3(cam.position.x, 0, cam.position.z);
    }
}
