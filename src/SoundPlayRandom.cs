/*
 * On wake, picks one of clips uniformly at random and plays it on this object's AudioSource.
 */
using UnityEngine;

public class SoundPlayRandom : MonoBehaviour
{
    [SerializeField]
    private AudioClip[] clips;

    private void Awake()
    {
        audio.clip = clips[UnityEngine.Random.Range(0, clips.Length)];
        audio.Play();
    }
}
