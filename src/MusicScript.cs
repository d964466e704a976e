/*
 * Plays background music loaded from Resources and follows the music and sound switches raised by
 * UIControllerScript events.
 */
using UnityEngine;

public class MusicScript : MonoBehaviour {

	AudioClip musicClip;
	public static MusicScript instance ;

	void Awake ()
	{
		instance = this;
	}
	
	void Start () 
	{
		// Subscribed in Start and removed in OnDestroy; both need UIControllerScript.instance to
		// be alive.
		UIControllerScript.instance.musicEvent += onMusic;
		UIControllerScript.instance.soundEvent += onSound;

		// The clip is loaded before InitSound applies the sound setting.
		SelectMusic ("main_theme");   //  выбор музыки 
		UIControllerScript.instance.InitSound();   // Включить или выключить 

	}
	
	void OnDestroy()
	{
		UIControllerScript.instance.musicEvent -= onMusic;
		UIControllerScript.instance.soundEvent -= onSound;
    }

	public void SelectMusic(string clipName)
	{
        // Resources.Load returns null if no clip exists at Music/ plus the name, leaving the audio
        // source without a clip.
        musicClip = (AudioClip)Resources.Load("Music/"+clipName, typeof(AudioClip));
		audio.clip = musicClip;
		UIControllerScript.instance.InitMusic();
	}
	
	void onMusic(UIControllerScript UIControllerScr)
	{
		if(UIControllerScr.isMusic)
		{
			// Pause rather than Stop keeps the playback position, so music resumes where it left
			// off.
			audio.Play();
		}
		else if(!UIControllerScr.isMusic)
		{
			audio.Pause();
		}
	}
	
	void onSound(UIControllerScript UIControllerScr)
	{
		if(UIControllerScr.isSound)
		{
			// Mutes Sound when the sound switch is off and unmutes it when the switch is on.
			Sound.Shutuping(false);
		}
		else if(!UIControllerScr.isSound)
		{
			Sound.Shutuping(true);
			
		}
	}
	
	void Update () {
	
	
	}

}
