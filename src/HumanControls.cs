/*
 * Player ship controls fed by an on-screen Joystick. Start links the joystick back to this
 * controller, moves the gameView object to the ship plus the camera offset and points the main
 * camera at the ship. Act then turns the joystick's latest input into movement, and the button
 * handlers pass fire, bomb and bonus presses to the ship.
 */
using UnityEngine;

public class HumanControls : BaseShipControls
{
    public Joystick joystick;
    private CameraFollowsShip cam;

    private void Start()
    {
        if (!joystick)
        {
            joystick = (Joystick)FindObjectOfType(typeof(Joystick));
            if (!joystick)
            {
                Debug.LogError("HumanControls: can't find Joystick");
            }
            else
            {
                // The link lets the Joystick forward its button messages here.
                joystick.MainLink = this;
            }
        }

        GameObject.FindGameObjectWithTag("gameView").transform.position = transform.position + Constants.CameraOffset;


        cam = Camera.main.GetComponent<CameraFollowsShip>();
        cam.SetTarget(transform);
        // A disabled controller sends true, an enabled one false.
        Camera.main.SendMessage("Prestart", !enabled);
    }

    private void AgentInit()
    {
        if (TutorialScr.i)
            TutorialScr.i.Init();
    }

    private void Update()
    {
        // The camera is marked still only while the ship rotates in place; otherwise the flag
        // keeps its value unless the ship moves.
        if (tank.isRotated() && !tank.isMoving)
            cam.isMoving = false;
        else if (tank.isMoving)
            cam.isMoving = true;
    }

    public override void Act()
    {
        // Input is ignored while the camera is busy, and zero input or the Vector2Exception
        // sentinel means no recent press.
        if (!CameraFollowsShip.Instance.IsBusy)
        {
            if (!joystick || joystick.input == Vector2.zero || joystick.input == Constants.Vector2Exception)
            {
                return;
            }
            if (joystick.input != Constants.Vector2Exception)
            {
                // Joystick input points from knob to base, so both axes are negated, mapping the
                // stick's x and y to world x and z.
                tank.Move(new Vector3(-joystick.input.x, 0, -joystick.input.y), joystick.mag);
            }
        }
    }

    public void OnFireButton()
    {
        tank.Fire();
    }

    public void OnBombButton()
    {
        tank.Bomb();
    }

    public void OnBonusButton()
    {
        tank.WeaponFire();
    }

    private void checkDirection(Direction dir)
    {
        if (tank.GetCurrentDirection() != dir)
        {
            tank.RotateTo(dir, false);
        }
    }
}
