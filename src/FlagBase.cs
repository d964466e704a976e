using UnityEngine;

public class FlagBase : MonoBehaviour {

    public TeamType team;
    public FlagParent flag;
    
    private SphereCollider c;
    
    void Awake()
    {
        c = GetComponent<SphereCollider>();
    }
    
    void FixedUpdate()
    {
        // The base trigger is off in game mode 1. It is re-evaluated every physics step.
        if (Game.gameMode == 1)
            c.enabled = false;
        else
            c.enabled = true;
    }
}
