/*
 * Extension helpers: SetPos and Set replace only the components passed, so tm.SetPos(y: 0) keeps x
 * and z, and To2D maps a Vector3's x and z to a Vector2's x and y.
 */
using UnityEngine;

public static class MyOwnUnity
{
    
    public static void SetPos(this Transform tm,
                              float? x = null,
                              float? y = null,
                              float? z = null)
    {
        tm.position = new Vector3(x ?? tm.position.x,
                                  y ?? tm.position.y,
                                  z ?? tm.position.z);
    }
    
    public static Vector3 Set(this Vector3 v,
                              float? x = null,
                              float? y = null,
                              float? z = null)
    {
        // Returns a new vector; v itself is left unchanged.
        return new Vector3(x ?? v.x,
                           y ?? v.y,
                           z ?? v.z);
    }
    
    public static Vector2 To2D(this Vector3 vec3)
    {
        return new Vector2(vec3.x, vec3.z);
    }
}
