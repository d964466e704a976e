/*
 * Starts the particle system after a random delay of 0 to 1 second from Start, so copies do not
 * begin together.
 */
using UnityEngine;

public class StartParticleWithDelay : MonoBehaviour {
    
	void Awake () {
        
    }
	
    void Start()
    {
        Invoke("PlayParticles", Random.Range(0f, 1f));
    }
	
	private void PlayParticles() {
        GetComponent<ParticleSystem>().Play();
    }
}
