/*
 * Falling tile fragment: on start it gets a new Rigidbody with a random push, and it destroys
 * itself once off screen unless the application is quitting.
 */
using UnityEngine;

public class TileOfDestructableTile : MonoBehaviour
{
    private bool isQuitting;

    private void Start()
    {
        float x = UnityEngine.Random.Range(0f, 150f);
        float y = UnityEngine.Random.Range(0f, -200f);
        float z = UnityEngine.Random.Range(0f, 150f);

        gameObject.AddComponent<Rigidbody>().AddForce(new Vector3(x, y, z));
    }

    private void OnBecameInvisible()
    {
        // Once quitting has begun, becoming invisible no longer destroys the object.
        if (isQuitting) return;
        if (gameObject)
            Destroy(gameObject);
    }

    private void OnApplicationQuit()
    {
        isQuitting = true;
    }
}
