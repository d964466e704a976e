/*
 * Steers a NavMeshAgent-driven ship that follows a target; once AgentInit starts it, GetTarget
 * keeps pointing that target at the human player's ship. Update first adjusts the destination
 * around the target, or runs angering when the follow block is skipped. It then applies the flag
 * rules, whose later SetDestination calls override earlier ones in the same frame. Act steps the
 * ship toward the grid point nearest the next path corner and lets F5 and F6 turn it by hand. The
 * team's carrier is read from the static Game fields, and the agent is fetched on the first Update
 * that finds it missing.
 */
using UnityEngine;

public class AIFollowMe : BaseShipControls
{

    private const float FieldOfView = 500f;


    private int currentWaypoint = 0;
    private Transform Base;
    private Transform myFlag;
    private FlagParent myFlagScript;

    /// <summary>
    /// Stays false until the first call, so Start's call only schedules the firing loop.
    /// </summary>
    bool _randomShootInit = false;

    /// <summary>
    /// Fires on every call after the first and reschedules itself through Invoke at a random delay,
    /// for example 4.1 to 5 seconds when FireCooldown is 2.
    /// </summary>
    void RandomShoot()
    {
        if (_randomShootInit)
        {
            shoot();
        }
        _randomShootInit = true;
        Invoke("RandomShoot", UnityEngine.Random.Range(tank.FireCooldown + 2.1f, tank.FireCooldown * 2.5f));
    }

    public bool attacker = false;
    bool following = false;
    /// <summary>
    /// lastTarget is a Transform, so ending a chase goes to where that object is now, not where it
    /// was.
    /// </summary>
    Transform lastTarget;

    Vector3 t0;
    Vector3 t1;
    public float TurnDeltaTime = 2f;
    float turnTimestamp;
    public Transform target;
    Direction nextDir;
    Transform this_transform;
    Grid this_grid;
    [SerializeField]
    NavMeshAgent agent;

    void Start()
    {
        this_transform = transform;
        this_grid = tank.grid;

        v_right = new Vector3(1, 0, 0);
        v_up = new Vector3(0, 0, 1);
        v_left = new Vector3(-1, 0, 0);
        v_down = new Vector3(0, 0, -1);
        v_dniwe = new Vector3(0, -1, 0);

        RandomShoot();
        TurnDeltaTime = UnityEngine.Random.Range(0.5f, 1.1f);
        turnTimestamp = 0;
        // myFlag and Base come from the same tag lookup and so refer to the same object; target
        // starts on it until GetTarget replaces it.
        myFlag = GameObject.FindGameObjectWithTag(tank.team.ToString() + "Flag").transform;
        myFlagScript = myFlag.GetComponent<FlagParent>();

        Base = GameObject.FindGameObjectWithTag(tank.team.ToString() + "Flag").transform;
        target = Base;
        Invoke("FacePath", 0.5f);
    }

    /// <summary>
    /// Cancels pending StuckTimer invokes and re-enables the collider.
    /// </summary>
    void StuckTimer()
    {
        CancelInvoke("StuckTimer");
        collider.enabled = true;
    }

    /// <summary>
    /// Fires, then sends the agent to a random grid point through StuckAvoidance2.
    /// </summary>
    void StuckException()
    {
        shoot();
        StuckAvoidance2();
    }

    /// <summary>
    /// Requires a target and an active, enabled agent before picking a random grid point.
    /// </summary>
    void StuckAvoidance2()
    {
        if (target != null && agent != null && agent.isActiveAndEnabled)
        {
            agent.SetDestination(this_grid.GetRandomPoint());
        }
    }

    /// <summary>
    /// Starts polling GetTarget every 0.1 seconds after a 1-second delay and heads for the current
    /// target meanwhile; agent must already be assigned.
    /// </summary>
    void AgentInit()
    {
        InvokeRepeating("GetTarget", 1f, 0.1f);
        agent.SetDestination(target.position);
    }

    private ShipBehaviour GetFlagCarrier(TeamType team)
    {
        return team == TeamType.Red ? Game.RedFlagCarrier : Game.BlueFlagCarrier;
    }

    /// <summary>
    /// Static carrier slot in Game for this ship's team, shared by every ship of that team.
    /// </summary>
    private ShipBehaviour myFlagCarrier
    {
        get
        {
            return GetFlagCarrier(tank.team);
        }
        set
        {
            if (tank.team == TeamType.Red)
            {
                Game.RedFlagCarrier = value;
            }
            else
            {
                Game.BlueFlagCarrier = value;
            }
        }
    }

