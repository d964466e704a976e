/*
 * Shell that moves along its forward axis each Update once Set has run, at the speed given by
 * SetProjectile. On removal it chooses an effect: a water splash after timing out, a rock hit
 * after striking the stone layers, or otherwise its Explosion prefab.
 */
using UnityEngine;


public class Projectile : Shell
{
    [SerializeField]
    private Transform Splash, Fire, Stones;
    private bool SplashFlag = false;
    private float speed = 0.1f;

    protected override void Update()
    {
        // Does not move or age before Set, so the timeout check in Shell.Update is skipped too.
        if (!isSet)
        {
            return;
        }

        // Moves along the shell's own axis, scaled by speed and DT.dt.
        transform.Translate(DT.forvard * speed * DT.dt, Space.Self);
        currentPosition = transform.position;
        base.Update();
    }

    protected override void TimeIsGone()
    {
        Sound.Play("ProjectileWaterSplashSound", transform.position);
        SplashFlag = true;
        base.TimeIsGone();
    }

    protected override void BlowUp()
    {
        // Each flag is cleared after use and checked in this order, so a timeout splash wins over
        // a stone hit.
        if (SplashFlag)
        {
            PoolManager.instance.ReuseBlow(ExplosionsAndEffects.SplashWaterEffect, transform.position, Quaternion.identity);
            SplashFlag = false;
        }
        else if (StonesFlag)
        {
            PoolManager.instance.ReuseBlow(ExplosionsAndEffects.GroundRockHitEffect, transform.position, Quaternion.identity);
            StonesFlag = false;
        }
        else
        {
            PoolManager.instance.ReuseBlow(Explosion.gameObject, transform.position, Quaternion.identity);
        }
        Destroy(gameObject);
    }

    public void SetProjectile(Direction dir, float speed)
    {
        this.speed = speed;
        // Plays the hit effect at the spawn point when the projectile is launched.
        PoolManager.instance.ReuseBlow(ExplosionsAndEffects.HitEffect, transform.position, Quaternion.identity);
    }
}
