/*
 * Base for trigger sensors: Unity's trigger enter and exit messages are forwarded to the abstract
 * DoEnter and DoExit, and subclasses share the collider, the opposing team and the locked target.
 */
using UnityEngine;

public abstract class TriggerDetected : MonoBehaviour {

    protected Collider my_collider;
    protected TeamType opositTeam;
    protected Transform current_target;

    protected void OnTriggerEnter(Collider col)
    {
        DoEnter(col);
    }

    protected void OnTriggerExit(Collider col)
    {      
        DoExit(col);
    }

    protected abstract void DoEnter(Collider col);
    protected abstract void DoExit(Collider col);
}
