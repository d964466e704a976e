/*
 * Sets its parent ShipBehaviour's bulletIsClose when a Shell-tagged projectile of another team
 * enters this trigger, but only while the ship CanDive.
 */
using UnityEngine;

public class DetectShellCollider : MonoBehaviour
{
    ShipBehaviour shipBehaviour;
    TeamType team;

    void Start()
    {
        shipBehaviour = GetComponentInParent<ShipBehaviour>();
        team = shipBehaviour.team;
    }

    void OnTriggerEnter(Collider c)
    {
        if (c.CompareTag("Shell") && c.GetComponent<Projectile>() && c.GetComponent<Projectile>().team != team)
        {
            if (shipBehaviour.CanDive)
            {
                shipBehaviour.bulletIsClose = true;
            }
        }
    }
}
