/*
 * Destroys its own game object Timer seconds after Start, 3.5 by default.
 */
using UnityEngine;

public class AutoDestroyByTimer : MonoBehaviour
{
    [SerializeField]
    private float Timer = 3.5f;
    
    private void Start()
    {
        Invoke("ADestroy", Timer);
    }

    private void ADestroy()
    {
        Destroy(gameObject);
    }
}
