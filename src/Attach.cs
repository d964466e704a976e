/*
 * Copies the position of the To transform onto this object every frame, in edit mode as well as in
 * play mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Attach : MonoBehaviour
{
    [SerializeField]
    private Transform To;

    Transform _this;
    void Start()
    {
        _this = transform;
    }

    void Update()
    {
        if(To)
        {
            _this.position = To.position;
        }
    }
}