    /// <summary>
    /// Keeps the current target only if it is tagged Ship and its ShipBehaviour's controls are
    /// exactly of type HumanControls; the GetType comparison rejects subclasses. Otherwise it
    /// follows the collider transform of a HumanControls found in the scene, and with none found
    /// the target is left as is.
    /// </summary>
    private void GetTarget()
    {
        if (target && target.CompareTag("Ship") && target.GetComponent<ShipBehaviour>() && target.GetComponent<ShipBehaviour>().controls && target.GetComponent<ShipBehaviour>().controls.GetType() == typeof(HumanControls))
            return;
        var player = (HumanControls)FindObjectOfType(typeof(HumanControls));
        if (player)
            target = player.collider.transform;
    }

    /// <summary>
    /// After the base class, heads for lastNearShip unless realtimeSinceStartup is still below
    /// angeringCooldown.
    /// </summary>
    protected override void StartAngering()
    {
        base.StartAngering();
        if (Time.realtimeSinceStartup < angeringCooldown)
        {
            return;
        }
        agent.SetDestination(lastNearShip.transform.position);
    }

    /// <summary>
    /// submarineAttackingType states: 0 idle, 1 bombing run to submarineOffset, 2 stop and shoot,
    /// -1 just after a drop. A target that moves or stops being Middle resets the state to 0.
    /// </summary>
    private void UpdateAngering()
    {
        if (lastNearShip == null)
        {
            StopAngering();
            return;
        }
        if (lastNearShip != null && lastNearShip.type == ShipType.Middle && !lastNearShip.isMoving && submarineAttackingType <= 0)
        {
            // && binds tighter than ||, so state -1 skips both the random roll and the bomb check.
            if (submarineAttackingType == -1
                || UnityEngine.Random.Range(0, 100) < GameSettingsController.Config.AISubmarineMinesAttackingProbability
                && tank.Bombs > 0)
            {
                // The aim point is 1.7 times the offset to the target: a target 10 units east
                // gives a point 17 units east.
                Vector3 difference = (lastNearShip.transform.position - this_transform.position) * 1.7f;
                submarineOffset = this_transform.position + difference;
                submarineAttackingType = 1;
            }
            else
            {
                submarineAttackingType = 2;
            }
            return;
        }
        if (submarineAttackingType > 0)
        {
            if (lastNearShip == null || lastNearShip.type != ShipType.Middle || lastNearShip.isMoving)
            {
                submarineAttackingType = 0;
            }
        }
        if (submarineAttackingType == 1)
        {
            // Within about 7.7 units (squared 60) of the aim point, the bomb drops and the agent
            // returns to lastPosition.
            if ((submarineOffset - this_transform.position).sqrMagnitude < 60)
            {
                tank.AIBomb();
                agent.SetDestination(lastPosition);
                submarineAttackingType = -1;
            }
            else
            {
                agent.SetDestination(submarineOffset);
            }
            return;
        }
        if (submarineAttackingType == 2)
        {
            // Squared 400 means the agent stops within 20 units; the ship fires every frame in
            // this state.
            if (dist() < 400)
            {
                agent.Stop();
            }
            shoot();
            return;
        }



        if (lastNearShip.team != tank.team)
        {
            // roll is 1 or 2, so the missile goes out on half of the frames in range.
            int roll = UnityEngine.Random.Range(1, 3);
            if (lastNearShip.type == ShipType.Big || lastNearShip.type == ShipType.Middle || lastNearShip.type == ShipType.Small)
            {
                if (agent.remainingDistance < 400 && agent.remainingDistance > 50)
                {
                    if (roll > 1)
                    {
                        tank.AIWeaponFire(WeaponTypeEnum.Missile);
                    }
                }
            }
        }

        // The return radius is compared with a squared distance, so it is in squared units.
        if ((this_transform.position - lastPosition).sqrMagnitude > GameSettingsController.Config.GetReturnRadius(tank.tactics))
        {
            StopAngering();
            return;
        }
        agent.SetDestination(lastNearShip.transform.position);
    }

    /// <summary>
    /// Squared distance to lastNearShip.
    /// </summary>
    float dist()
    {
        return (lastNearShip.transform.position - this_transform.position).sqrMagnitude;
    }

    /// <summary>
    /// Returns to lastPosition and clears the submarine state.
    /// </summary>
    protected override void StopAngering()
    {
        base.StopAngering();
        agent.SetDestination(lastPosition);
        submarineAttackingType = 0;
    }

