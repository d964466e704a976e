/*
 * On each OnVisible message from VisibilityManager, plays the particle system when an integer roll
 * from 0 to 100 exceeds 60, which is 40 outcomes of 101.
 */
using UnityEngine;

public class Batmaaaaaan : VisibilityManager {
    
    private ParticleSystem _this;
    
    void Awake()
    {
        _this = GetComponent<ParticleSystem>();
    }
    
    void OnInvisible()
    {
    }
    
    void OnVisible()
    {
        if (Random.Range(0, 101) > 60)
            _this.Play();
    }
}
