/*
 * A piercing projectile that moves forward each frame and passes through ships, destructables and
 * mines, damaging or removing them as it goes. Only an enemy shell, which it also destroys, or a
 * layer 13 or 14 collider makes it blow up. On timeout it flags a splash for BlowUp.
 */
using UnityEngine;

public class SuperTorpedo : Shell
{

    [SerializeField]
    private Transform Splash;
    [SerializeField]
    private Transform Fire;
    [SerializeField]
    private Transform Stones;

    private bool SplashFlag;

    private float speed = 0.1f;

    protected override void Update()
    {
        if (!isSet) return;

        transform.Translate(DT.forvard * speed * DT.dt, Space.Self);
        currentPosition = transform.position;
        base.Update();
    }


    protected override void OnTriggerEnter(Collider c)
    {
        if (c.CompareTag("Shell") && c.GetComponent<Shell>() && c.GetComponent<Shell>().team != team)
        {
            Destroy(c.gameObject);
            BlowUp();
        }
        else if (c.CompareTag("Destructable"))
        {
            // A Destructable component takes one point of damage; an object tagged Destructable
            // without one is removed at once. The torpedo keeps flying either way.
            var d = c.GetComponent<Destructable>();
            if (d)
                d.Hit(1);
            else
                Destroy(c.gameObject);
        }
        else if (c.CompareTag("Ship") && c.GetComponent<ShipBehaviour>() && c.GetComponent<ShipBehaviour>().team != team)
        {
            // Ships take the torpedo's hit value and the torpedo carries on, so each enemy ship it
            // crosses is hit once per trigger entry.
            c.GetComponent<ShipBehaviour>().Hit(hit);
        }
        else if (c.gameObject.layer == 13 || c.gameObject.layer == 14)
        {
            StonesFlag = true;
            BlowUp();
        }
        else if (c.CompareTag("Mine") && c.GetComponent<Bomb>().team != team)
        {
            // Enemy mines are removed without a blast, and the torpedo goes on.
            Destroy(c.gameObject);
        }
    }

    protected override void TimeIsGone()
    {
        Sound.Play("ProjectileWaterSplashSound", transform.position);
        SplashFlag = true;
        base.TimeIsGone();
    }

    protected override void BlowUp()
    {
        if (SplashFlag)
        {
            PoolManager.instance.ReuseBlow(Splash.gameObject, transform.position, Quaternion.identity);
            SplashFlag = false;
        }
        else if (StonesFlag)
        {
            // The stones case shows the explosion effect; the Stones field is not used for
            // anything here.
            PoolManager.instance.ReuseBlow(Explosion.gameObject, transform.position, Quaternion.identity);
            StonesFlag = false;
        }
        else
        {
            PoolManager.instance.ReuseBlow(Explosion.gameObject, transform.position, Quaternion.identity);
        }
        Destroy(gameObject);
    }

    public void SetSuperTorpedo(Direction dir, float speed)
    {
        this.speed = speed;
        PoolManager.instance.ReuseBlow(Fire.gameObject, transform.position, Quaternion.identity);
    }
}
