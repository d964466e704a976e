/*
 * Pauses the particle system on VisibilityManager's OnInvisible message and resumes it on
 * OnVisible only when it is paused, so stopped systems stay stopped.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class ParticleSystemOptimization : VisibilityManager {
    
    private ParticleSystem _this;
    
    void Awake()
    {
        _this = GetComponent<ParticleSystem>();
    }
    
    void OnInvisible()
    {
        if (_this.isPlaying)
            _this.Pause();
    }
    
    void OnVisible()
    {
        if (_this.isPaused)
            _this.Play();
    }
}
