/*
 * Destroys its game object on the first frame its AudioSource is not playing, so a source that has
 * not started is removed at once.
 */
using UnityEngine;

public class SoundAutoDestroying : MonoBehaviour
{
    AudioSource _this;
    private void Start()
    {
        _this = audio;
    }

    private void Update()
    {
        if (!_this.isPlaying)
        {
            Destroy(gameObject);
        }
    }
}
