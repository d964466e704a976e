/*
 * When destroyed outside application quit, releases its destroy effect: it is detached and
 * activated with its audio and AutoDestroyByTimer, and a destroy sound plays at the tile's
 * position.
 */
using UnityEngine;

public class DestructableTile : MonoBehaviour {
    
    [SerializeField]
    private GameObject fx;
    bool isQuitting;
    
    
    void Start()
    {
        // With none assigned, a child named destroy is used.
        if (!fx) fx = transform.FindChild("destroy").gameObject;
        if (!fx) Debug.LogError(name + " (DestructableTile): can't find FX");
    }
    
    void OnDestroy()
    {
        if (isQuitting) return;
        fx.transform.parent = null;
        fx.SetActive(true);
        fx.audio.enabled = true;
        fx.GetComponent<AutoDestroyByTimer>().enabled = true;
        Sound.Play("destroy", transform.position);
    }
    
    void OnApplicationQuit()
    {
        isQuitting = true;
    }
}
