/*
 * Finds its SphereCollider and the nearest MissileLogic on itself or a parent on Awake, and stores
 * the team to hunt.
 */
using UnityEngine;

public abstract class WeaponTriggerDetected : TriggerDetected {

    protected MissileLogic missile_logic;

    protected void Awake()
    {
        my_collider = GetComponent<SphereCollider>();
        missile_logic = GetComponentInParent<MissileLogic>();
    }

    public void SetOpositTeam(TeamType teamType)
    {
        // Blue maps to Red, and any other team maps to Blue.
        opositTeam = (teamType == TeamType.Blue) ? TeamType.Red : TeamType.Blue;
    }
}
