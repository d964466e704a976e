/*
 * Runs an AI ship for the flag game by steering a NavMeshAgent. Update picks a destination each
 * frame, in a fixed order of priority: chasing a nearby ship, the team flag's carrier state, a
 * roaming chase of enemies, or a patrol of the path waypoints. Act advances to the next waypoint
 * when close, fires at obstacles or while chasing, and then calls move. move drives the tank
 * toward the agent's next path corner, snapped to the grid. RandomShoot and FacePath run on Invoke
 * timers, and target, following, lastTarget and submarineAttackingType are shared across these
 * methods.
 */
using UnityEngine;
using System;

public class AIGuardZone : BaseShipControls
{
    private const float FieldOfView = 500f;
    public Path path;

    /// <summary>
    /// Index into path.points: Act steps it by dir and wraps to 0 past the end, while AvoidStuck
    /// replaces it with a random index.
    /// </summary>
    private int currentWaypoint = 0;
    private Transform Base;
    private Transform myFlag;
    private FlagParent myFlagScript;
    /// <summary>
    /// Makes the first RandomShoot call only schedule the timer, so the ship does not fire at
    /// Start.
    /// </summary>
    private bool _randomShootInit = false;
    public bool attacker = false;
    private bool following;
    /// <summary>
    /// Destination saved when a chase begins, so the patrol target can be restored when no enemy is
    /// near.
    /// </summary>
    private Vector3 lastTarget;
    private Vector3 t0, t1;
    public Vector3 target;
    private Direction nextDir;
    /// <summary>
    /// Reads and writes the static Game carrier slot that belongs to this tank's team: Red uses
    /// RedFlagCarrier and any other team uses BlueFlagCarrier.
    /// </summary>
    private ShipBehaviour myFlagCarrier
    {
        get { return GetFlagCarrier(tank.team); }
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
    [SerializeField]
    private UnityEngine.NavMeshAgent agent;
    /// <summary>
    /// Overwritten in Start with a random value from 0.5 to 1.1.
    /// </summary>
    public float TurnDeltaTime = 2.0f;
    private Direction currentDir = Direction.DOWN;
    private Color randomColor;

    private void RandomShoot()
    {
        if (_randomShootInit)
        {
            shoot();
        }
        _randomShootInit = true;
        // Reschedules itself, so it keeps firing for the object's lifetime; with FireCooldown 2
        // the next shot comes after a random 4.1 to 5 seconds.
        Invoke("RandomShoot", UnityEngine.Random.Range(tank.FireCooldown + 2.1f, tank.FireCooldown * 2.5f));
    }
    
    private void Start()
    {
        this_transform = transform;
		
        this_grid = tank.grid;
        v_right = new Vector3(1, 0, 0);
        v_up = new Vector3(0, 0, 1);
        v_left = new Vector3(-1, 0, 0);
        v_down = new Vector3(0, 0, -1);
        v_dniwe = new Vector3(0, -1, 0);

        RandomShoot();
        randomColor = new Color(RandomValue(), RandomValue(), RandomValue());
        TurnDeltaTime = UnityEngine.Random.Range(0.5f, 1.1f);

        // Snaps each waypoint to the grid in place, which changes the array held by the Path
        // component itself.
        for (iUp = 0; iUp < path.points.Length; iUp++)
        {
            path.points[iUp] = this_grid.GetNearestPoint(path.points[iUp], Vector3.zero);
        }

        // The tag is built from the team name, so a Red tank looks up "RedFlag".
        myFlag = GameObject.FindGameObjectWithTag(tank.team + "Flag").transform;
        myFlagScript = myFlag.GetComponent<FlagParent>();
        // Resolves to the same tagged object as myFlag, so "returning to Base" means moving to
        // that flag object's position.
        Base = GameObject.FindGameObjectWithTag(tank.team + "Flag").transform;
        // Writes back the value it just read, so the static slot is unchanged.
        myFlagCarrier = GetFlagCarrier(tank.team);
        // FacePath does nothing until the agent has a path, so it is retried from Update when the
        // agent was missing at start.
        Invoke("FacePath", 0.5f);
    }

    private void StuckTimer()
    {
        // Cancels any pending StuckTimer call, then re-enables the collider.
        CancelInvoke("StuckTimer");
        collider.enabled = true;
    }

    private void StuckException()
    {
        shoot();
        StuckAvoidance2();
    }

    private void StuckAvoidance2()
    {
        // Sends the agent to a random grid point, but only when the agent exists and is active.
        if(agent != null && agent.isActiveAndEnabled)
        {
            agent.SetDestination(this_grid.GetRandomPoint());
        }
    }

    private void AgentInit()
    {
        target = path.points[0];
        agent.SetDestination(target);
    }

    private ShipBehaviour GetFlagCarrier(TeamType team)
    {
        return team == TeamType.Red ? Game.RedFlagCarrier : Game.BlueFlagCarrier;
    }

    /// <summary>
    /// The base call runs first; while realtimeSinceStartup is below angeringCooldown, the
    /// destination is left as it was.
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
    /// Runs each frame while angering, as a small state machine on submarineAttackingType: 0 is a
    /// plain chase, 1 is driving to a mine drop point, 2 is stopping and shooting, and -1 means a
    /// mine was just dropped.
    /// </summary>
    private void UpdateAngering()
    {
        if (lastNearShip == null)
        {
            StopAngering();
            return;
        }
        // Starts only against a stationary Middle ship. A value of -1 always chooses the mine run
        // again; otherwise a random roll against the config probability, with bombs in stock,
        // chooses it. The return means the chosen mode acts from the next frame.
        if (lastNearShip != null && lastNearShip.type == ShipType.Middle && !lastNearShip.isMoving && submarineAttackingType <= 0)
        {
            
            if (submarineAttackingType == -1 || UnityEngine.Random.Range(0, 100) < GameSettingsController.Config.AISubmarineMinesAttackingProbability && tank.Bombs > 0)
            {
                // The drop point lies past the target at 1.7 times its offset: from (0,0,0) with
                // the target at (10,0,0), the offset is (17,0,0).
                var difference = (lastNearShip.transform.position - this_transform.position) * 1.7f;
                submarineOffset = this_transform.position + difference;
                submarineAttackingType = 1;
            }
            else
            {
                submarineAttackingType = 2;
            }
            return;
        }
        // Leaves modes 1 and 2 as soon as the target moves or is no longer a Middle ship.
        if((submarineAttackingType > 0) && (lastNearShip == null || lastNearShip.type != ShipType.Middle || lastNearShip.isMoving))
        {
            submarineAttackingType = 0;
        }

        if (submarineAttackingType == 1)
        {
            // A squared distance below 60 means within about 7.7 units.
            if ((submarineOffset - this_transform.position).sqrMagnitude < 60)
            {
                tank.AIBomb();
                agent.SetDestination(lastPosition);
                // If the target is still stationary on the next frame, the -1 value sends the ship
                // on another mine run.
                submarineAttackingType = -1;
            }
            else
            {
                agent.SetDestination(submarineOffset);
            }
        }
        else if (submarineAttackingType == 2)
        {
            // dist() is squared, so 400 means 20 units; the agent halts, but shooting goes on
            // every frame.
            if (dist() < 400)
            {
                agent.Stop();
            }
            shoot();
        }
        else
        {
            if (lastNearShip.team != tank.team)
            {
                // The integer Range excludes its upper bound, so roll is 1 or 2, and the missile
                // branch fires half the time.
                int roll = UnityEngine.Random.Range(1, 3);
                if (lastNearShip.type == ShipType.Big || lastNearShip.type == ShipType.Middle || lastNearShip.type == ShipType.Small)
                {
                    // remainingDistance is a plain distance, not squared, so this band is 50 to
                    // 400 units of path left.
                    if (agent.remainingDistance < 400 && agent.remainingDistance > 50)
                    {
                        if (roll > 1)
                        {
                            tank.AIWeaponFire(WeaponTypeEnum.Missile);
                        }
                    }
                }
            }

            // Compares the squared distance from lastPosition with the configured value for this
            // tank's tactics; past it the chase ends.
            if ((this_transform.position - lastPosition).sqrMagnitude > GameSettingsController.Config.GetReturnRadius(tank.tactics))
            {
                StopAngering();
            }
            else
            {
                agent.SetDestination(lastNearShip.transform.position);
            }
        }
    }

    /// <summary>
    /// Squared distance to lastNearShip; callers compare it against squared thresholds.
    /// </summary>
    float dist()
    {
        return (lastNearShip.transform.position - this_transform.position).sqrMagnitude;
    }

    protected override void StopAngering()
    {
        base.StopAngering();
        // Sends the agent back to lastPosition and clears any mine or stop-and-shoot mode.
        agent.SetDestination(lastPosition);
        submarineAttackingType = 0;
    }

    private void Update()
    {
        // The first frame without an agent only fetches it and starts retrying FacePath; nothing else
        // runs that frame.
        if (!agent)
        {
            // That fetch is followed by FacePath on a 0.5 s repeating timer, which FacePath
            // cancels once the agent has a path.
            agent = GetComponent<UnityEngine.NavMeshAgent>();
            InvokeRepeating("FacePath", 0.5f, 0.5f);
            return;
        }
        if (!agent.enabled)
        {
            return;
        }

        if (angering)
        {
            UpdateAngering();
            return;
        }
        // Own flag off its pedestal with no carrier: go to the flag and use nitro.
        if ((myFlagCarrier == null) && (!myFlagScript.onPedestal))
        {
            agent.SetDestination(myFlag.position);
            following = false;
            tank.AIWeaponFire(WeaponTypeEnum.Nitro);
        }
        else if ((myFlagCarrier == tank))
        {
            agent.SetDestination(Base.position);
            following = false;
            tank.AIWeaponFire(WeaponTypeEnum.Nitro);
        }
        else if ((myFlagCarrier != null) && (myFlagCarrier.team != tank.team))
        {
            // The flag carrier is on the other team: track the flag's position each frame without
            // changing the following state.
            target = myFlag.position;
            agent.SetDestination(target);
            Debug.Log(gameObject.name + " is following " + myFlag.name);
            Debug.DrawLine(basePosition, target, Color.cyan);
        }
        else if (attacker)
        {
            bool enemyNear = false;
            // Every enemy within about 31.6 units (squared distance under 1000) overwrites the
            // destination, so the last such ship in ShipsList becomes the one chased.
            for (iUp = 0; iUp < Game.ShipsList.Count; iUp++)
            {
                current = Game.ShipsList[iUp];
                if ((current != tank) && (current.team != tank.team) && ((current.transform.position - basePosition).sqrMagnitude < 1000))
                {
                    enemyNear = true;
                    if (!following)
                    {
                        lastTarget = target;
                        following = true;
                    }
                    agent.SetDestination(current.transform.position);
                    // A mine is forced only next to a Middle enemy, when the path is nearly done
                    // and its end lies within about 7 units.
                    if ((current.type == ShipType.Middle) && (agent.remainingDistance < 5f) && (this_transform.position - agent.pathEndPosition).sqrMagnitude < 50)
                    {
                        tank.ForceBomb();
                    }
                }
            }
            // When no enemy is near after a chase, the saved patrol target is restored; otherwise,
            // when the ship sits near its path end (less than 4 left, end within about 17.3
            // units), a new waypoint is picked.
            if (!enemyNear && following)
            {
                agent.SetDestination(lastTarget);
                following = false;
            }
            else if (agent.remainingDistance < 4f )
            {
                if ((this_transform.position - agent.pathEndPosition).sqrMagnitude < 300)
                {
                    AvoidStuck();
                }
            }
        }
        else
        {
            if (agent.remainingDistance < 4f)
            {
                if ((this_transform.position - agent.pathEndPosition).sqrMagnitude < 300)
                {
                    AvoidStuck();
                }
            }
        }
    }

    /// <summary>
    /// Clears the chase mode as well, so this ship stops chasing enemies until the public flag is
    /// set again elsewhere.
    /// </summary>
    void AvoidStuck()
    {
        attacker = false;
        following = false;
        currentWaypoint = UnityEngine.Random.Range(0, path.points.Length);
        target = path.points[currentWaypoint];
        agent.SetDestination(target);
    }

    void FacePath()
    {
        // Waits for a computed path, because corners[1] is the first corner after the start.
        if (!(agent && agent.hasPath))
        {
            return;
        }

        CancelInvoke("FacePath");

        // Passes the vector from the next corner to the ship into VectorToDir, and records the
        // result as currentDir for the obstacle check in Act.
        nextDir = tank.VectorToDir(basePosition - agent.path.corners[1]);
        tank.RotateTo(nextDir);
        currentDir = nextDir;
    }
    
    private void StuckException2()
    {
        // Range(0, 10) gives 0 to 9, so values above 3 give a 6 in 10 chance to start angering,
        // unless this tank holds its team's carrier slot.
        probability = UnityEngine.Random.Range(0, 10);
        if ((myFlagCarrier != tank) && (probability > 3))
        {
            angering = true;
        }
    }
    
    public override void Act()
    {
        // Does nothing while no agent is found or a "Cell" invoke is pending.
        if (!agent || IsInvoking("Cell"))
        {
            return;
        }
        // Compares grid-snapped positions, so the waypoint counts as reached within 5.6588354
        // units after snapping, and only while not chasing.
        if ((this_grid.GetNearestPoint(basePosition, Vector3.zero) - this_grid.GetNearestPoint(target, Vector3.zero)).magnitude <= 5.6588354f && !following)
        {
            currentWaypoint += dir;
            if (currentWaypoint >= path.points.Length)
            {
                currentWaypoint = 0;
            }
            target = path.points[currentWaypoint];
            agent.SetDestination(target);
        }

        if (isObstacleInDirection(currentDir))
        {
            shoot();
        }
        if (following)
        {
            shoot();
        }
        // Movement runs on every Act call that passes the early return, after any shots.
        move();
    }

    private void turnLeft()
    {
			
        tank.RotateTo(tank.GetLeftDirection());
    }

    private void turnRight()
    {
			
        tank.RotateTo(tank.GetRightDirection());
    }

    private void attack()
    {
			
        shoot();
    }

    private void shoot()
    {
			
        tank.Fire();
    }

	private int iUp;
	private Grid this_grid;
	private Vector3 v_up, v_down, v_left, v_right, v_dniwe, 
	forPoint, grid_vector3, zero;
	private ShipBehaviour current;
	private int submarineAttackingType = 0;
	private int probability;
	private Vector3 submarineOffset = Vector3.zero;
	private Transform this_transform;
	private float temp_time;
	private int rand;
	/// <summary>
	/// Step added to currentWaypoint in Act; Act wraps it only at the upper end.
	/// </summary>
	private int dir = 1;
    private void move()
    {
        if (!agent || !agent.hasPath)
        {
            return;
        }
        // A path now exists, so any FacePath retries are no longer needed.
        CancelInvoke("FacePath");
		
		// Recomputes the move point at most once per 0.1 of DT._time. temp_time starts at 0, so
		// the first call computes it, and later calls reuse the cached grid_vector3.
		if(temp_time <= DT._time)
		{
			// The expression reduces to agent.path.corners[1], which is then snapped to the grid.
			forPoint = baseTransform.position - (baseTransform.position - agent.path.corners[1]);
			grid_vector3 = this_grid.GetNearestPoint(forPoint, Vector3.zero);
			temp_time = 0.1f + DT._time;
		}
		
        tank.Move(grid_vector3);
    }

    private void RandomRotate()
    {
        // Values 5 to 9 turn left and 0 to 4 turn right, an even split.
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
	
	
	

    private Vector3 DirectionToVector3(Direction dir)
    {
        // Uses the shared zero field as scratch space; a direction not listed returns
        // Vector3.zero.
        zero = Vector3.zero;
        switch (dir)
        {
            case Direction.RIGHT: zero = v_right; break;
            case Direction.UP: zero = v_up; break;
            case Direction.LEFT: zero = v_left; break;
            case Direction.DOWN: zero = v_down; break;
            case Direction.DNIWE: zero = v_dniwe; break;
        }
        return zero;
    }
    
    bool isObstacleInDirection(Direction dir)
    {
        // Uses the ship's forward axis rather than the dir argument, with the ray start shifted
        // sideways at random by up to 1.5 units, or 3.2 for Big ships, so repeated calls sample
        // the hull width.
        Vector3 direction = baseTransform.forward;
        float spreadRange = tank.type != ShipType.Big ? 1.5f : 3.2f;
				Vector3 randPosition = basePosition + (baseTransform.right * UnityEngine.Random.Range(-spreadRange, spreadRange));
        RaycastHit[] hits = Physics.RaycastAll(randPosition, direction, 12f);
        foreach (RaycastHit hit in hits)
        {
            // Blocks on any Destructable within 12 units; Middle ships also treat enemy mines as
            // obstacles.
            if (hit.collider.gameObject.CompareTag("Destructable") || ((tank.type == ShipType.Middle) && hit.collider.gameObject.CompareTag("Mine") && (hit.collider.GetComponent<Shell>().team != tank.team)))
            {
                return true;
            }
        }
        return false;
    }

    bool isFree(Direction dir)
    {
        Vector2 v = new Vector2(0, 0);
        switch (dir)
        {
            case Direction.RIGHT: v = new Vector2(1, 0); break;
            case Direction.UP: v = new Vector2(0, 1); break;
            case Direction.LEFT: v = new Vector2(-1, 0); break;
            case Direction.DOWN: v = new Vector2(0, -1); break;
        }
        // Looks one grid cell away along the direction; a direction not in the switch leaves v at
        // zero and tests the current cell.
        Vector3 nearestPos = new Vector3(basePosition.x + Math.Sign(v.x) * tank.gridSize, basePosition.y, basePosition.z + Math.Sign(v.y) * tank.gridSize);
        // Free means the grid does not return its Constants.Vector3Exception marker for that cell.
        return !(this_grid.GetNearestPoint(nearestPos, basePosition) == Constants.Vector3Exception);
    }

    private float RandomValue()
    {
        return UnityEngine.Random.Range(0.0f, 1.0f);
    }

    private void OnDrawGizmos()
    {
        if (!Application.isPlaying || !agent || !agent.hasPath)
            return;
        // Each ship draws in its own random colour from Start, with a line to its current agent
        // destination.
        Gizmos.color = randomColor;
        Gizmos.DrawSphere(basePosition, 3);
        Gizmos.DrawLine(basePosition, agent.destination);
    }

    private void Draw(Vector3 t)
    {
        Vector3 offset = new Vector3(0, 0, 0);
        Gizmos.DrawSphere(t + offset, 0.75f);
        Gizmos.DrawSphere(t + offset, 0.75f);
    }
}
