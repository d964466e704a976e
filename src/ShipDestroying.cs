using UnityEngine;

/// <summary>
/// Sinks a wreck: it goes down speed units a second and is destroyed once it is deep enough to be
/// out of sight.
/// </summary>
public class ShipDestroying : MonoBehaviour
{
    private const float SinkDepth = 5f;

    private float speed;
    private float bottom;

    public void Init(float speed)
    {
        this.speed = speed;
        bottom = transform.position.y - SinkDepth;
    }

    private void Update()
    {
        transform.Translate(DT.up * -speed * DT.dt, Space.World);
        if (transform.position.y <= bottom)
        {
            Destroy(gameObject);
        }
    }
}