    /// <summary>
    /// Outside angering, Update does not return between phases. The follow checks and then the flag
    /// checks may each call SetDestination in one frame, and the last call wins.
    /// </summary>
    void Update()
    {
        //If agent is not connected then we can't do anything
        if (!agent)
        {

            agent = GetComponent<NavMeshAgent>();
            // Unlike the capture ship, FacePath retries here every five seconds.
            InvokeRepeating("FacePath", 0.5f, 5f);
            return;
        }
        if (!agent.enabled)
            return;

        // The checks work in distance bands. Within 10 path units and about 12.2 units (squared
        // 150) of the target, the ship turns to myFlag. Beyond about 14.1 units (squared 200), it
        // goes to the target, and under about 7.07 units (squared 50) from myFlag it heads back to
        // the target. At 13 units (169) neither of the first two applies, so the destination is
        // kept.
        if (target && myFlagCarrier != tank)
        {
            if (agent.remainingDistance < 10)
            {
                if ((this_transform.position - target.position).sqrMagnitude < 150f)
                {
                    agent.SetDestination(myFlag.position);
                    following = false;
                }
            }

            if ((this_transform.position - target.position).sqrMagnitude > 200f)
            {
                agent.SetDestination(target.position);
            }

            if ((this_transform.position - myFlag.position).sqrMagnitude < 50f)
            {
                agent.SetDestination(target.position);
                following = false;
            }
        }
        else
        {
            // Angering runs only when the follow block is skipped, that is with no target or when
            // this ship is the recorded carrier.
            if (angering)
            {
                UpdateAngering();

                return;
            }
        }



        // This check stands apart from the chain below, so the chain can replace its destination
        // in the same frame; Nitro fires regardless.
        if (myFlagCarrier == null && !myFlagScript.onPedestal)
        {
            agent.SetDestination(myFlag.position);
            following = false;
            tank.AIWeaponFire(WeaponTypeEnum.Nitro);
        }

        // The carrier heads for Base's position directly, with no grid snap.
        if (myFlagCarrier == tank)
        {
            agent.SetDestination(Base.position);
            following = false;
            tank.AIWeaponFire(WeaponTypeEnum.Nitro);
        }
        else if (myFlagCarrier != null && myFlagCarrier.team != tank.team)
        {
            // With another team's ship recorded as carrier, target switches to myFlag and stays
            // there until GetTarget replaces it.
            target = myFlag;
            agent.SetDestination(target.position);
        }
        else if (attacker)
        {

            // Each enemy within about 31.6 units (squared 1000) of basePosition overrides the
            // destination, so the last such ship in Game.ShipsList wins.
            bool enemyNear = false;
            for (int i = 0; i < Game.ShipsList.Count; i++)
            {
                current = Game.ShipsList[i];
                if (current != tank && current.team != tank.team)
                {
                    if ((current.transform.position - basePosition).sqrMagnitude < 1000f)
                    {
                        enemyNear = true;
                        if (!following) { lastTarget = target; following = true; }
                        agent.SetDestination(current.transform.position);
                        if (current.type == ShipType.Middle)
                        {
                            if (agent.remainingDistance < 5)
                            {
                                if ((this_transform.position - agent.pathEndPosition).sqrMagnitude < 50)
                                {
                                    tank.ForceBomb();
                                }
                            }
                        }
                    }
                }
            }

            // Arriving under 4 path units and within 20 units of the path end clears attacker and
            // picks a random grid point, so this chase-and-wander mode ends after one arrival.
            if (!enemyNear && following) { agent.SetDestination(lastTarget.position); following = false; }
            else
            {
                if (agent.remainingDistance < 4)
                {
                    if ((this_transform.position - agent.pathEndPosition).sqrMagnitude < 20 * 20)
                    {
                        attacker = false;
                        agent.SetDestination(this_grid.GetRandomPoint());
                    }
                }
            }
        }
    }

    /// <summary>
    /// Retried until the agent has a path; it then cancels further FacePath calls and turns toward
    /// path.corners[1]. It needs no target and does not store the direction.
    /// </summary>
    void FacePath()
    {
        if (!agent || !agent.hasPath)
        {
            return;
        }
        CancelInvoke("FacePath");

        nextDir = tank.VectorToDir(basePosition - agent.path.corners[1]);
        tank.RotateTo(nextDir);
    }

    /// <summary>
    /// Also returns while the agent has no path; F5 and F6 presses turn the ship right and left by
    /// hand through isFree.
    /// </summary>
    public override void Act()
    {
        if (!agent || !agent.hasPath || IsInvoking("Cell"))
        {
            return;
        }

        move();

        if (Input.GetKeyDown(KeyCode.F6))
            turnRight();

        if (Input.GetKeyDown(KeyCode.F5))
            turnLeft();
    }

    void turnLeft()
    {
        isFree(Direction.LEFT);
    }

    int probability;

    /// <summary>
    /// Range(0, 10) gives 0 to 9, so a ship other than the recorded carrier starts angering on 3 of
    /// 10 calls (7, 8, 9).
    /// </summary>
    void StuckException2()
    {
        probability = UnityEngine.Random.Range(0, 10);
        if (myFlagCarrier != tank && probability > 6)
            angering = true;
    }

