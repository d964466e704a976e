/*
 * A projectile that moves along its own forward axis each frame and blows up on the first enemy
 * shell, destructable, enemy ship, layer 13 or 14 collider, or enemy mine it touches. BlowUp picks
 * one pooled effect by flag (splash first, then stones, else explosion) and then destroys the
 * object.
 */
using UnityEngine;

public class IceBallScript : Shell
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

        // Moves by DT.forvard scaled by speed and DT.dt in local space, so the object's own
        // rotation sets the direction. currentPosition is refreshed before base.Update runs.
        transform.Translate(DT.forvard * speed * DT.dt, Space.Self);
        currentPosition = transform.position;
        base.Update();
    }


    protected override void OnTriggerEnter(Collider c)
    {
        if (c.CompareTag("Shell") && c.GetComponent<Shell>() && c.GetComponent<Shell>().team != team)
        {
            BlowUp();
        }
        else if (c.CompareTag("Destructable"))
        {
            BlowUp();
        }
        else if (c.CompareTag("Ship") && c.GetComponent<ShipBehaviour>() && c.GetComponent<ShipBehaviour>().team != team)
        {
            c.GetComponent<ShipBehaviour>().IceBallHit();
            BlowUp();
        }
        else if (c.gameObject.layer == 13 || c.gameObject.layer == 14)
        {
            // Marks the hit so BlowUp below shows the Stones effect instead of the explosion.
            StonesFlag = true;
            BlowUp();
        }
        else if (c.CompareTag("Mine") && c.GetComponent<Bomb>().team != team)
        {
            BlowUp();
        }
    }

    protected override void TimeIsGone()
    {
        Sound.Play("ProjectileWaterSplashSound", transform.position);
        // Set before the base timeout so that a BlowUp reached afterwards shows the water splash.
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
            PoolManager.instance.ReuseBlow(Stones.gameObject, transform.position, Quaternion.identity);
            StonesFlag = false;
        }
        else
        {
            PoolManager.instance.ReuseBlow(Explosion.gameObject, transform.position, Quaternion.identity);
        }
        Destroy(gameObject);
    }

    public void SetIceBall(Direction dir, float speed)
    {
        this.speed = speed;
        PoolManager.instance.ReuseBlow(Fire.gameObject, transform.position, Quaternion.identity);
    }
}
