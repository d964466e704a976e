/*
 * Locks the missile onto the first enemy ship that enters this trigger and passes that lock to
 * MissileLogic.SetTarget. Further ships are ignored until the locked one leaves and clears the
 * lock; after that, the next entering enemy ship can be taken.
 */
using UnityEngine;

public class MissileTriggerDetected : WeaponTriggerDetected
{

    void Awake()
    {
        base.Awake();
    }

    protected override void DoEnter(Collider col)
    {
        if(current_target != null){
            return;
        }

        if (col.CompareTag("Ship") && col.GetComponent<ShipBehaviour>() 
            && col.GetComponent<ShipBehaviour>().team == opositTeam)
        {
            current_target = col.transform;
            missile_logic.SetTarget(current_target);
        }  
    }

    protected override void DoExit(Collider col)
    {
        if (col.CompareTag("Ship") && col.GetComponent<ShipBehaviour>()
            && col.GetComponent<ShipBehaviour>().team == opositTeam && col.transform == current_target)
        {
            // Only the locked target leaving clears the lock.
            current_target = null;
            missile_logic.SetTarget(current_target);
        }
    }

}
