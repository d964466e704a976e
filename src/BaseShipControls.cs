/*
 * Base ship controller that, for AI ships, checks nearby enemy ships twice a second and triggers
 * bombs and weapon fire. Init stores the ship and, when its tactics is not the default AIType,
 * schedules MakePakost. MakePakost calls isTankInDirection, which scans Game.ShipsList for enemies
 * near this transform and uses IsInFront to split them into ahead and behind. The angering flag,
 * its cooldown, lastPosition and lastNearShip are state that subclasses share through the virtual
 * StartAngering and StopAngering, and Act is an empty hook that HumanControls overrides.
 */
using UnityEngine;

[RequireComponent(typeof(ShipBehaviour))]
public class BaseShipControls : MonoBehaviour
{
    protected ShipBehaviour tank;
    /// <summary>
    /// Scratch field reused by the ship scan in isTankInDirection.
    /// </summary>
    private ShipBehaviour current;
    protected Vector3 lastPosition = Vector3.zero;
    protected bool angering;
    protected ShipBehaviour lastNearShip;

    /// <summary>
    /// Realtime timestamp before which StartAngering returns without doing anything.
    /// </summary>
    protected float angeringCooldown;

    protected Transform baseTransform;
    protected Vector3 basePosition { get { return baseTransform.position; } }

    private int iUp;

    private void Awake()
    {
        tank = GetComponent<ShipBehaviour>();
        // Registers this controller on its ShipBehaviour so the ship can reach its controls.
        tank.controls = this;
        baseTransform = transform;
    }

    private void Start()
    {

    }

    public virtual void Act()
    {
    }

    public void Init(ShipBehaviour tank)
    {
        this.tank = tank;
        if (tank.tactics != default(AIType))
        {
            // First call after 0.5 s, then every 0.5 s; ships left at the default tactics get no
            // automatic checks.
            InvokeRepeating("MakePakost", 0.5f, 0.5f);
        }
    }

    private void MakePakost()
    {
        // An enemy close behind the ship triggers a bomb.
        if (isTankInDirection())
        {
            tank.AIBomb(true);
        }
        // Passing this ship's own behaviour selects the angering radius for its tactics; the
        // IceCube fires whether or not StartAngering passed its cooldown.
        if (!angering && isTankInDirection(true, tank))
        {
            StartAngering();
            tank.AIWeaponFire(WeaponTypeEnum.IceCube);
        }
    }

    protected virtual void StartAngering()
    {
        if (Time.realtimeSinceStartup < angeringCooldown)
            return;
        angeringCooldown = Time.realtimeSinceStartup + 5f;
        lastPosition = basePosition;
        angering = true;
    }

    protected virtual void StopAngering()
    {
        // Example: stopping at 10 s realtime sets the cooldown to 15 s, so StartAngering calls
        // before then change nothing.
        angeringCooldown = Time.realtimeSinceStartup + 5f;
        lastNearShip = null;
        angering = false;
    }

    /// <summary>
    /// Returns true when queryTM lies on the forward side of the line through mainTM along its
    /// right axis, tested in the XZ plane by the sign of a 2D cross product. Example: mainTM at the
    /// origin facing +z and the query at z = 5 gives 200 * 5 - 0 = 1000 &gt; 0, so true; at z = -5
    /// it gives -1000, so false. Mathf.Sign returns 1 for zero, so points on the line count as in
    /// front.
    /// </summary>
    protected bool IsInFront(Transform mainTM, Transform queryTM)
    {
        float pointX = queryTM.position.x;
        float pointY = queryTM.position.z;

        Vector3 firstPoint = mainTM.position - mainTM.right * 100f;
        Vector3 secondPoint = mainTM.position + mainTM.right * 100f;

        float x1 = firstPoint.x;
        float y1 = firstPoint.z;

        float x2 = secondPoint.x;
        float y2 = secondPoint.z;

        float pos = Mathf.Sign((x2 - x1) * (pointY - y1)
            - (y2 - y1) * (pointX - x1));

        if (pos > 0) return true;
        return false;
    }


    protected bool isTankInDirection(bool inFront = false, ShipBehaviour t = null)
    {
        bool result = false;
        bool anyDirection = false;
        // Both radii are compared with squared distances, so the config values act as squared
        // lengths.
        float radius = GameSettingsController.Config.AIBombRadius;
        float dangeringRadius = -1;

        if (t != null)
        {
            // GuardZone ships react to enemies in any direction, not only ahead.
            anyDirection = t.tactics == AIType.GuardZone;

            switch (t.tactics)
            {
                case AIType.CaptureEnemy:
                    dangeringRadius = GameSettingsController.Config.AIAngeringRadius_Attack;
                    break;

                case AIType.FollowMe:
                    dangeringRadius = GameSettingsController.Config.AIAngeringRadius_FollowMe;
                    break;

                default:
                    dangeringRadius = GameSettingsController.Config.AIAngeringRadius_Defense;
                    break;
            }
        }
        else
        {
            dangeringRadius = GameSettingsController.Config.AIAngeringRadius_Defense;
        }

        iUp = 0;
        while (iUp < Game.ShipsList.Count)
        {
            current = Game.ShipsList[iUp];
            // Skips this ship and every ship on its own team.
            if (current != tank && current.team != tank.team)
            {
                if (!inFront)
                {
                    // Bomb case: an enemy within the bomb radius that is behind the line through
                    // this ship.
                    if ((current.transform.position - transform.position).sqrMagnitude < radius && !IsInFront(baseTransform, current.transform))
                    {
                        result = true;
                        break;
                    }
                }
                if (inFront)
                {
                    if ((current.transform.position - transform.position).sqrMagnitude < dangeringRadius)
                    {
                        if (anyDirection)
                        {
                            // The first matching enemy is remembered and the scan stops there.
                            lastNearShip = current;
                            result = true;
                            break;
                        }
                        if (IsInFront(baseTransform, current.transform))
                        {
                            lastNearShip = current;
                            result = true;
                            break;
                        }
                    }
                }
            }
            iUp++;
        }

        return result;
    }
}
