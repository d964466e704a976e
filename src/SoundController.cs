/*
 * Mirrors the music and sound flags of UIControllerScript in two icon pairs. Start reads both
 * flags and shows icon 0 when a flag is on and icon 1 when it is off. Each toggle flips its flag,
 * swaps the icons the same way and writes the flag back.
 */
using UnityEngine;

public class SoundController : MonoBehaviour
{

    [SerializeField]
    private GameObject[] music_icons;
    [SerializeField]
    private GameObject[] sound_icons;

    private bool _isMusic;
    private bool _isSound;

    /// <summary>
    /// Each call inverts the flag, so two calls restore it. Both icon arrays need at least two
    /// entries.
    /// </summary>
    private void MusicClicked()
    {
        if (_isMusic)
            _isMusic = false;
        else
            _isMusic = true;

        if (_isMusic)
        {
            music_icons [0].SetActive(true);
            music_icons [1].SetActive(false);
        } else
        {
            music_icons [1].SetActive(true);
            music_icons [0].SetActive(false);
        }
        // Writing back keeps the shared setting equal to the state the icons now show.
        UIControllerScript.instance.isMusic = _isMusic;
    }

    private void SoundClicked()
    {
        if (_isSound)
            _isSound = false;
        else
            _isSound = true;

        if (_isSound)
        {
            sound_icons [0].SetActive(true);
            sound_icons [1].SetActive(false);
        } else
        {
            sound_icons [1].SetActive(true);
            sound_icons [0].SetActive(false);
        }

        UIControllerScript.instance.isSound = _isSound;
    }

    void Start()
    {
        _isMusic = UIControllerScript.instance.isMusic;
        _isSound = UIControllerScript.instance.isSound;

        if (_isMusic)
        {
            music_icons [0].SetActive(true);
            music_icons [1].SetActive(false);
        } else
        {
            music_icons [1].SetActive(true);
            music_icons [0].SetActive(false);
        }

        if (_isSound)
        {
            sound_icons [0].SetActive(true);
            sound_icons [1].SetActive(false);
        } else
        {
            sound_icons [1].SetActive(true);
            sound_icons [0].SetActive(false);
        }
    }
	
    void Update()
    {
	
    }
}
