/*
 * Touch helpers that read only the last touch in the list (index touchCount − 1) and report their
 * results as bytes.
 */
using UnityEngine;

public static class MyOwnInput
{
    private static Vector3 last2DCoordinates;
    public static byte Pressed()
    {
        return (byte) Input.touchCount;
    }
    
    public static byte Down()
    {
        if (Input.touchCount <= 0) return 0;
        // Returns the touch count, not 1, so two fingers whose last touch just began give 2.
        if (Input.GetTouch(Input.touchCount-1).phase == TouchPhase.Began)
            return (byte) Input.touchCount;
        
        return 0;
    }
    
    public static byte Up()
    {
        if (Input.touchCount <= 0) return 0;
        if (Input.GetTouch(Input.touchCount-1).phase == TouchPhase.Ended ||
            Input.GetTouch(Input.touchCount-1).phase == TouchPhase.Canceled)
            return (byte) Input.touchCount;
        
        return 0;
    }
    
    public static Vector3 Coordinates3D()
    {
        // Has no touch-count check, so call it only while a touch exists.
        return Camera.main.ScreenToWorldPoint(new Vector3(
            Input.GetTouch(Input.touchCount-1).position.x,
            Input.GetTouch(Input.touchCount-1).position.y,
            0
        ));
    }   
    
    public static Vector3 Coordinates2D()
    {
        // With no touch the last seen position is kept, which is the zero vector before any touch.
        if (Input.touchCount > 0)
            last2DCoordinates = new Vector3(
            Input.GetTouch(Input.touchCount-1).position.x,
            Input.GetTouch(Input.touchCount-1).position.y,
            0);
        return last2DCoordinates;
    }
}
