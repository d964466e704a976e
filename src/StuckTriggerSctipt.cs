/*
 * Collision trigger for a missile: on entering another collider it removes an enemy shell or mine,
 * damages a destructable or enemy ship, or marks a stone hit, then makes the missile blow up.
 */
using UnityEngine;

public class StuckTriggerSctipt : MonoBehaviour
{
    [SerializeField]
    private MissileLogic missileLogic;

    protected virtual void OnTriggerEnter(Collider c)
    {
        // Only the first matching branch acts; a same-team shell or ship falls through to the
        // later checks instead of detonating here.
        if(c.CompareTag("Shell") && c.GetComponent<Shell>() && c.GetComponent<Shell>().team != missileLogic.team)
        {
            Destroy(c.gameObject);
            missileLogic.BlowUp();
        }
        else if(c.CompareTag("Destructable"))
        {
            Destructable destr = c.GetComponent<Destructable>();
            // An object tagged Destructable without that component is destroyed outright rather
            // than damaged.
            if(destr)
                destr.Hit(1);
            else
                Destroy(c.gameObject);
            missileLogic.BlowUp(); 
        }
        else if(c.CompareTag("Ship") && c.GetComponent<ShipBehaviour>() 
            && c.GetComponent<ShipBehaviour>().team != missileLogic.team)
        {
            c.GetComponent<ShipBehaviour>().Hit(missileLogic.hit);
            missileLogic.BlowUp(); 
        }
        else if(c.gameObject.layer == 13 || c.gameObject.layer == 14)
        {
            missileLogic.StonesFlag = true;
            missileLogic.BlowUp(); 
        }
        else if(c.CompareTag("Mine") && c.GetComponent<Bomb>().team != missileLogic.team)
        {
            Destroy(c.gameObject);
            missileLogic.BlowUp(); 
        }
    }
}
