// Stand-in for Cartoon FX's auto-destruct script: not its code. Once its particle system has
// stopped playing, it deactivates its object (OnlyDeactivate) or destroys it.
using System.Collections;
using UnityEngine;

public class CFX_AutoDestructShuriken : MonoBehaviour
{
    public bool OnlyDeactivate;

    void OnEnable()
    {
        StartCoroutine(CheckIfAlive());
    }

    IEnumerator CheckIfAlive()
    {
        ParticleSystem system = GetComponent<ParticleSystem>();
        while (system != null && system.isPlaying)
            yield return new WaitForSeconds(0.5f);
        if (OnlyDeactivate) gameObject.SetActive(false);
        else Destroy(gameObject);
    }
}
