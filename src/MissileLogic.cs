/*
 * A homing missile that flies forward at a fixed speed and turns toward any target handed in
 * through SetTarget. When its lifetime runs out it splashes. Set places it and arms Update; the
 * second Set also tells the child WeaponTriggerDetected which team to hunt, and that detector
 * feeds targets back through SetTarget. BlowUp shows one pooled effect chosen by flag and destroys
 * the missile.
 */
using UnityEngine;

public class MissileLogic : MonoBehaviour
{
    [SerializeField] private WeaponTriggerDetected weaponTriggerDetected;

    [SerializeField]
    private Transform Explosion;
    [SerializeField]
    private Transform Splash;
    [SerializeField]
    private Transform Fire;
    [SerializeField]
    private Transform Stones;

    protected Vector3 currentPosition;

    protected bool isSet;

    private float DestroyTimer;
    protected ShipBehaviour myShip;

    private Transform current_target;

    private bool SplashFlag;
    private float speed = 10.0f;
    private float rotation_speed = 180f;

    public TeamType team { get; set; }
    public bool StonesFlag { get; set; }
    public int hit { get; set; }

    protected virtual float DestroyTime { get { return 5.5f; } }


    private void Awake()
    {
        // The lifetime clock starts at Awake, not at Set, so any time spent before Set counts
        // against the 5.5 seconds.
        DestroyTimer = DT._time + DestroyTime;
    }


    public void Set(TeamType t, Vector3 position, Transform p)
    {
        team = t;
        // Parenting to p first makes position an offset in p's space; after unparenting, the world
        // position is kept, and currentPosition records it.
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
        // Only this overload arms the detector, which then locks onto ships of the team opposite
        // to t.
        weaponTriggerDetected.SetOpositTeam(team);
    }

    protected virtual void Update()
    {
        if (!isSet) return;

        if (current_target != null)
        {
            Vector3 target_pos = current_target.position - transform.position;
            target_pos.Normalize();
            // Flattening y keeps the turn in the horizontal plane; LookRotation only needs the
            // direction, so the shortened vector is enough.
            target_pos.y = 0f;
            // At rotation_speed 180 the heading can change at most 18 degrees in a 0.1 second
            // frame.
            transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(target_pos),
                rotation_speed * Time.deltaTime);
        }

        transform.Translate(Vector3.forward * Time.deltaTime * speed, Space.Self);

        if (DT._time > DestroyTimer) TimeIsGone();
    }

    protected virtual void TimeIsGone()
    {
        Sound.Play("ProjectileWaterSplashSound", transform.position);
        SplashFlag = true;
        BlowUp();
    }

    public virtual void BlowUp()
    {
        if (SplashFlag)
        {
            PoolManager.instance.ReuseBlow(Splash.gameObject, transform.position, Quaternion.identity);
            SplashFlag = false;
            current_target = null;
        }
        else if (StonesFlag)
        {
            PoolManager.instance.ReuseBlow(Stones.gameObject, transform.position, Quaternion.identity);
            StonesFlag = false;
            current_target = null;
        }
        else
        {
            PoolManager.instance.ReuseBlow(Explosion.gameObject, transform.position, Quaternion.identity);
            current_target = null;
        }
        Destroy(gameObject);
    }

    public void SetMissileLogic(Direction dir, float speed)
    {
        this.speed = speed;
        PoolManager.instance.ReuseBlow(Fire.gameObject, transform.position, Quaternion.identity);
    }

    public void SetTarget(Transform target)
    {
        current_target = target;
    }
}
