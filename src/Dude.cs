using UnityEngine;

public class Dude : MonoBehaviour 
{

	void Start()
	{
		animation["MovementAnimation"].speed = 0.5f;
		animation.Stop();
		Invoke("Pl", Random.Range(0f, 3f));
	}

	void Pl()
	{
		animation.Play();
	}
}
