/*
 * Runs one ship: its setup, grid and free movement, diving, weapons, mines, flag capture, damage
 * and death. Start reads gameplay data from GameSettingsController.Config in Initialize, adds a
 * NavMeshAgent that stays disabled for the first 1.1 seconds, and then InitMovement snaps the ship
 * to its grid. Each frame Update runs the submarine dive timers and the floating height, toggles
 * the layer and audio, calls controls.Act, and translates the ship forward by Acceleration. The
 * controls drive the ship through Move, RotateTo and the fire and bomb methods, each gated by its
 * own pair of timestamp and cooldown. Trigger callbacks refill mines at respawn points and move
 * flags through the shared Game carrier slots. Hit applies damage; on death it queues a
 * replacement through the Spawner and strips this object down to its sinking mesh.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShipBehaviour : MonoBehaviour
{
    /// <summary>
    /// Update puts a Middle ship on underwaterLayer only while it is fully submerged and heading
    /// down, and puts it back on startLayer otherwise.
    /// </summary>
    private const int startLayer = 11, underwaterLayer = 16;

    /// <summary>
    /// Assigned in Initialize for Blue ships only, and SaveWeaponState writes to it for Blue only,
    /// so Red ships never use it.
    /// </summary>
    private ItemsInTheShip shipDataContainer;

    public float FireCooldown;
    public ShipConfig shipConfig;
    public static float StuckDelay = 0.2f;
    /// <summary>
    /// Read by both fire paths. AIWeaponFire compares it with the requested type, and Hit passes it
    /// to the Spawner so the replacement ship keeps it.
    /// </summary>
    public WeaponTypeEnum weaponType
    {
        get;
        set;
    }
    /// <summary>
    /// Each shot that passes its gates lowers this by one. On death a Red ship has it reset to
    /// maxWeaponCount before respawning, while a Blue ship passes on what it has left.
    /// </summary>
    public int weaponCount
    {
        get;
        set;
    }
    public int maxWeaponCount
    {
        get;
        set;
    }

    /// <summary>
    /// While this is true, Update counts diveTime down and holds the submarine submerged and
    /// stopped. Move also refuses to move an AI Middle ship.
    /// </summary>
    public bool bulletIsClose
    {
        get;
        set;
    }

    /// <summary>
    /// Update clears this when a forced dive ends and sets it again once upTime has counted down.
    /// </summary>
    public bool CanDive
    {
        get;
        set;
    }


    /// <summary>
    /// The fire gates pass when DT._time minus the matching timestamp exceeds the matching
    /// cooldown. The after-fire timestamps feed the slowdown check in Move.
    /// </summary>
    private float WeaponFireCooldown;
    private float WeaponAfterFireCooldown;
    private float WeaponFireTimestamp;
    private float afterWeaponFireTimestamp;
    private float WeaponSpeed;
    public float ProjectileSpeed;
    /// <summary>
    /// Initialize copies the inspector ProjectileSpeed here. Move rebuilds ProjectileSpeed from
    /// this baseline on every call, so the nitro bonus is added once and never piles up.
    /// </summary>
    private float ProjectileSpeedWithoutNitro;
    private float fireTimestamp;
    private float afterFireTimestamp;
    private float AfterFireCooldown;
    private float bombTimestamp;
    private float BombCooldown;
    /// <summary>
    /// Local positions of child helper objects, read in Initialize. Each spawn method passes one of
    /// them together with this transform to the spawned object's Set.
    /// </summary>
    private Vector3 FireHelper, FireHelper2, BombHelper, WeaponHelper;
    public int MaxHitPoints;
    private int HitPoints;
    private int MaxBombs;
    /// <summary>
    /// AI ships start with three times MaxBombs. Reload only refills to MaxBombs.
    /// </summary>
    internal int Bombs;
    private bool _sbo;
    /// <summary>
    /// True from the moment Move starts surfacing a submerged Middle ship. The Underwater setter
    /// clears it when Underwater goes false, and so do CancelAll and the forced dive in Update.
    /// </summary>
    private bool ShouldBeOnwater
    {
        get { return _sbo; }
        set { _sbo = value; }
    }
    private bool ShootUnderwater;
    private float BombReloadDelay;
    internal float Acceleration;
    /// <summary>
    /// OnCollisionStay adds to this for Big ships touching Destructable objects. Both
    /// OnCollisionEnter and OnCollisionExit reset it to 0.
    /// </summary>
    private float DestructionTimer;
    private float FloatingSpeed, FloatingStartedTime;
    private bool underwater;

    internal BaseShipControls controls;
    internal Direction currentDirection;
    /// <summary>
    /// The endpoints that UpdateFloating lerps the y position between, timed from
    /// FloatingStartedTime.
    /// </summary>
    private float fromFloating, toFloating;
    public Grid grid;

    public TeamType team = TeamType.Blue;
    /// <summary>
    /// Starts at -1. For Blue ships Initialize uses it as the index into
    /// GameSettingsController.Config.
    /// </summary>
    private int index = -1;

    /// <summary>
    /// The first forced dive lasts 3 seconds. Once a dive expires, Update resets diveTime to 5, so
    /// every later dive lasts 5 seconds.
    /// </summary>
    private float diveTime = 3f;
    private float upTime = 3f;
    private bool isUp = true;
    private int iUp;
    private bool isDown;

    private GameObject colider_obj;
    private ItemsInTheShip[] Ships;

    private GameObject mneploho;
    private GameObject IceCube;
    private GameObject NitroAura;
    private GameObject Upgrades;

    private bool isNitroSpeed;
    private bool is_frozen;

    private float dec_Percentage_of_speed_with_flag;
    private float AfterFireSlowdown;
    private float maxSpeedWithoutFlag;
    private float maxSpeedWithFlag;

    public int indexShip
    {
        get
        {
            return index;
        }
        set
        {
            index = value;
        }
    }

    public bool Underwater
    {
        get
        {
            return underwater;
        }
        set
        {
            underwater = value;
            if (!underwater)
            {
                ShouldBeOnwater = false;
            }
        }
    }

    /// <summary>
    /// The getter and the setter both use the Game carrier slot chosen by this ship's own team.
    /// OnTriggerEnter writes this ship into that slot when it takes the opposing flag.
    /// </summary>
    private ShipBehaviour myFlagCarrier
    {
        get
        {
            return GetMyFlag(team);
        }
        set
        {
            if (team == TeamType.Red)
            {
                Game.RedFlagCarrier = value;
            }
            else
            {
                Game.BlueFlagCarrier = value;
            }
        }
    }

    public float MaxSpeed;
    private float RotationAcceleration, RotationMaxSpeed, RotationSpeed, RotationStartedTime;
    private Component[] RotatingParts;

    /// <summary>
    /// Invoked by OnTriggerStay after BombReloadDelay. It sets Bombs to MaxBombs, which for an AI
    /// ship is lower than the count it started with.
    /// </summary>
    private void Reload()
    {
        Bombs = MaxBombs;
        Console.Trace("Mines are reloaded");
        ReloadHUDUpdate();
    }

    /// <summary>
    /// Only ships with HumanControls update the UI counters. The Unity bool test on controls skips
    /// ships whose controls are missing or destroyed.
    /// </summary>
    private void ReloadHUDUpdate()
    {
        if (controls)
            if (controls.GetType() == typeof(HumanControls))
            {
                gameController.UIBombs.UpdateCounter(Bombs.ToString());
                gameController.UIWeapons.UpdateCounter(weaponCount.ToString());
            }
    }
    /// <summary>
    /// The fire button path for the equipped special weapon. The gates run in order: the submarine
    /// must be surfaced, there must be ammo, nitro must not already be running, and the weapon
    /// cooldown must have passed.
    /// </summary>
    public void WeaponFire()
    {
        // Constants.OnWater is the surface height and Constants.UnderWater the dive depth used
        // throughout this class. These gates compare toFloating against them exactly.
        if (type == ShipType.Middle && !ShootUnderwater)
            if (ShouldBeOnwater || Underwater || toFloating != Constants.OnWater)
                return;

        if (weaponCount <= 0)
            return;

        if (weaponType == WeaponTypeEnum.Nitro && isNitroSpeed)
            return;

        // For example, with WeaponFireCooldown 1.5 and the last shot at DT._time 10.0, a shot is
        // allowed once DT._time passes 11.5.
        if (DT._time - WeaponFireTimestamp > WeaponFireCooldown)
        {
            switch (weaponType)
            {
                case WeaponTypeEnum.Nitro:
                    {
                        InvokeNitro();
                        break;
                    }
                case WeaponTypeEnum.Missile:
                    {
                        if (type != ShipType.Middle)
                        {
                            Sound.Play("ShootSound", transform.position);

                            var _missile = Instantiate(Resources.Load("Weapons/Missile/Prefabs/" + team.ToString() + "MissilePrefab"), WeaponHelper, transform.rotation) as GameObject;
                            MissileLogic mis = _missile.GetComponent<MissileLogic>();
                            mis.Set(team, WeaponHelper, transform, this);

                            mis.SetMissileLogic(currentDirection, WeaponSpeed);
                        }
                        break;
                    }
                case WeaponTypeEnum.SuperTorpedo:
                    {
                        if (type == ShipType.Middle)
                        {
                            Sound.Play("SubmarineShootSound", transform.position);

                            var _torpedo = Instantiate(Resources.Load("Weapons/SuperTorpedo/Prefabs/SuperTorpedo"), WeaponHelper, transform.rotation) as GameObject;
                            SuperTorpedo sp = _torpedo.GetComponent<SuperTorpedo>();
                            sp.Set(team, WeaponHelper, transform, this);

                            sp.SetSuperTorpedo(currentDirection, WeaponSpeed);
                        }
                        break;
                    }
                case WeaponTypeEnum.IceCube:
                    {
                        Sound.Play("ShootSound", transform.position);

                        var _iceball = Instantiate(Resources.Load("Weapons/IceBall/Prefabs/IceBall"), WeaponHelper, transform.rotation) as GameObject;
                        IceBallScript ice = _iceball.GetComponent<IceBallScript>();
                        ice.Set(team, WeaponHelper, transform, this);

                        ice.SetIceBall(currentDirection, WeaponSpeed);
                        break;
                    }
            }
            // Move applies AfterFireSlowdown for WeaponAfterFireCooldown after this timestamp. For
            // AI ships WeaponAfterFireCooldown is 0, so they are never slowed.
            WeaponFireTimestamp = DT._time;
            afterWeaponFireTimestamp = DT._time;
            // Spending a weapon also counts toward SpentItems.team_weapons for Blue, refreshes the
            // HUD and writes the new count to Blue's container.
            weaponCount--;
            if (team == TeamType.Blue)
                SpentItems.team_weapons++;
            ReloadHUDUpdate();
            SaveWeaponState();
        }

    }

    /// <summary>
    /// The AI entry point. It fires only when the requested type matches the equipped one. A Middle
    /// ship carrying a SuperTorpedo treats an Empty request as a request for its torpedo. Unlike
    /// WeaponFire, the type and ammo checks run before the surfacing check.
    /// </summary>
    public void AIWeaponFire(WeaponTypeEnum weaponType)
    {
        if (weaponType == WeaponTypeEnum.Empty && type == ShipType.Middle && this.weaponType == WeaponTypeEnum.SuperTorpedo)
        {
            weaponType = this.weaponType;
        }
        if (this.weaponType != weaponType)
            return;

        if (weaponCount <= 0)
            return;

        if (type == ShipType.Middle && !ShootUnderwater)
            if (ShouldBeOnwater || Underwater || toFloating != Constants.OnWater)
                return;

        if (weaponType == WeaponTypeEnum.Nitro && isNitroSpeed)
            return;

        if (DT._time - WeaponFireTimestamp > WeaponFireCooldown)
        {
            switch (weaponType)
            {
                case WeaponTypeEnum.Nitro:
                    {
                        InvokeNitro();
                        break;
                    }
                case WeaponTypeEnum.Missile:
                    {
                        if (type != ShipType.Middle)
                        {
                            Sound.Play("ShootSound", transform.position);

                            var _missile = Instantiate(Resources.Load("Weapons/Missile/Prefabs/" + team.ToString() + "MissilePrefab"), WeaponHelper, transform.rotation) as GameObject;
                            MissileLogic mis = _missile.GetComponent<MissileLogic>();
                            mis.Set(team, WeaponHelper, transform, this);

                            mis.SetMissileLogic(currentDirection, WeaponSpeed);
                        }
                        break;
                    }
                case WeaponTypeEnum.SuperTorpedo:
                    {
                        if (type == ShipType.Middle)
                        {
                            Sound.Play("SubmarineShootSound", transform.position);

                            var _torpedo = Instantiate(Resources.Load("Weapons/SuperTorpedo/Prefabs/SuperTorpedo"), WeaponHelper, transform.rotation) as GameObject;
                            SuperTorpedo sp = _torpedo.GetComponent<SuperTorpedo>();
                            sp.Set(team, WeaponHelper, transform, this);

                            sp.SetSuperTorpedo(currentDirection, WeaponSpeed);
                        }
                        break;
                    }
                case WeaponTypeEnum.IceCube:
                    {
                        Sound.Play("ShootSound", transform.position);

                        var _iceball = Instantiate(Resources.Load("Weapons/IceBall/Prefabs/IceBall"), WeaponHelper, transform.rotation) as GameObject;
                        IceBallScript ice = _iceball.GetComponent<IceBallScript>();
                        ice.Set(team, WeaponHelper, transform, this);

                        ice.SetIceBall(currentDirection, WeaponSpeed);
                        break;
                    }
            }
            WeaponFireTimestamp = DT._time;
            // Here WeaponAfterFireCooldown is added to the timestamp. For AI ships Initialize sets
            // that cooldown to 0, so the value equals DT._time.
            afterWeaponFireTimestamp = DT._time + WeaponAfterFireCooldown;
            weaponCount--;
            if (team == TeamType.Blue)
                SpentItems.team_weapons++;
            ReloadHUDUpdate();
            SaveWeaponState();
        }
    }


    /// <summary>
    /// Once the count reaches 0, the stored type becomes Empty, so the Blue container no longer
    /// records a weapon.
    /// </summary>
    private void SaveWeaponState()
    {
        if (team == TeamType.Blue)
        {
            shipDataContainer.weaponCount = weaponCount;
            if (weaponCount <= 0)
                shipDataContainer.weaponType = WeaponTypeEnum.Empty;
        }
    }

    /// <summary>
    /// Turns on the aura and the speed flag, then starts ChangeSpeed, which turns both off after 10
    /// seconds. Both fire paths refuse another Nitro while isNitroSpeed is set.
    /// </summary>
    private void InvokeNitro()
    {
        if (!NitroAura.activeSelf)
        {
            NitroAura.SetActive(true);
            isNitroSpeed = true;
        }

        StopCoroutine(ChangeSpeed());
        StartCoroutine(ChangeSpeed());
    }

    private IEnumerator ChangeSpeed()
    {
        yield return new WaitForSeconds(10f);
        NitroAura.SetActive(false);
        isNitroSpeed = false;
    }

    /// <summary>
    /// The main gun, gated by FireCooldown. A Big ship fires two team-coloured projectiles, from
    /// FireHelper and FireHelper2, and plays the shot sound twice. A Middle ship fires a torpedo.
    /// afterFireTimestamp starts the AfterFireCooldown slowdown in Move.
    /// </summary>
    public void Fire()
    {
        if (type == ShipType.Middle && !ShootUnderwater)
            if (ShouldBeOnwater || Underwater || toFloating != Constants.OnWater)
                return;

        if (DT._time - fireTimestamp > FireCooldown)
        {
            if (type == ShipType.Big)
            {
                Sound.Play("ShootSound", transform.position);
                Sound.Play("ShootSound", transform.position);
            }
            else if (type == ShipType.Middle)
            {
                Sound.Play("SubmarineShootSound", transform.position);
            }
            else
            {
                Sound.Play("ShootSound", transform.position);
            }
            // For example, a Blue Small ship loads "Prefabs/Projectile_Blue", and any Middle ship
            // loads "Prefabs/Torpedo".
            var _projectile = Instantiate(Resources.Load("Prefabs/" + (type != ShipType.Middle ? "Projectile_" + team.ToString() : "Torpedo")), FireHelper, transform.rotation) as GameObject;
            Projectile pr = _projectile.GetComponent<Projectile>();
            pr.Set(team, FireHelper, transform);

            pr.SetProjectile(currentDirection, ProjectileSpeed);
            if (type == ShipType.Big)
            {
                _projectile = Instantiate(Resources.Load("Prefabs/Projectile_" + team.ToString()), FireHelper2, transform.rotation) as GameObject;
                pr = _projectile.GetComponent<Projectile>();
                pr.Set(team, FireHelper2, transform);

                pr.SetProjectile(currentDirection, ProjectileSpeed);
            }

            fireTimestamp = DT._time;
            afterFireTimestamp = DT._time;
        }
    }

    /// <summary>
    /// Drops a mine with a roll, for example a 30% chance when AIBombProbability is 30. The
    /// cooldown here is a fixed 2 seconds, not BombCooldown. A probability of 0 never drops unless
    /// useProbability is false, which skips the roll. With no bombs left nothing drops.
    /// </summary>
    public void AIBomb(bool useProbability = true)
    {
        // Range with int arguments returns 0 to 99, so with AIBombProbability 30 the rolls 0 to 29
        // pass.
        bool probability = UnityEngine.Random.Range(0, 100) < GameSettingsController.Config.AIBombProbability && Bombs > 0;
        if (GameSettingsController.Config.AIBombProbability == 0)
            probability = false;

        if (!useProbability)
            probability = Bombs > 0;

        if (DT._time - bombTimestamp > 2f && probability)
        {
            Sound.Play("BombSound");
            var _bomb = Instantiate(Resources.Load("Prefabs/Bomb"), BombHelper, transform.rotation) as GameObject;
            Bomb b = _bomb.GetComponent<Bomb>();
            b.Set(team, BombHelper, transform);

            b.SetBomb(b.transform.position);
            bombTimestamp = DT._time;
            Bombs--;
            ReloadHUDUpdate();
        }
    }

    /// <summary>
    /// Drops a mine under the same BombCooldown rule as Bomb, but skips both the rotation check and
    /// the grid occupancy test.
    /// </summary>
    public void ForceBomb()
    {
        if (DT._time - bombTimestamp > BombCooldown && Bombs > 0)
        {
            Sound.Play("BombSound");
            var _bomb = Instantiate(Resources.Load("Prefabs/Bomb"), BombHelper, transform.rotation) as GameObject;
            Bomb b = _bomb.GetComponent<Bomb>();
            b.Set(team, BombHelper, transform);

            b.SetBomb(b.transform.position);
            bombTimestamp = DT._time;
            Bombs--;
            ReloadHUDUpdate();
        }
    }

    /// <summary>
    /// Player mine drop. It waits until any rotation has finished, which RotationEquals always
    /// reports for human ships. It snaps the helper's world position to the grid and refuses to
    /// drop if the upward raycast finds another collider tagged Mine or on layer 12, 13 or 14. A
    /// refused drop leaves bombTimestamp unchanged, so the next call can try again at once.
    /// </summary>
    public void Bomb()
    {
        if (!RotationEquals(transform.rotation, toRotation))
            return;

        if (DT._time - bombTimestamp > BombCooldown && Bombs > 0)
        {
            // TransformPoint turns the local BombHelper offset into a world point before it is
            // snapped to the nearest grid point.
            Vector3 t = grid.GetNearestPoint(transform.TransformPoint(BombHelper), default(Vector3));

            bool place = true;
            foreach (RaycastHit rh in Physics.RaycastAll(t - DT.v_ray, DT.up, Mathf.Infinity))
            {
                if (rh.collider != collider)
                    if (rh.collider.CompareTag("Mine") || rh.collider.gameObject.layer == 12 || rh.collider.gameObject.layer == 13 || rh.collider.gameObject.layer == 14)
                        place = false;
            }
            if (place)
            {
                Sound.Play("BombSound");
                var _bomb = Instantiate(Resources.Load("Prefabs/Bomb"), BombHelper, transform.rotation) as GameObject;
                Bomb b = _bomb.GetComponent<Bomb>();
                b.Set(team, BombHelper, transform);

                b.SetBomb(b.transform.position);
                bombTimestamp = DT._time;
                Bombs--;
                ReloadHUDUpdate();
            }
        }
    }

    /// <summary>
    /// Sets up movement. initialPosition must be set before reset runs, because reset moves the
    /// ship back to it. It then finds the grid by tag when none is assigned, snaps the ship onto
    /// it, and sets the starting height.
    /// </summary>
    private void InitMovement()
    {
        initialPosition = transform.position;
        currentPosition = transform.position;
        fromRotation = transform.rotation;
        toRotation = transform.rotation;
        controls = GetComponent<BaseShipControls>();

        if (controls != null)
        {
            controls.Init(this);
        }

        if (type == ShipType.Middle)
        {
            Underwater = true;
        }
        reset();
        RotatingParts = GetComponentsInChildren<RotatingPart>();

        if (!grid)
        {
            // A Big ship looks for the tag "LinkorGrid"; any other ship looks for "ShipsGrid".
            GameObject go = GameObject.FindGameObjectWithTag((type != ShipType.Big ? "Ships" : "Linkor") + "Grid");
            grid = go.GetComponent<Grid>();
            if (!grid)
            {
                Debug.LogError(type.ToString() + ": can't find grid");
                return;
            }
        }

        transform.position = grid.GetNearestPoint(transform.position, default(Vector3));
        startPosition = transform.position;
        gridSize = grid.CellOffset;

        if (type == ShipType.Middle)
        {
            fromFloating = Constants.UnderWater;
            // reset has already set toFloating to UnderWater, so with both endpoints at UnderWater
            // the ship sits at dive depth whatever FloatingSpeed is.
            UpdateFloating(1);
        }

        if (type != ShipType.Middle)
            transform.position = new Vector3(transform.position.x, -0.7447718f, transform.position.z);
    }

    /// <summary>
    /// Each of the four step methods sets a unit input and starts a move of one grid cell.
    /// </summary>
    public void Left()
    {
        input = new Vector2(-1, 0);
        StartMoving();
    }

    public void Right()
    {
        input = new Vector2(1, 0);
        StartMoving();
    }

    public void Up()
    {
        input = new Vector2(0, 1);
        StartMoving();
    }

    public void Down()
    {
        input = new Vector2(0, -1);
        StartMoving();
    }

    /// <summary>
    /// endPosition is one grid cell from the start, in the direction of the sign of input. For
    /// example, with gridSize 2, input (-1,0) and start (4,y,6), the target is (2,y,6) before the
    /// grid snaps it. An explicit Vector3.zero counts as no argument. When the grid returns
    /// Constants.Vector3Exception the move is dropped before isMoving is set.
    /// </summary>
    private void StartMoving(Vector3 endPos = default(Vector3))
    {
        startPosition = transform.position;
        if (endPos == default(Vector3))
        {
            endPosition = new Vector3(startPosition.x + Math.Sign(input.x) * gridSize, startPosition.y, startPosition.z + Math.Sign(input.y) * gridSize);
            endPosition = grid.GetNearestPoint(endPosition, startPosition);
        }
        else
        {
            endPosition = endPos;
        }

        if (endPosition == Constants.Vector3Exception)
            return;

        // Stores the start-to-target distance so that Update can stop the ship once it drifts
        // farther than this from the target.
        nextPointMagnitude = (endPosition.To2D() - startPosition.To2D()).magnitude;
        isMoving = true;
        foreach (RotatingPart part in RotatingParts)
        {
            part.Play();
        }
    }

    /// <summary>
    /// Per-frame driver. Until the game starts, and while the ship is frozen, it returns before
    /// anything else, translation included, so a frozen ship stays still. After that the order is:
    /// dive timers, audio, overshoot check, floating and controls, then translation.
    /// </summary>
    private void Update()
    {
        if (!Game.IsStartGame)
            return;

        if (is_frozen)
            return;

        if (bulletIsClose)
        {
            // The dive starts only from a settled surface state; after that the ship is held at
            // dive depth and stopped. When diveTime runs out, the ship surfaces, resumes moving
            // and waits upTime before CanDive is set again.
            if (diveTime > 0)
            {
                diveTime -= DT.dt;
                ShouldBeOnwater = false;
                if (!Underwater && toFloating == Constants.OnWater)
                {
                    fromFloating = Constants.OnWater;
                    toFloating = Constants.UnderWater;
                    FloatingStartedTime = DT._time;
                    Underwater = true;
                }
                if (Underwater)
                {
                    Underwater = true;
                    toFloating = Constants.UnderWater;
                }
                isMoving = false;
            }
            else
            {
                bulletIsClose = false;
                Underwater = false;
                toFloating = Constants.OnWater;
                isMoving = true;
                diveTime = 5;
                CanDive = false;
            }
        }

        if (!CanDive)
        {
            // upTime counts down from 3 seconds and then restores CanDive.
            if (upTime > 0)
            {
                upTime -= DT.dt;
            }
            else
            {
                upTime = 3;
                CanDive = true;
            }
        }

        if (isMoving)
        {
            for (iUp = 0; iUp < RotatingParts.Length; iUp++)
            {
                ((RotatingPart)RotatingParts[iUp]).Play();
            }
            if (ShipIsMovingSound && audio)
                audio.clip = ShipIsMovingSound;
        }
        else
        {
            // Rotation and forward speed both decay by 25 per second while idle. For example,
            // Acceleration 10 reaches 0 after 0.4 seconds.
            float slowdown = DT.dt * 25;
            RotationAcceleration -= slowdown;
            if (RotationAcceleration < 0)
                RotationAcceleration = 0;
            Acceleration -= slowdown;
            if (Acceleration < 0)
                Acceleration = 0;
            if (ShipIsNotMovingSound && audio)
                audio.clip = ShipIsNotMovingSound;
        }

        if (audio && !audio.isPlaying)
            audio.Play();

        // nextPointMagnitude starts at -1, so this check is skipped until the first StartMoving. A
        // ship that is now farther from endPosition than the original step length has moved away
        // from its target, and it stops.
        if (nextPointMagnitude > 0)
        {
            if ((endPosition.To2D() - transform.position.To2D()).magnitude > nextPointMagnitude)
                isMoving = false;
        }

        if (controls != null)
        {
            if (type == ShipType.Middle)
            {
                // An idle submarine dives on its own once it is surfaced, settled at toFloating,
                // not surfacing on purpose and has no pending Invoke.
                if (!ShouldBeOnwater && !Underwater && !isMoving && !IsInvoking() && !isFloating())
                {
                    fromFloating = Constants.OnWater;
                    toFloating = Constants.UnderWater;
                    FloatingStartedTime = DT._time;
                    Underwater = true;
                    ShouldBeOnwater = false;
                }

                // UpdateFloating gets the time since the float started. Mathf.Lerp clamps, so once
                // the float completes the height stays at toFloating.
                UpdateFloating(DT._time - FloatingStartedTime);

                if (!ShouldBeOnwater && !Underwater && toFloating == Constants.UnderWater && !UnderwaterSound)
                {
                    Sound.Play("SubmarineDownSound");
                    UnderwaterSound = true;
                }

                // Sinking switches the layer. The first frame back off underwaterLayer plays the
                // surfacing sound and clears UnderwaterSound, so the dive sound can play again.
                if (Underwater && toFloating == Constants.UnderWater)
                {
                    gameObject.layer = underwaterLayer;
                }
                else
                {
                    if (gameObject.layer != startLayer)
                    {
                        Sound.Play("SubmarineUpSound");
                        UnderwaterSound = false;
                    }
                    gameObject.layer = startLayer;
                }
            }
            controls.Act();
        }

        // A Middle ship's collider is enabled only while it is moving.
        if (type == ShipType.Middle)
            collider.enabled = isMoving;

        transform.Translate(DT.forvard * Acceleration * DT.dt, Space.Self);
        if (type != ShipType.Middle)
            transform.position = new Vector3(transform.position.x, -0.7447718f, transform.position.z);
    }

    private bool health_bar;
    private GameObject slider;

    private HealthHelperScript healthSrp;

    public GameObject detectShellColider;

    /// <summary>
    /// Runs only when Config.Health_Bar is on. The slider is parented under the object named
    /// "CanvasForBar" and gets one bar per hit point.
    /// </summary>
    private void InitHealthObj()
    {
        if (health_bar)
        {
            slider = Instantiate(Resources.Load<GameObject>("HealthSlider")) as GameObject;
            slider.transform.SetParent(GameObject.Find("CanvasForBar").transform);
            healthSrp = slider.GetComponent<HealthHelperScript>();
            healthSrp.CreateBars(HitPoints, team);
            healthSrp.Target = this;
        }
    }


    private float Nitro_Accelerator_unit;

    private float Fast_Projectiles_unit_With_Nitro;

    public UpgradeTypeEnum[] enableUpgrades;

    public UpgradeActivator upgradeActivator;

    /// <summary>
    /// Loads this ship type's gameplay data and derives the speed, cooldown and bomb values. It
    /// calls ReloadHUDUpdate, which needs gameController, so Start assigns gameController before
    /// calling it.
    /// </summary>
    private void Initialize()
    {
        health_bar = GameSettingsController.Config.Health_Bar;

        ShootUnderwater = GameSettingsController.Config.SubmarineShootsUnderwater;
        ShipGameplayData data = GameSettingsController.Config.GetShipData(type);
        Speed = data.Speed;
        HitPoints = MaxHitPoints;
        BombCooldown = data.BombCooldown;
        Bombs = MaxBombs = data.Bombs;
        // The inspector MaxSpeed is kept as the baseline. Move overwrites MaxSpeed on each call
        // from this value or from maxSpeedWithFlag.
        maxSpeedWithoutFlag = MaxSpeed;
        if (tactics != AIType.HumanControls)
        {
            // For example, data.Bombs 4 gives an AI ship 12 mines at start, while Reload refills
            // it only to 4.
            Bombs *= 3;
        }

        WeaponSpeed = data.WeaponSpeed;
        WeaponFireCooldown = data.WeaponFireCooldown;

        // Only human ships get after-fire slowdown windows. With both set to 0 for AI, the check
        // in Move never passes for them.
        if (controls.GetType() == typeof(HumanControls))
        {
            AfterFireCooldown = data.AfterFireCooldown;
            WeaponAfterFireCooldown = data.WeaponAfterFireCooldown;
        }
        else
        {
            AfterFireCooldown = 0f;
            WeaponAfterFireCooldown = 0f;
        }

        ReloadHUDUpdate();
        RotationSpeed = data.RotationSpeed;
        RotationMaxSpeed = data.RotationSpeed;
        FloatingSpeed = data.FloatingSpeed;
        ProjectileSpeedWithoutNitro = ProjectileSpeed;

        BombReloadDelay = GameSettingsController.Config.BombReloadDelay;

        if (team == TeamType.Blue)
            shipDataContainer = GameSettingsController.Config[indexShip];

        Nitro_Accelerator_unit = GameSettingsController.Config.Nitro_Accelerator_unit;
        Fast_Projectiles_unit_With_Nitro = GameSettingsController.Config.Fast_Projectiles_unit_With_Nitro;

        dec_Percentage_of_speed_with_flag = GameSettingsController.Config.dec_Percentage_of_speed_with_flag;

        // For example, maxSpeedWithoutFlag 10 and dec_Percentage_of_speed_with_flag 20 give 10 -
        // 10 * 0.2 = 8.
        maxSpeedWithFlag = maxSpeedWithoutFlag - maxSpeedWithoutFlag * (dec_Percentage_of_speed_with_flag / 100);

        AfterFireSlowdown = data.AfterFireSlowdown;

        // A missing helper child logs an error and leaves its offset at Vector3.zero. A missing
        // RocketHelper is not logged.
        if (transform.FindChild("FireHelper"))
            FireHelper = transform.FindChild("FireHelper").localPosition;
        else
            Debug.LogError(gameObject.name + ": can't find FireHelper");

        if (type == ShipType.Big)
        {
            if (transform.FindChild("FireHelper2"))
                FireHelper2 = transform.FindChild("FireHelper2").localPosition;
            else
                Debug.LogError(gameObject.name + ": can't find FireHelper2");
        }

        if (transform.FindChild("RocketHelper"))
            WeaponHelper = transform.FindChild("RocketHelper").localPosition;

        if (transform.FindChild("BombHelper"))
            BombHelper = transform.FindChild("BombHelper").localPosition;
        else
            Debug.LogError(gameObject.name + ": can't find BombHelper");

        // The effect spawned at each flag steal, return and pickup.
        poof = (Transform)Resources.Load("Prefabs/CFXM_Poof", typeof(Transform));
    }

    private float halfFactor = 1;

    private float nextPointMagnitude = -1;

    public bool isMineTrawl { get; private set; }

    /// <summary>
    /// Sets isMineTrawl when any enabled upgrade is MineSwepper. It never sets the flag back to
    /// false.
    /// </summary>
    private void ActivationTrawl()
    {
        if (enableUpgrades != null)
        {
            foreach (var i in enableUpgrades)
            {
                if (i == UpgradeTypeEnum.MineSwepper)
                {
                    isMineTrawl = true;
                }
            }
        }
    }


    /// <summary>
    /// Startup order matters. gameController must exist before Initialize refreshes the HUD. The
    /// mneploho, Large_4, SpeedAura and Upgrades children must exist, because .gameObject is read
    /// straight from each lookup.
    /// </summary>
    private void Start()
    {
        gameController = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();
        Initialize();
        gameObject.AddComponent<ShipInvulnerability>().Init(GameSettingsController.Config.InvulnerabilityTime);

        _mesh = transform.FindChild("Mesh");
        mneploho = transform.FindChild("mneploho").gameObject;
        IceCube = transform.FindChild("Large_4").gameObject;

        NitroAura = transform.FindChild("SpeedAura").gameObject;
        Upgrades = transform.FindChild("Upgrades").gameObject;

        upgradeActivator = Upgrades.GetComponent<UpgradeActivator>();

        bulletIsClose = false;
        CanDive = true;

        ActivationTrawl();


        // AI submarines turn on their detectShellCollider child.
        if (type == ShipType.Middle && controls.GetType() != typeof(HumanControls))
        {
            detectShellColider = transform.FindChild("detectShellCollider").gameObject;
            detectShellColider.SetActive(true);
            CanDive = true;
        }

        // The agent gets zero speed, acceleration and radius, so it moves nothing by itself. It
        // starts disabled and is enabled by DelayedAgentStart 1.1 seconds later. Big ships get a
        // different walkableMask, which is a bit mask of NavMesh areas.
        NavMeshAgent agent = gameObject.AddComponent<NavMeshAgent>();
        if (!agent)
        {
            Debug.LogError("ShipBehaviour: cant't add NavMeshAgent");
        }
        else
        {
            agent.radius = 0;
            agent.speed = 0;
            agent.acceleration = 0;
            agent.angularSpeed = 0;
            agent.stoppingDistance = 0;
            agent.height = 7.3f;
            agent.obstacleAvoidanceType = ObstacleAvoidanceType.HighQualityObstacleAvoidance;
            agent.avoidancePriority = 0;
            agent.autoRepath = true;

            agent.walkableMask = 16;
            if (type == ShipType.Big)
            {
                agent.walkableMask = 8;
            }
            agent.enabled = false;

            Invoke("DelayedAgentStart", 1.1f);
        }

        InitMovement();

        if (_mesh)
        {

            // For example, a Red Middle ship loads "Materials/Red/Middle_diffuse". The same
            // material goes on every rotating part that has a renderer.
            Material m = (Material)Resources.Load("Materials/" + (team == TeamType.Red ? "Red" : "Blue") + "/" + type.ToString() + "_diffuse", typeof(Material));
            _mesh.renderer.material = m;
            foreach (var i in RotatingParts)
                if (i.renderer)
                    i.renderer.material = m;



        }
        shipTransform = transform;

        InitHealthObj();

        // UpgradeMashActivation applies enableUpgrades through upgradeActivator after 3 seconds.
        StopCoroutine(UpgradeMashActivation());
        StartCoroutine(UpgradeMashActivation());
    }

    private IEnumerator UpgradeMashActivation()
    {
        yield return new WaitForSeconds(3f);
        upgradeActivator.SetActiveUpgrades(team, enableUpgrades);
    }
    private MonoBehaviour aiBehaviour;

    /// <summary>
    /// Enables the agent and announces it through an "AgentInit" message. The AI behaviour found
    /// (capture, follow or guard, in that order) is held disabled for one more second. If an AI
    /// ship has none of the three, aiBehaviour is null here.
    /// </summary>
    private void DelayedAgentStart()
    {
        if (tactics != AIType.HumanControls)
        {

            aiBehaviour = GetComponent<AICaptureEnemy>();
            if (aiBehaviour == null)
            {
                aiBehaviour = GetComponent<AIFollowMe>();
                if (aiBehaviour == null)
                {
                    aiBehaviour = GetComponent<AIGuardZone>();
                }
            }
            aiBehaviour.enabled = false;
            Invoke("EnableAIBehaviour", 1f);
        }
        GetComponent<NavMeshAgent>().enabled = true;
        gameObject.SendMessage("AgentInit", SendMessageOptions.DontRequireReceiver);
    }

    private void EnableAIBehaviour()
    {
        aiBehaviour.enabled = true;
    }

    private void OnDestroy()
    {

    }

    /// <summary>
    /// Leaving a respawn point cancels a pending Reload, so the ship has to stay inside for the
    /// full BombReloadDelay.
    /// </summary>
    private void OnTriggerExit(Collider c)
    {
        if (c.CompareTag("RespawnPoints"))
        {
            CancelInvoke("Reload");
        }
    }

    /// <summary>
    /// Inside a respawn point, one Reload is scheduled while Bombs is below MaxBombs. The
    /// IsInvoking check stops it being rescheduled on every physics step. Any other collider is
    /// passed to OnTriggerEnter on every step, so flag rules are checked again while contact lasts.
    /// </summary>
    private void OnTriggerStay(Collider c)
    {
        if (c.CompareTag("RespawnPoints"))
        {
            if (Bombs >= MaxBombs)
                return;
            if (IsInvoking("Reload"))
                return;
            Invoke("Reload", BombReloadDelay);
            return;
        }

        OnTriggerEnter(c);
    }

    private ShipBehaviour GetMyFlag(TeamType team)
    {
        return team == TeamType.Red ? Game.RedFlagCarrier : Game.BlueFlagCarrier;
    }

    /// <summary>
    /// Flag handling. Nothing happens until FlagParent._cd has passed. Touching an enemy FlagBase
    /// steals that flag, while it stands on its pedestal, if this team has no carrier, except for
    /// Blue in survival. Touching a dropped flag of one's own team returns it, unless it is
    /// on its pedestal or the enemy flag is being carried. Touching a dropped enemy flag picks it
    /// up. A sunk ship touches nothing, so the flag it drops stays where it fell.
    /// </summary>
    private void OnTriggerEnter(Collider c)
    {
        // kostilok becomes true in Hit on death, so a sinking ship touches no flags.
        if (DT._time < FlagParent._cd || kostilok)
            return;
        if (c.CompareTag("FlagBase"))
        {
            if (c.GetComponent<FlagBase>().team != team && myFlagCarrier == null && c.GetComponent<FlagBase>().flag.onPedestal)
            {
                if (Game.gameMode != (int)ModeTypes.Survival || team != TeamType.Blue)
                {

                    if (myFlagCarrier == this)
                        return;

                    // The poof effect spawns halfway between the flag and the ship.
                    Instantiate(poof, (c.transform.position + transform.position) * 0.5f, Quaternion.identity);
                    c.GetComponent<FlagBase>().flag.Parent(transform);

                    myFlagCarrier = this;
                    Console.Trace(team.ToOpposite().ToArs() + " 军旗被偷走了。");
                    if (team.ToOpposite().ToArs() == "你的")
                    {
                        Sound.Play("YourFlagIsStolenSound");
                    }
                    return;
                }
            }
        }
        FlagParent fp = c.GetComponent<FlagParent>();
        if (!fp)
            return;
        // Same-team flag: it is returned only when it lies off its pedestal.
        if (fp.team == TeamType.Red && team == TeamType.Red || fp.team == TeamType.Blue && team == TeamType.Blue)
        {
            if (fp.onPedestal)
                return;
            if (FlagHasParent(team))
                return;
            Instantiate(poof, (c.transform.position + transform.position) * 0.5f, Quaternion.identity);
            Console.Trace(team.ToArs() + " 军旗重新归位了。");
            fp.Return();
        }
        else
        {
            // This branch takes a dropped enemy flag only if this team's carrier slot is empty.
            if (myFlagCarrier == null && fp.team != team)
            {
                Instantiate(poof, (c.transform.position + transform.position) * 0.5f, Quaternion.identity);
                fp.Parent(transform);

                myFlagCarrier = this;
                Console.Trace(team.ToArs() + " 军旗重新归位了。");
            }
        }
    }

    /// <summary>
    /// Reports whether the other team's carrier slot is filled. For a Blue argument it checks
    /// Game.RedFlagCarrier.
    /// </summary>
    private bool FlagHasParent(TeamType team)
    {
        if (team == TeamType.Blue)
        {
            if (Game.RedFlagCarrier != null)
                return true;
        }
        else
        {
            if (Game.BlueFlagCarrier != null)
                return true;
        }
        return false;
    }

    private bool shouldHit;

    /// <summary>
    /// When shouldHit is true, the next gizmo draw of the selected ship applies 1 damage and clears
    /// the flag.
    /// </summary>
    private void OnDrawGizmosSelected()
    {
        if (shouldHit)
        {
            Hit(1);
            shouldHit = false;
        }
    }

    /// <summary>
    /// The larger of |x| and |z| picks the axis, and a tie picks z. For example, (3,0,-1) gives
    /// LEFT because x is positive, and (1,0,1) gives DOWN.
    /// </summary>
    public Direction VectorToDir(Vector3 t)
    {
        Direction d;
        if (Mathf.Abs(t.x) > Mathf.Abs(t.z))
        {
            if (t.x > 0)
            {
                d = Direction.LEFT;
            }
            else
            {
                d = Direction.RIGHT;
            }
        }
        else
        {
            if (t.z > 0)
            {
                d = Direction.DOWN;
            }
            else
            {
                d = Direction.UP;
            }
        }
        if (d == Direction.NONE)
        {
            Debug.LogError(d);
        }

        return d;
    }


    /// <summary>
    /// Range with int arguments returns 0 to 2, one value per ship type.
    /// </summary>
    private ShipType GetRandomShip()
    {
        switch (UnityEngine.Random.Range(0, 3))
        {
            case 0:
                return ShipType.Small;
            case 1:
                return ShipType.Middle;
            case 2:
                return ShipType.Big;
            default:
                return ShipType.Small;
        }
    }

    /// <summary>
    /// AI ships take the new tactics; human ships keep theirs and only log.
    /// </summary>
    public void OnTacticsChanged(AIType t)
    {
        if (controls.GetType() == typeof(HumanControls))
            Debug.Log("Human gonna be human =|");
        else
            tactics = t;
    }

    /// <summary>
    /// Always true for human ships, because RotationEquals returns true for them.
    /// </summary>
    public bool isRotated()
    {
        return RotationEquals(transform.rotation, toRotation);
    }

    private bool kostilok;
    private Transform poof;

    /// <summary>
    /// Freezes the ship: Update returns early while is_frozen is set. The stored thaw coroutine is
    /// stopped and started again, so each hit restarts the full 10 seconds.
    /// </summary>
    public void IceBallHit()
    {

        if (!IceCube.activeSelf)
        {
            IceCube.SetActive(true);
            is_frozen = true;
        }

        if (thawRoutine != null)
            StopCoroutine(thawRoutine);
        thawRoutine = IceCubeDeActive();
        StartCoroutine(thawRoutine);
    }

    private IEnumerator thawRoutine;

    private IEnumerator IceCubeDeActive()
    {
        yield return new WaitForSeconds(10f);

        IceCube.SetActive(false);
        is_frozen = false;
    }


    /// <summary>
    /// Applies damage. The death branch runs once, because kostilok blocks any later hits that drop
    /// HitPoints further. In deathmatch a death scores a point for the opposing team. A carried
    /// flag is dropped, and a replacement ship is queued with this ship's weapon, upgrades and
    /// path. The wreck keeps only its mesh, and the component destroys itself.
    /// </summary>
    public void Hit(int hit = 1)
    {
        // HitPoints is not clamped and can go below zero.
        HitPoints -= hit;
        if (healthSrp != null && health_bar)
            healthSrp.SubBar(hit);

        if (mneploho && !mneploho.activeSelf)
        {
            mneploho.SetActive(true);
        }

        if (HitPoints <= 0 && !kostilok)
        {
            kostilok = true;
            if (Game.gameMode == (int)ModeTypes.DeathMatch)
            {
                if (team == TeamType.Blue)
                {
                    Game.RedFlagsCounter += 1;
                }
                else
                {
                    Game.BlueFlagsCounter += 1;
                }
                HUDFlags.Instance.UpdateCounter();
            }

            if (myFlagCarrier == this)
            {
                Console.Trace(team.ToOpposite().ToArs() + " 军旗掉落了。");
                var f = GameObject.FindGameObjectWithTag(team.ToOpposite().ToString() + "Flag");
                f.transform.parent = null;
                f.GetComponent<FlagParent>().Unparent();
                myFlagCarrier = null;
            }

            // Red ships respawn with a full weapon count; Blue ships pass on what they have left.
            if (team == TeamType.Red)
            {
                weaponCount = maxWeaponCount;

            }

            Instantiate((GameObject)Resources.Load("Prefabs/CFXM_SmokeExplosionT", typeof(GameObject)), transform.position, Quaternion.identity);
            // The replacement gets this ship's team, type, tactics, config, upgrades, weapon,
            // count, index and path, after Config.BeforeRespawnDelay.
            gameController.GetComponent<Spawner>().Spawn(GameSettingsController.Config.BeforeRespawnDelay, team, type, tactics, shipConfig, enableUpgrades, weaponType, weaponCount, indexShip, pathName);
            gameObject.AddComponent<ShipDestroying>().Init(GameSettingsController.Config.ShipsDestroyingSpeed);
            DestroyAllExceptMesh();
            Game.ShipsList.Remove(this);

        }
        // A ship that survives a hit sends StuckException2; components without that method ignore
        // it.
        if (HitPoints > 0)
            gameObject.SendMessage("StuckException2", SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// Removes everything except the "Mesh", "mneploho" and "Trace" children, plus the rotating parts,
    /// collider, controls and agent. The mesh is swapped to the destroyed material for the sinking
    /// effect.
    /// </summary>
    private void DestroyAllExceptMesh()
    {
        // Destroy takes effect at the end of the frame, so childCount and the child indices stay
        // stable during this loop.
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform c = transform.GetChild(i);
            if (c.name != "Mesh" && c.name != "mneploho" && c.name != "Trace")
            {
                Destroy(c.gameObject);
            }
        }
        foreach (var i in RotatingParts)
        {
            Destroy(i.gameObject);
        }
        transform.FindChild("Mesh").renderer.material = Resources.Load("Materials/Destroyed/" + type.ToString(), typeof(Material)) as Material;
        Destroy(collider);
        Destroy(controls);
        Destroy(GetComponent<NavMeshAgent>());
        Destroy(this);
    }
    /// <summary>
    /// Moves the ship back to initialPosition, clears any pending rotation and restores full
    /// HitPoints. A Middle ship is set to head underwater. The current direction becomes startDir.
    /// </summary>
    private void reset()
    {
        transform.position = initialPosition;
        fromRotation = transform.rotation;
        toRotation = transform.rotation;
        HitPoints = MaxHitPoints;

        if (type == ShipType.Middle)
        {
            toFloating = Constants.UnderWater;
            UpdateFloating(1);
        }
        startDir = currentDirection;
    }

    /// <summary>
    /// Any contact stops the grid move and restarts the destruction timer.
    /// </summary>
    private void OnCollisionEnter(Collision c)
    {
        DestructionTimer = 0;
        isMoving = false;
    }

    /// <summary>
    /// A Big ship destroys a Destructable object after more than 0.1 of accumulated contact; other
    /// ship types stop and send StuckException. Same-team contact sends StuckException when either
    /// ship is AI-controlled, and enemy contact sends StuckException2.
    /// </summary>
    private void OnCollisionStay(Collision c)
    {
        colider_obj = c.gameObject;
        if (type == ShipType.Big && colider_obj.CompareTag("Destructable"))
        {
            DestructionTimer += DT.fdt;

            if (DestructionTimer > 0.1)
                Destroy(colider_obj);
        }
        if (type != ShipType.Big && colider_obj.CompareTag("Destructable"))
        {
            isMoving = false;
            gameObject.SendMessage("StuckException", SendMessageOptions.DontRequireReceiver);
        }
        if (colider_obj.CompareTag("Ship") && colider_obj.GetComponent<ShipBehaviour>().team == team)
        {
            if ((colider_obj.GetComponent<ShipBehaviour>().controls.GetType() != typeof(HumanControls)) || (controls.GetType() != typeof(HumanControls)))
            {
                gameObject.SendMessage("StuckException", SendMessageOptions.DontRequireReceiver);
            }
        }
        if (colider_obj.CompareTag("Ship") && colider_obj.GetComponent<ShipBehaviour>().team != team)
        {
            gameObject.SendMessage("StuckException2", SendMessageOptions.DontRequireReceiver);
        }
    }

    private void OnCollisionExit(Collision c)
    {
        DestructionTimer = 0;
    }

    private void ToNearestPoint()
    {
        transform.position = grid.GetNearestPoint(transform.position, default(Vector3));
        StartMoving();
    }

    /// <summary>
    /// The JJ methods set one axis of inp to a unit value and call Move with mag 1, which means
    /// full speed at once.
    /// </summary>
    public void JJUp()
    {
        inp = new Vector3(inp.x, 0, 1);
        Move(inp, 1);
    }
    /// <summary>
    /// Each release (C) method clears its axis only if inp still points that way. For example, with
    /// inp.z 1, JJDownC keeps it and JJUpC sets it to 0.
    /// </summary>
    public void JJUpC()
    {
        inp = new Vector3(inp.x, 0, inp.z >= 0 ? 0 : inp.z);
    }
    public void JJDown()
    {
        inp = new Vector3(inp.x, 0, -1);
        Move(inp, 1);
    }
    public void JJDownC()
    {
        inp = new Vector3(inp.x, 0, inp.z <= 0 ? 0 : inp.z);
    }
    public void JJLeft()
    {
        inp = new Vector3(-1, 0, inp.z);
        Move(inp, 1);
    }
    public void JJLeftC()
    {
        inp = new Vector3(inp.x <= 0 ? 0 : inp.x, 0, inp.z);
    }
    public void JJRight()
    {
        inp = new Vector3(1, 0, inp.z);
        Move(inp, 1);
    }
    public void JJRightC()
    {
        inp = new Vector3(inp.x >= 0 ? 0 : inp.x, 0, inp.z);
    }
    public void JJNothing()
    {
        inp = Vector3.zero;
    }

    /// <summary>
    /// For human ships input is a direction; for AI ships it is a world target point. For humans,
    /// each call restarts CancelAll 0.1 seconds ahead, so the ship stops about 0.1 seconds after
    /// calls stop.
    /// </summary>
    public void Move(Vector3 input = default(Vector3), float mag = -1)
    {
        if (controls.GetType() == typeof(HumanControls))
        {
            CancelInvoke("CancelAll");
            InvokeRepeating("CancelAll", 0.1f, 0.1f);
        }

        // Any call made while a submarine is submerged starts it surfacing, even one with no
        // input.
        if (type == ShipType.Middle && Underwater && !ShouldBeOnwater)
        {
            fromFloating = transform.position.y;
            toFloating = Constants.OnWater;
            FloatingStartedTime = DT._time;
            ShouldBeOnwater = true;
        }

        if (input != default(Vector3))
        {
            if (bulletIsClose && type == ShipType.Middle && controls.GetType() != typeof(HumanControls))
            {
                isMoving = false;
                Acceleration = 0;
            }
            else
            {
                isMoving = true;

                Quaternion targetRot = Quaternion.identity;

                // MaxSpeed is rebuilt on every call from the with-flag or without-flag baseline,
                // then raised by nitro.
                if (myFlagCarrier == this)
                {
                    MaxSpeed = maxSpeedWithFlag;
                }
                else
                {
                    MaxSpeed = maxSpeedWithoutFlag;
                }

                if (isNitroSpeed)
                {
                    MaxSpeed = MaxSpeed + Nitro_Accelerator_unit;
                    ProjectileSpeed = ProjectileSpeedWithoutNitro + Fast_Projectiles_unit_With_Nitro;
                }
                else
                {
                    ProjectileSpeed = ProjectileSpeedWithoutNitro;
                }

                // For example, MaxSpeed 8 and AfterFireSlowdown 25 give 8 - 8 * 0.25 = 6 during
                // either after-fire window.
                if ((DT._time - afterFireTimestamp < AfterFireCooldown || DT._time - afterWeaponFireTimestamp < WeaponAfterFireCooldown))
                {
                    MaxSpeed = MaxSpeed - MaxSpeed * (AfterFireSlowdown / 100);
                }


                if (controls.GetType() == typeof(HumanControls))
                {
                    // Adding the position and then taking it away leaves the raw input as the look
                    // direction.
                    targetRot = Quaternion.LookRotation(transform.position + input - transform.position);
                    // mag above 0 jumps straight to MaxSpeed; otherwise Acceleration grows by
                    // Speed per call while it is at or below MaxSpeed.
                    if (mag > 0)
                    {
                        Acceleration = MaxSpeed;
                    }
                    else
                    {
                        if (Acceleration <= MaxSpeed)
                            Acceleration += Speed;
                    }
                    if (RotationAcceleration <= RotationMaxSpeed)
                        RotationAcceleration += RotationSpeed;

                    transform.rotation = Quaternion.Slerp(transform.rotation, targetRot, DT.dt * RotationAcceleration);
                    return;
                }


                if (mag > 0)
                {
                    Acceleration = MaxSpeed;
                }
                else
                {
                    if (Acceleration > MaxSpeed)
                        Acceleration = MaxSpeed;
                    else if (Acceleration <= MaxSpeed)
                        Acceleration += Speed;

                }
                // For AI ships the look direction is the target point minus the current position.
                Vector3 direction = input - transform.position;
                targetRot = Quaternion.LookRotation(direction);

                if (RotationAcceleration <= RotationMaxSpeed)
                    RotationAcceleration += RotationSpeed;

                transform.rotation = Quaternion.Slerp(transform.rotation, targetRot, DT.dt * RotationAcceleration);
            }
        }
    }

    /// <summary>
    /// Stops the rotating parts and the movement. A settled surfaced submarine starts to dive. It
    /// keeps repeating every 0.1 seconds until Move cancels and reschedules it.
    /// </summary>
    private void CancelAll()
    {
        foreach (RotatingPart i in RotatingParts)
        {
            i.Stop();
        }
        if (type == ShipType.Middle)
        {
            ShouldBeOnwater = false;

            if (!Underwater && toFloating == Constants.OnWater)
            {
                fromFloating = Constants.OnWater;
                toFloating = Constants.UnderWater;
                FloatingStartedTime = DT._time;
            }
        }
        isMoving = false;
    }

    internal float gridSize = 1;

    Vector3 startPosition, endPosition;
    Vector3 initialPosition, currentPosition;
    Direction startDir;
    Quaternion fromRotation, toRotation;

    private Vector2 input;
    private Transform _mesh;

    internal float Speed;

    private GameController gameController;

    internal bool checkTrigger;

    [SerializeField]
    private AudioClip ShipIsMovingSound;
    [SerializeField]
    private AudioClip ShipIsNotMovingSound;

    private bool UnderwaterSound;

    /// <summary>
    /// Starts a one-cell step in currentDirection. currentPosition ends equal to
    /// transform.position.
    /// </summary>
    private void move(float step)
    {
        switch (currentDirection)
        {
            case Direction.RIGHT:
                Right();
                currentPosition.x = currentPosition.x + step;
                break;
            case Direction.UP:
                Up();
                currentPosition.z = currentPosition.z + step;
                break;
            case Direction.LEFT:
                Left();
                currentPosition.x = currentPosition.x - step;
                break;
            case Direction.DOWN:
                Down();
                currentPosition.z = currentPosition.z - step;
                break;
        }
        currentPosition = transform.position;
    }

    public ShipType type;

    internal bool isMoving;

    public AIType tactics;

    internal string pathName;

    /// <summary>
    /// Progress is time * FloatingSpeed. For example, with FloatingSpeed 0.5 the ship is halfway at
    /// 1 second. At 2 seconds progress reaches 1 and Underwater is set from the target.
    /// </summary>
    private void UpdateFloating(float time)
    {
        var x = time * FloatingSpeed;
        transform.position = new Vector3(transform.position.x, Mathf.Lerp(fromFloating, toFloating, x), transform.position.z);
        if (x >= 1)
        {
            Underwater = toFloating == Constants.UnderWater;
        }
    }


    private Vector3 inp;

    /// <summary>
    /// True while the y position is not yet within 0.05 relative tolerance of toFloating.
    /// </summary>
    private bool isFloating()
    {
        return !isEquals(transform.position.y, toFloating, 0.05f);
    }

    /// <summary>
    /// When either value is zero, the test is an absolute one against epsilon squared: a=0,
    /// b=0.002, epsilon 0.05 gives 0.002 &lt; 0.0025, so true. Otherwise it is relative: -3 and
    /// -3.1 give 0.1 / 6.1 ≈ 0.016 &lt; 0.05, so true.
    /// </summary>
    public static bool isEquals(float a, float b, float epsilon)
    {
        float absA = Mathf.Abs(a);
        float absB = Mathf.Abs(b);
        float diff = Mathf.Abs(a - b);

        if (a * b == 0)
        {
            return diff < (epsilon * epsilon);
        }
        else
        {
            return diff / (absA + absB) < epsilon;
        }
    }

    /// <summary>
    /// Refuses while the ship is moving, unless preventive, which stops it first. A submarine
    /// starts surfacing. NONE becomes DOWN. The target rotation comes from the matching DT.r_ Euler
    /// angles. It returns true whenever it does not refuse.
    /// </summary>
    public bool RotateTo(Direction dir, bool preventive = false)
    {
        if (!preventive && isMoving)
        {
            return false;
        }
        if (preventive)
            isMoving = false;

        bool rotate = !RotationEquals(transform.rotation, toRotation);
        if (type == ShipType.Middle)
        {
            fromFloating = transform.position.y;
            toFloating = Constants.OnWater;
            FloatingStartedTime = DT._time;
        }
        halfFactor = 1;
        if (rotate)
        {
            halfFactor = RotationSpeed - (DT._time - RotationStartedTime);
            if ((startDir == Direction.LEFT && currentDirection == Direction.UP && dir == Direction.RIGHT) ||
            (startDir == Direction.LEFT && currentDirection == Direction.DOWN && dir == Direction.RIGHT) ||
            (startDir == Direction.RIGHT && currentDirection == Direction.UP && dir == Direction.LEFT) ||
            (startDir == Direction.RIGHT && currentDirection == Direction.DOWN && dir == Direction.LEFT) ||
            (startDir == Direction.DOWN && currentDirection == Direction.LEFT && dir == Direction.UP) ||
            (startDir == Direction.DOWN && currentDirection == Direction.RIGHT && dir == Direction.UP) ||
            (startDir == Direction.UP && currentDirection == Direction.LEFT && dir == Direction.DOWN) ||
            (startDir == Direction.UP && currentDirection == Direction.RIGHT && dir == Direction.DOWN))
            {
                halfFactor = 0.5f;
            }
        }
        else
        {
            startDir = currentDirection;
        }

        if ((currentDirection == Direction.RIGHT && dir == Direction.LEFT) ||
            (currentDirection == Direction.LEFT && dir == Direction.RIGHT) ||
            (currentDirection == Direction.UP && dir == Direction.DOWN) ||
            (currentDirection == Direction.DOWN && dir == Direction.UP))
        {
            halfFactor *= 0.5f;
        }

        Vector3 rot = Vector3.zero;

        if (dir == Direction.NONE)
            dir = Direction.DOWN;

        switch (dir)
        {
            case Direction.RIGHT:
                rot = DT.r_right;
                break;
            case Direction.UP:
                rot = DT.r_up;
                break;
            case Direction.LEFT:
                rot = DT.r_left;
                break;
            case Direction.DOWN:
                rot = DT.r_down;
                break;
        }

        currentDirection = dir;

        fromRotation = transform.rotation;
        toRotation = Quaternion.Euler(rot);

        RotationStartedTime = DT._time;

        return true;
    }

    /// <summary>
    /// Human ships always count as rotated. For others the absolute dot product is used, because q
    /// and -q describe the same rotation.
    /// </summary>
    private bool RotationEquals(Quaternion r1, Quaternion r2)
    {
        if (controls.GetType() == typeof(HumanControls))
            return true;
        float d = Mathf.Abs(Quaternion.Dot(r1, r2));
        return (d >= 0.9999999F);
    }

    public bool CanMoveToGrid()
    {
        return RotationEquals(transform.rotation, toRotation);
    }

    /// <summary>
    /// tmp returns true, so every direction counts as movable.
    /// </summary>
    public bool CanMove(Direction dir)
    {
        return tmp(dir);
    }

    private bool tmp(Direction dir)
    {
        return true;
    }

    public Vector3 GetCurrentPosition()
    {
        return currentPosition;
    }

    public Direction GetCurrentDirection()
    {
        return currentDirection;
    }

    /// <summary>
    /// Turns 90 degrees counter-clockwise, for example RIGHT to UP. NONE gives UP, as it does in
    /// the two methods below.
    /// </summary>
    public Direction GetLeftDirection()
    {
        switch (currentDirection)
        {
            case Direction.RIGHT:
                return Direction.UP;
            case Direction.UP:
                return Direction.LEFT;
            case Direction.LEFT:
                return Direction.DOWN;
            case Direction.DOWN:
                return Direction.RIGHT;
        }
        return Direction.UP;
    }

    public Direction GetRightDirection()
    {
        switch (currentDirection)
        {
            case Direction.RIGHT:
                return Direction.DOWN;
            case Direction.UP:
                return Direction.RIGHT;
            case Direction.LEFT:
                return Direction.UP;
            case Direction.DOWN:
                return Direction.LEFT;
        }
        return Direction.UP;
    }

    public Direction GetBackDirection()
    {
        switch (currentDirection)
        {
            case Direction.RIGHT:
                return Direction.LEFT;
            case Direction.UP:
                return Direction.DOWN;
            case Direction.LEFT:
                return Direction.RIGHT;
            case Direction.DOWN:
                return Direction.UP;
        }
        return Direction.UP;
    }

    /// <summary>
    /// Set at the end of Start.
    /// </summary>
    public Transform shipTransform;

}
