/*
 * Turns renderer visibility callbacks into OnInvisible and OnVisible messages to every component
 * on the object, which need not receive them, or destroys the object on becoming invisible when
 * _destroyOnBecameInvisible is set.
 */
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
public class VisibilityManager : MonoBehaviour {
    
    public bool _destroyOnBecameInvisible = false;
    
    void OnBecameInvisible()
    {
        if (_destroyOnBecameInvisible)
            Destroy(gameObject);
        else
            gameObject.SendMessage("OnInvisible", SendMessageOptions.DontRequireReceiver);
    }
    
    void OnBecameVisible()
    {
        gameObject.SendMessage("OnVisible", SendMessageOptions.DontRequireReceiver);
    }
}
