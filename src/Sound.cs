/*
 * Plays sounds by instantiating prefabs loaded by name from Resources/Sounds; the second overload
 * places them at a given position with identity rotation. A global flag, set directly by Shutuping
 * or inverted through isEnabled, skips playback before anything is loaded.
 */
using UnityEngine;

public static class Sound
{
    private static bool SHUTUP = false;
    
    public static void Shutuping(bool shutup)
    {
        SHUTUP = shutup;
    }
    
    public static bool isEnabled { 
        get { return !SHUTUP; }
        set { SHUTUP = !value; }
    }
    
    public static void Play(string name)
    {
        if (!isEnabled) return;
        
        GameObject prefab = (GameObject) Resources.Load("Sounds/" + name, 
                                                       typeof(GameObject));
        
        // A name with no GameObject under Sounds logs an error and plays nothing.
        if (!prefab) 
        {
            Debug.LogError("Can't find sound: " + name);
            return;
        }
        
        Object.Instantiate(prefab);
    }
    
    public static void Play(string name, Vector3 pos)
    {
        if (!isEnabled) return;
        
        GameObject prefab = (GameObject) Resources.Load("Sounds/" + name, 
                                                       typeof(GameObject));
        
        if (!prefab) 
        {
            Debug.LogError("Can't find 3D sound: " + name);
            return;
        }
        
        Object.Instantiate(prefab, pos, Quaternion.identity);
    }
}
