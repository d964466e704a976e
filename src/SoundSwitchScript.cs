/*
 * Keeps a global sound flag in a static field, reset to true whenever an instance wakes.
 * SoundSwitched logs the change and stores the new value.
 */
using UnityEngine;

public class SoundSwitchScript : MonoBehaviour
{

    public static bool soundBool;
    [SerializeField]
    private GameObject SoundObj;


    void Awake()
    {
        soundBool = true;
    }

    public static void SoundSwitched(bool sound)
    {
        if (!sound)
        {
            Debug.Log("SoundOff");
        }
        else
        {
            Debug.Log("SoundOn");
        }
        soundBool = sound;
    }

    void Start()
    {
	
    }
	
    void Update()
    {
	
    }

   
}
