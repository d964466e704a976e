/*
 * Base for fired shells and mines. Set places the shell relative to a parent transform, then
 * detaches it. Update ends the shell through TimeIsGone once its lifetime passes. OnTriggerEnter
 * resolves hits in a fixed order: enemy shell, Destructable, enemy ship, layers 13 or 14, then
 * enemy mine. Subclasses change the lifetime, the timeout action and the removal effect.
 */
using UnityEngine;

public class Shell : MonoBehaviour
{
    [SerializeField]
    protected Transform Explosion;
    protected virtual float DestroyTime { get { return 5.5f; } }

    internal TeamType team;

    protected Vector3 currentPosition;
    protected bool isSet;
    protected bool StonesFlag = false;

    protected int hit;
    float DestroyTimer;
    protected ShipBehaviour myShip, lastNearShip;

    private void Awake()
    {
        // The deadline is fixed at creation, not at Set, and the virtual DestroyTime gives each
        // subclass its own lifetime, such as 14.5 for Bomb.
        DestroyTimer = DT._time + DestroyTime;
    }

    /// <summary>
    /// This overload always deals 1 damage and leaves myShip unset.
    /// </summary>
    public void Set(TeamType t, Vector3 position, Transform p)
    {
        team = t;
        // position is taken in the parent's local space, then the shell is detached but keeps its
        // world position: parent at (10,0,0) unrotated and position (0,0,2) give (10,0,2).
        transform.parent = p;
        transform.localPosition = Vector3.zero;
        transform.localPosition = position;
        transform.parent = null;
        currentPosition = transform.position;
        isSet = true;
        hit = 1;
    }

    public virtual void Set(TeamType t, Vector3 position, Transform p, ShipBehaviour My, int hit = 1)
    {
        team = t;
        transform.parent = p;
        transform.localPosition = Vector3.zero;
        transform.localPosition = position;
        transform.parent = null;
        currentPosition = transform.position;
        isSet = true;
        myShip = My;
        this.hit = hit;
    }

    protected virtual void Update()
    {
        if (DT._time > DestroyTimer)
        {
            TimeIsGone();
        }
    }

    protected virtual void TimeIsGone()
    {
        BlowUp();
    }

    protected virtual void OnTriggerEnter(Collider c)
    {
        // Only shells of another team cancel out, and both are removed.
        if (c.CompareTag("Shell") && c.GetComponent<Shell>() && c.GetComponent<Shell>().team != team)
        {
            Destroy(c.gameObject);
            BlowUp();
        }
        else if (c.CompareTag("Destructable"))
        {
            Destructable d = c.GetComponent<Destructable>();
            // Destructable objects take one point of damage; tagged objects without that component
            // are destroyed outright.
            if (d)
            {
                d.Hit(1);
            }
            else
            {
                Destroy(c.gameObject);
            }
            BlowUp();
        }
        else if ((c.CompareTag("Ship")) && (c.GetComponent<ShipBehaviour>()) && (c.GetComponent<ShipBehaviour>().team != team))
        {
            ShipBehaviour touchShip = c.GetComponent<ShipBehaviour>();
            // A shell tagged "Mine" that touches a mine-trawl ship blows up without dealing
            // damage.
            if(touchShip.isMineTrawl && tag == "Mine")
            {
                BlowUp();
                return;
            }
            
            c.GetComponent<ShipBehaviour>().Hit(hit);
            BlowUp();
        }
        else if (c.gameObject.layer == 13 || c.gameObject.layer == 14)
        {
            // Tells Projectile.BlowUp to show the rock effect.
            StonesFlag = true;
            BlowUp();
        }
        else if ((c.CompareTag("Mine")) && (c.GetComponent<Bomb>().team != team))
        {
            Destroy(c.gameObject);
            BlowUp();
        }
    }

    protected virtual void BlowUp()
    {
        PoolManager.instance.ReuseBlow(ExplosionsAndEffects.ExplosionShellEffect, transform.position, Quaternion.identity);
        Destroy(gameObject);
    }
}
