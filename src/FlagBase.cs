using UnityEngine;

public class FlagBase : MonoBehaviour {

    public TeamType team;
    public FlagParent flag;
    
    private SphereCollider baseCollider;
    
    void Awake()
    {
        baseCollider = GetComponent<SphereCollider>();
    }
    
    void FixedUpdate()
    {
        // The base trigger is off in deathmatch. It is re-evaluated every physics step.
        if (Game.gameMode == (int)ModeTypes.DeathMatch)
            baseCollider.enabled = false;
        else
            baseCollider.enabled = true;
    }
}
