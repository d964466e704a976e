/*
 * Destroys its own game object in the first frame it has no child transforms.
 */
using UnityEngine;

public class CFX_AutodestructWhenNoChildren : MonoBehaviour
{
    void Update()
    {
        if (transform.GetChildCount () == 0)
            Destroy(gameObject);
    }
}
