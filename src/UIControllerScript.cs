/*
 * Keeps a persistent UI controller whose music and sound flags read and write the saved settings
 * and raise musicEvent or soundEvent on each set, so listeners can apply the change; SaveSlots
 * raises the static OnGameModeUpdate callback.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public delegate void MenuDelegate(int menuNumber);

// Control components of UI
public class UIControllerScript : MonoBehaviour
{
    public event Action<UIControllerScript> musicEvent;
    public event Action<UIControllerScript> soundEvent;
	
	public static Action OnGameModeUpdate;

    // Static instance of UIController that allows it to be accessed by any other script.
    public static UIControllerScript instance;

    public bool isMusic
    {
        get { return GameSettingsController.Config.isMusic; }
        set
        {
            GameSettingsController.Config.isMusic = value;
            if (musicEvent != null)
                musicEvent(this);   
        }
    }

    public bool isSound
    {
        get { return GameSettingsController.Config.isSound; }
        set
        {
            GameSettingsController.Config.isSound = value;
            if(soundEvent != null)
                soundEvent(this);
        }
    }

    void Awake()
    {
        // Each new instance replaces the static reference and survives scene loads.
        instance = this;
        DontDestroyOnLoad(gameObject);
        AudioListener.volume = 1;
    }

    public void SaveSlots()
    {
        if (OnGameModeUpdate != null)
            OnGameModeUpdate();
    }

    public void InitMusic()
    {
        // Assigning the stored value to itself leaves it unchanged but fires musicEvent, so
        // listeners apply the saved state.
        isMusic = GameSettingsController.Config.isMusic;
    }

    public void InitSound()
    {
        // Same self-assignment, to fire soundEvent.
        isSound = GameSettingsController.Config.isSound;
    }
}
