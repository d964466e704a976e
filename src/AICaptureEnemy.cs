/*
 * Drives a NavMeshAgent-steered ship. Each frame Update picks a destination, and Act steps the
 * ship toward the grid point nearest the path's next corner. Update gives priority to angering
 * (UpdateAngering), then to deathmatch targeting (DeathmatchLogic), then to the flag branches. The
 * flag branches read the team's carrier from the static Game fields through myFlagCarrier. Timed
 * calls do the rest: RandomShoot reschedules itself to fire at random intervals, and FacePath
 * turns the ship toward the first path corner once a path exists. The agent is fetched on the
 * first Update that finds it missing, so Update, Act and FacePath do nothing before then.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Computer-controlled ship that goes for the enemy flag, carries it home, chases down whoever
/// holds its own flag and attacks enemies near it; in deathmatch it goes for the nearest enemy instead.
/// </summary>
public class AICaptureEnemy : BaseShipControls
{
    /// <summary>
    /// Transform tagged with the opposite team's name plus "Flag". AgentInit and the free-flag
    /// branch of Update make it the target.
    /// </summary>
    private Transform flag;
    private Transform myFlag;
    private Transform Base;
    private FlagParent myFlagScript;

    Vector3 t0;
    Vector3 t1;
    float turnTimestamp;
    public Transform target;
    Direction nextDir;
    private int currentWaypoint = 0;
    public bool attacker = false;
    bool following = false;
    /// <summary>
    /// Destination saved when the ship starts chasing a nearby enemy and restored once no enemy is
    /// near.
    /// </summary>
    Vector3 lastTarget;
    [SerializeField]
    NavMeshAgent agent;

    public float TurnDeltaTime = 2f;

    /// <summary>
    /// Stays false until the first RandomShoot call, so the call from Start only schedules the loop
    /// without firing.
    /// </summary>
    bool _randomShootInit = false;

    /// <summary>
    /// Every call after the first fires, and every call schedules the next one by name through
    /// Invoke, so a single call keeps the loop going. With a FireCooldown of 2, the next shot comes
    /// after 4.1 to 5 seconds.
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

    void Start()
    {
        // Caches the transform and the tank's grid, which every later random or nearest-point
        // lookup uses, so tank must already be set when Start runs.
        this_transform = transform;
        this_grid = tank.grid;

        // Unit vectors read by DirectionToVector3; DNIWE maps to (0,-1,0).
        v_right = new Vector3(1, 0, 0);
        v_up = new Vector3(0, 0, 1);
        v_left = new Vector3(-1, 0, 0);
        v_down = new Vector3(0, 0, -1);
        v_dniwe = new Vector3(0, -1, 0);

        RandomShoot();
        randomColor = new Color(RandomValue(), RandomValue(), RandomValue());
        // Per-ship random turn delay between 0.5 and 1.1, overwriting the field's value.
        TurnDeltaTime = UnityEngine.Random.Range(0.5f, 1.1f);
        turnTimestamp = 0;
        // Base and myFlag come from the same tag lookup, so they refer to the same object. A
        // missing tagged object throws here on .transform.
        Base = GameObject.FindGameObjectWithTag(tank.team.ToString() + "Flag").transform;
        myFlag = GameObject.FindGameObjectWithTag(tank.team.ToString() + "Flag").transform;

        myFlagScript = myFlag.GetComponent<FlagParent>();

        // The opponent's flag is found through the team's ToOpposite value.
        flag = GameObject.FindGameObjectWithTag(tank.team.ToOpposite().ToString() + "Flag").transform;
        myFlagCarrier = GetFlagCarrier(tank.team);

        // FacePath keeps returning until the agent has a path, and it is only rescheduled once Update
        // has fetched the agent.
        Invoke("FacePath", 0.5f);
    }

    /// <summary>
    /// Cancels pending StuckTimer invokes and turns the collider back on.
    /// </summary>
    void StuckTimer()
    {
        CancelInvoke("StuckTimer");
        collider.enabled = true;
    }

    /// <summary>
    /// Fires, then redirects the agent to a random grid point through StuckAvoidance2.
    /// </summary>
    void StuckException()
    {
        shoot();
        StuckAvoidance2();
    }

    /// <summary>
    /// Range(0, 10) yields 0 to 9, so a ship that is not its team's recorded carrier starts
    /// angering on 6 of 10 calls (values 4 to 9).
    /// </summary>
    void StuckException2()
    {
        probability = UnityEngine.Random.Range(0, 10);
        if (myFlagCarrier != tank && probability > 3)
            angering = true;
    }

    /// <summary>
    /// Sets the opponent's flag as target and starts the agent toward it; agent must already be
    /// assigned.
    /// </summary>
    void AgentInit()
    {
        target = flag;
        agent.SetDestination(target.position);
    }



    private ShipBehaviour GetFlagCarrier(TeamType team)
    {
        return team == TeamType.Red ? Game.RedFlagCarrier : Game.BlueFlagCarrier;
    }

    /// <summary>
    /// Reads and writes the static Game carrier field for this ship's team, so every ship of that
    /// team sees the same value.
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
    /// A random grid point is picked only when under 8 units of path remain and the ship is within
    /// 20 units (squared 400) of the path end; otherwise the current destination stands.
    /// </summary>
    void StuckAvoidance()
    {
        if (agent.remainingDistance < 8)
        {
            if ((this_transform.position - agent.pathEndPosition).sqrMagnitude < 20 * 20)
            {
                agent.SetDestination(this_grid.GetRandomPoint());
            }
        }
    }

    /// <summary>
    /// Requires a target and an active, enabled agent, since Unity only accepts SetDestination on
    /// an active agent.
    /// </summary>
    void StuckAvoidance2()
    {
        if (target != null && agent != null && agent.isActiveAndEnabled)
        {
            agent.SetDestination(this_grid.GetRandomPoint());
        }
    }

    /// <summary>
    /// The base class runs first. While realtimeSinceStartup is below angeringCooldown, the agent
    /// keeps its old destination; otherwise it heads for lastNearShip.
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
    /// Runs each frame while angering. submarineAttackingType holds a small state: 0 none, 1 a
    /// bombing run toward submarineOffset, 2 stop nearby and shoot, -1 just after a bomb drop.
    /// Choosing a state for a still Middle target uses up the frame, and a target that moves or
    /// changes type resets the state to 0.
    /// </summary>
    private void UpdateAngering()
    {
        if (lastNearShip == null)
        {
            StopAngering();
            return;
        }
        // Because && binds tighter than ||, state -1 starts a new run without the random roll or
        // the bomb count check.
        if (lastNearShip != null && lastNearShip.type == ShipType.Middle && !lastNearShip.isMoving && submarineAttackingType <= 0)
        {
            if (submarineAttackingType == -1
                || UnityEngine.Random.Range(0, 100) < GameSettingsController.Config.AISubmarineMinesAttackingProbability
                && tank.Bombs > 0)
            {
                // The aim point lies past the target: a ship at (0,0,0) and a target at (10,0,0)
                // give an offset of (17,0,0), 7 units beyond it.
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
        if (submarineAttackingType==1)
        {
            // Squared 60 is about 7.7 units. On arrival the bomb drops, the agent heads back to
            // lastPosition and the state becomes -1.
            if((submarineOffset-this_transform.position).sqrMagnitude<60)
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
        if(submarineAttackingType==2)
        {
            // dist() is squared, so the agent stops within 20 units, and the ship shoots every
            // frame while in state 2.
            if (dist() < 400)
            {
                agent.Stop();
            }
            shoot();
            return;
        }



        if(lastNearShip.team != tank.team)
        {
            // roll is 0 to 3, so a missile goes out on half of the frames spent within 50 to 400
            // remaining path units of an enemy.
            int roll = UnityEngine.Random.Range(0, 4);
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

        // The squared distance from lastPosition is compared with the configured return radius, so
        // that radius is in squared units. Beyond it the ship stops angering and returns.
        if ((this_transform.position - lastPosition).sqrMagnitude > GameSettingsController.Config.GetReturnRadius(tank.tactics))
        {
            StopAngering();
            return;
        }
        agent.SetDestination(lastNearShip.transform.position);
    }

    /// <summary>
    /// Squared distance to lastNearShip; callers compare it against squared thresholds.
    /// </summary>
    float dist()
    {
        return (lastNearShip.transform.position - this_transform.position).sqrMagnitude;
    }

    /// <summary>
    /// Sends the agent back to lastPosition and clears the submarine state, so the next engagement
    /// starts from 0.
    /// </summary>
    protected override void StopAngering()
    {
        base.StopAngering();
        agent.SetDestination(lastPosition);
        submarineAttackingType = 0;
    }

    private const float FieldOfView = 500f;


    /// <summary>
    /// Targets the nearest ship of another team each frame. With no such ship, it falls back to
    /// StuckAvoidance wandering.
    /// </summary>
    void DeathmatchLogic()
    {
        // shipsList and distances line up by index, with each entry's squared distance from this
        // ship.
        List<ShipBehaviour> shipsList = new List<ShipBehaviour>();
        List<float> distances = new List<float>();

        for (int i = 0; i < Game.ShipsList.Count; i++)
        {
            current = Game.ShipsList[i];
            if (current != tank && current.team != tank.team)
            {
                shipsList.Add(current);
                // Distances are squared and measured from basePosition.
                distances.Add((current.transform.position - basePosition).sqrMagnitude);
            }
        }

        if (shipsList == null ||shipsList.Count==0)
        {
            StuckAvoidance();
            return;
        }
        int nearId = -1;
        float minDistance = float.PositiveInfinity;

        // Keeps a running minimum: distances [50, 20, 30] set nearId to 0, then 1, and 30 leaves
        // it at 1. Equal distances keep the earlier ship.
        for (int i = 0; i < shipsList.Count; i++)
        {
            float prev = minDistance;
            minDistance = Mathf.Min(minDistance, distances[i]);
            if (prev != minDistance)
            {
                nearId = i;
            }
        }

        if (shipsList[nearId] == null)
        {
            StuckAvoidance();
            return;
        }


        agent.SetDestination(shipsList[nearId].transform.position);
        // Against a Middle ship, a bomb is forced once under 5 units of path remain and the ship
        // is within about 7.07 units (squared 50) of the path end.
        if(shipsList[nearId].type == ShipType.Middle)
        {
            if(agent.remainingDistance<5)
            {
                if ((this_transform.position - agent.pathEndPosition).sqrMagnitude < 50)
                {
                    tank.ForceBomb();
                }
            }
        }
    }

    /// <summary>
    /// Each frame picks one behaviour in priority order and returns after it, so angering overrides
    /// deathmatch and both override the flag logic.
    /// </summary>
    void Update()
    {
        //If agent is not connected then we can't do anything
        if (!agent)
        {
            // The agent is fetched on the first frame that finds it missing, and FacePath then retries
            // every half second until it aims the ship once.
            agent = GetComponent<NavMeshAgent>();
            InvokeRepeating("FacePath", 0.5f, 0.5f);
            return;
        }
        if (!agent.enabled)
            return;


        if (angering)
        {
            UpdateAngering();
            return;
        }

        if (Game.gameMode == (int)ModeTypes.DeathMatch)
        {
            DeathmatchLogic();
            return;
        }

        // Only the first matching branch runs: this ship is the recorded carrier; no carrier and
        // own flag off its pedestal; no carrier; a carrier from another team; otherwise a carrier
        // from this team, in which case the ship chases nearby enemies.
        if (myFlagCarrier == tank)
        {
            // The destination is snapped to the grid point nearest Base, and Nitro fires on every
            // frame of this branch.
            agent.SetDestination(this_grid.GetNearestPoint(Base.position));
            tank.AIWeaponFire(WeaponTypeEnum.Nitro);
        }
        else if (myFlagCarrier == null && !myFlagScript.onPedestal)
        {
            agent.SetDestination(myFlag.position);
            following = false;
            tank.AIWeaponFire(WeaponTypeEnum.Nitro);
        }
        else if (myFlagCarrier == null)
        {
            // following is set here as well, so Act keeps shooting while the ship heads for the
            // opponent's flag.
            following = true; target = flag; lastTarget = target.position; agent.SetDestination(target.position);
        }
        else if (myFlagCarrier.team != tank.team)
        {
            following = true; target = myFlag; lastTarget = target.position; agent.SetDestination(target.position);
            tank.AIWeaponFire(WeaponTypeEnum.Nitro);
        }
        else
        {
            // Every enemy within about 31.6 units (squared 1000) of basePosition overrides the
            // destination, so the last one in Game.ShipsList order wins.
            bool enemyNear = false;
            for (int i = 0; i < Game.ShipsList.Count; i++)
            {
                current = Game.ShipsList[i];
                if (current != tank && current.team != tank.team)
                {
                    if ((current.transform.position - basePosition).sqrMagnitude < 1000f)
                    {
                        enemyNear = true;
                        // lastTarget is saved only when a chase begins, so the pre-chase
                        // destination survives a chain of close enemies.
                        if (!following) { lastTarget = target.position; following = true; }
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

            // With no enemy near, an ongoing chase ends by restoring lastTarget. In every other
            // case, the ship wanders to a random grid point once under 5 path units remain and it
            // is within 20 units of the path end.
            if (!enemyNear && following) { agent.SetDestination(lastTarget); following = false; }
            else
            {
                if (agent.remainingDistance < 5)
                {
                    if ((this_transform.position - agent.pathEndPosition).sqrMagnitude < 20 * 20)
                    {
                        agent.SetDestination(this_grid.GetRandomPoint());
                    }
                }
            }
        }
    }


    /// <summary>
    /// Retried until the agent has a path. It then cancels further FacePath invokes, turns toward
    /// path.corners[1] (the first corner after the agent's own position) and records currentDir.
    /// </summary>
    void FacePath()
    {
        if (!agent || !agent.hasPath)
        {
            return;
        }
        CancelInvoke("FacePath");
        if (!target)
        {
            Debug.LogWarning("I've lost target");
            return;
        }

        nextDir = tank.VectorToDir(basePosition - agent.path.corners[1]);
        tank.RotateTo(nextDir);
        currentDir = nextDir;
    }

    /// <summary>
    /// Does nothing without an agent or while a "Cell" invoke is pending. Otherwise it steps along
    /// the path and fires when the forward raycast reports a blocker, and again while following is
    /// set.
    /// </summary>
    public override void Act()
    {
        if (!agent || IsInvoking("Cell"))
        {
            return;
        }
        move();
        if (isObstacleInDirection(currentDir))
        { shoot(); }
        if (following)
        {
            shoot();
        }
    }

    /// <summary>
    /// Last direction FacePath turned to; it starts as DOWN and is passed to the obstacle check.
    /// </summary>
    private Direction currentDir = Direction.DOWN;

    int dir = 1;
    void turnLeft()
    {
        tank.RotateTo(tank.GetLeftDirection());
    }

    void turnRight()
    {
        tank.RotateTo(tank.GetRightDirection());
    }

    void attack()
    {
        shoot();
    }

    void shoot()
    {
        tank.Fire();
    }

    /// <summary>
    /// Bombing-run aim point set by UpdateAngering.
    /// </summary>
    Vector3 submarineOffset = Vector3.zero;
    Vector3 forPoint = new Vector3();
    Vector3 grid_vector3 = new Vector3();
    /// <summary>
    /// DT._time until which move keeps reusing grid_vector3.
    /// </summary>
    float temp_time = 0;

    void move()
    {
        if (!agent || !agent.hasPath)
        {
            return;
        }
        // Once the ship moves along a path, any pending FacePath call is cancelled.
        CancelInvoke("FacePath");
        if (!target)
        {
            return;
        }
        
        if (temp_time <= DT._time)
        {
            // forPoint reduces to agent.path.corners[1] itself. It is snapped to the grid at most
            // once per 0.1 of DT._time, and tank.Move gets the cached point on every call in
            // between.
            forPoint = baseTransform.position - (baseTransform.position - agent.path.corners[1]);
            grid_vector3 = this_grid.GetNearestPoint(forPoint);
            temp_time = 0.1f + DT._time;
        }
        tank.Move(grid_vector3);
    }

    /// <summary>
    /// Range(0, 10) gives 0 to 9, so 5 to 9 turn left and 0 to 4 turn right, an even split.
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
    int probability;
    int submarineAttackingType = 0;
    int iUp;

    /// <summary>
    /// Writes the result into the shared field zero before returning it; a direction without a case
    /// yields Vector3.zero.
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
    /// Casts a 12-unit ray along the forward axis from a point shifted sideways at random, up to
    /// 3.2 units for Big ships and 1.5 for others. It returns true on the first hit tagged
    /// Destructable or, for a Middle ship, a Mine whose Shell belongs to another team.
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


    float RandomValue()
    {
        return UnityEngine.Random.Range(0f, 1f);
    }

    /// <summary>
    /// Scene-view marker in this ship's random colour: a sphere at the ship and a line to the
    /// agent's destination.
    /// </summary>
    void OnDrawGizmos()
    {
        if (!Application.isPlaying || !agent || !agent.hasPath)
        {
            return;
        }
        Gizmos.color = randomColor;
        Gizmos.DrawSphere(basePosition, 3f);
        Gizmos.DrawLine(basePosition, agent.destination);
    }
    private Color randomColor;
    Transform this_transform;
    Grid this_grid;

    private Vector3 v_up;
    private Vector3 v_down;
    private Vector3 v_left;
    private Vector3 v_right;
    private Vector3 v_dniwe;

    Vector3 zero;

    Vector3 ship_position = new Vector3();

    ShipBehaviour current;
}
