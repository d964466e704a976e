/*
 * Zeroes the audio volume when the renderer becomes invisible; nothing here restores it.
 */
using UnityEngine;

public class NoVisibility_NoSound : MonoBehaviour {
    
    void OnBecameInvisible()
    {
        audio.volume = 0f;
    }
}
