/*
 * Starts a half-speed movement animation after a random delay of up to three seconds.
 */
using UnityEngine;

public class Dude : MonoBehaviour 
{

	void Start()
	{
		animation["MovementAnimation"].speed = 0.5f;
		animation.Stop();
		Invoke("PlayAnimation", Random.Range(0f, 3f));
	}

	void PlayAnimation()
	{
		animation.Play();
	}
}
