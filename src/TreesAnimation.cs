/*
 * Sways the object by adding small x and z rotations each frame; each instance gets its own speeds
 * between 0.05 and 0.1.
 */
using UnityEngine;

public class TreesAnimation : MonoBehaviour {

    private static float Amplitude = 0.2f;
    private static float Speed = 0.05f;
    
    private float startOffsetX, startOffsetY;
    
	void Start ()
    {
        startOffsetX = Random.value * Speed;
        startOffsetY = Random.value * Speed;
    }
	
	void Update () 
    {
        // PingPong stays within 0 to 0.2, so the added angle swings between -0.1 and 0.1 degrees.
        var x = Mathf.PingPong(DT._time * (Speed + startOffsetX), Amplitude) - Amplitude * 0.5f;
        var z = Mathf.PingPong(DT._time * (Speed + startOffsetY), Amplitude) - Amplitude * 0.5f;
	    
        transform.Rotate(x, 0, z);
    }
}
