/*
 * Draws a solid gizmo sphere of radius 2.5 at the transform; a colour left at transparent black
 * becomes a random opaque one in Start, so before play the sphere has zero alpha.
 */
using UnityEngine;

public class WhereIsTransform : MonoBehaviour {

    [SerializeField]
    private Color color = new Color(0f,0f,0f,0f);
    
    void Start()
    {
        if (color == new Color(0f,0f,0f,0f))
            color = new Color(Random.Range(0f, 1f), 
                              Random.Range(0f, 1f),
                              Random.Range(0f, 1f),
                              1f);
    }
	
    void OnDrawGizmos()
    {
        Gizmos.color = color;
        Gizmos.DrawSphere(transform.position, 2.5f);
    }
}
