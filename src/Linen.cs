/*
 * Loose piece that starts at a random rotation with a random push, moves a fixed step every frame,
 * and destroys itself once no camera sees it.
 */
using UnityEngine;

public class Linen : MonoBehaviour
{
    private Transform _t;
    private readonly Vector3 G = new Vector3(0, -14, 0);

    private void Update()
    {
        // Translate uses local axes, so after the random rotation the 14-unit step is not straight
        // down, and it is not scaled by frame time.
        _t.Translate(G);
    }

    private void Start()
    {
        _t = transform;
        float x = UnityEngine.Random.Range(0f, 150f);
        float y = UnityEngine.Random.Range(0f, -200f);
        float z = UnityEngine.Random.Range(0f, 150f);
        _t.Rotate(new Vector3(x, y, z));

        float Xdot = UnityEngine.Random.Range(0f, 150f);
        float Ydot = UnityEngine.Random.Range(0f, -200f);
        float Zdot = UnityEngine.Random.Range(0f, 150f);
        rigidbody.AddForce(new Vector3(Xdot, Ydot, Zdot));
    }

    private void OnBecameInvisible()
    {
        // In the editor pieces are kept even when off screen.
        if (Application.isEditor)
            return;
        Destroy(gameObject);
    }
}