    void turnRight()
    {
        isFree(Direction.RIGHT);
    }

    void attack()
    {
        shoot();
    }

    void shoot()
    {
        tank.Fire();
    }

    Vector3 submarineOffset = Vector3.zero;
    Vector3 forPoint = new Vector3();
    Vector3 grid_vector3 = new Vector3();

    /// <summary>
    /// Cancels FacePath once a path exists, then, if a target is set, steps toward the grid point
    /// nearest corners[1].
    /// </summary>
    void move()
    {
        if (!agent || !agent.hasPath)
        {
            return;
        }

        CancelInvoke("FacePath");

        if (!target)
        {
            return;
        }
        
        if (temp_time <= DT._time)
        {
            // forPoint reduces to agent.path.corners[1]. It is re-snapped to the grid at most once
            // per 0.1 of DT._time, and the cached point is reused in between.
            forPoint = baseTransform.position - (baseTransform.position - agent.path.corners[1]);
            grid_vector3 = this_grid.GetNearestPoint(forPoint);
            temp_time = 0.1f + DT._time;
        }


        tank.Move(grid_vector3);
    }
    float temp_time = 0;

    /// <summary>
    /// 0 to 4 turns right and 5 to 9 turns left, an even split.
    /// </summary>
    void RandomRotate()
    {
        rand = UnityEngine.Random.Range(0, 10);
        if (rand > 4)
        {
            turnLeft();
        }
        else
        {
            turnRight();
        }
    }
    int rand;
    int dir = 1;

    Vector3 v_up;
    Vector3 v_down;
    Vector3 v_left;
    Vector3 v_right;
    Vector3 v_dniwe;

    Vector3 zero;

    /// <summary>
    /// Writes the result into the field zero before returning it; an unmatched direction gives
    /// Vector3.zero.
    /// </summary>
    Vector3 DirectionToVector3(Direction dir)
    {
        zero = Vector3.zero;
        switch (dir)
        {
            case Direction.RIGHT:
                zero = v_right;
                break;
            case Direction.UP:
                zero = v_up;
                break;
            case Direction.LEFT:
                zero = v_left;
                break;
            case Direction.DOWN:
                zero = v_down;
                break;
            case Direction.DNIWE:
                zero = v_dniwe;
                break;
            default:
                break;
        }

        return zero;
    }

    /// <summary>
    /// Casts a 12-unit forward ray from a point jittered sideways (up to 3.2 for Big ships, 1.5
    /// otherwise). It returns true on a Destructable hit or, for a Middle ship, a Mine whose Shell
    /// is on another team.
    /// </summary>
    bool isObstacleInDirection(Direction dir)
    {
        Vector3 direction = baseTransform.forward;
        float offset = tank.type == ShipType.Big ? 3.2f : 1.5f;
        Vector3 position = basePosition + baseTransform.right * UnityEngine.Random.Range(-offset, offset);
        RaycastHit[] hits = Physics.RaycastAll(position, direction, 12);
        foreach (RaycastHit hit in hits)
        {
            if (hit.collider.gameObject.CompareTag("Destructable") || tank.type == ShipType.Middle && hit.collider.gameObject.CompareTag("Mine")&& hit.collider.GetComponent<Shell>().team != tank.team)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// turnLeft and turnRight route through here, and the ship is turned by tank.RotateTo(dir,
    /// true).
    /// </summary>
    void isFree(Direction dir)
    {
        Vector2 V = new Vector2(0, 0);

        switch (dir)
        {
            case Direction.RIGHT:
                V = new Vector2(1, 0);
                break;
            case Direction.UP:
                V = new Vector2(0, 1);
                break;
            case Direction.LEFT:
                V = new Vector2(-1, 0);
                break;
            case Direction.DOWN:
                V = new Vector2(0, -1);
                break;
        }

        tank.RotateTo(dir, true);
    }

    /// <summary>
    /// Marks every corner of the current path with a sphere of radius 0.75 in the scene view.
    /// </summary>
    void OnDrawGizmos()
    {
        if (!Application.isPlaying || !agent || !agent.hasPath)
        {
            return;
        }

        //Draw all available corners

        Vector3[] allCorners = agent.path.corners;

        for (iUp = 0; iUp < allCorners.Length; iUp++)
        {
            Vector3 corner = allCorners[iUp];
            Draw(corner);
        }
    }


    void Draw(Vector3 t)
    {
        Vector3 of = new Vector3(0, 0, 0);
        Gizmos.DrawSphere(t + of, 0.75f);
        Gizmos.DrawSphere(t + of, 0.75f);
    }

    ShipBehaviour current;

    int submarineAttackingType = 0;

    int iUp;

    ShipBehaviour current_target_ship;
    Transform myTatget_t;
}
