/*
 * Mine shell that SetBomb lays at water level, then plays a splash and loads its team's material.
 * At once it checks enemy Middle ships within 10 units, and it damages and blows up on the first
 * one found. Otherwise it lasts 14.5 seconds of its timer and explodes with a sound.
 */
using UnityEngine;

public class Bomb : Shell
{
    [SerializeField]
    private Transform Splash;
    protected override float DestroyTime { get { return 14.5f; } }

    public void SetBomb(Vector3 pos)
    {
        transform.position = new Vector3(pos.x, Constants.OnWater, pos.z);
        PoolManager.instance.ReuseBlow(ExplosionsAndEffects.SplashMineEffect, transform.position, Quaternion.identity);
        renderer.material = (Material)Resources.Load("Materials/" + (team == TeamType.Red ? "Red" : "Blue") + "/Bomb_diffuse", typeof(Material));
        
        
        for (int i = 0; i < Game.ShipsList.Count; i++)
        {
            ShipBehaviour s = Game.ShipsList[i];
            if ((s.team != team) && (s.type == ShipType.Middle))
            {
                // Squared comparison, so the trigger radius is 10 units.
                if ((s.transform.position - transform.position).sqrMagnitude < 10 * 10)
                {
                    s.Hit(1);
                    BlowUp();
                    // Stops after the first match, so at most one ship is hit.
                    break;
                }
            }
        }
    }

    protected override void TimeIsGone()
    {
        Sound.Play("BombExplodeSound", transform.position);
        base.TimeIsGone();
    }
}
