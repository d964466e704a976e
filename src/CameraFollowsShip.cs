/*
 * Moves the camera after a target ship, switches its field of view by whether the ship is moving,
 * and can glide to a prestart or game pose or jump to a result-screen pose. SetTarget stores the
 * ship-to-camera offset that LateUpdate then holds, and a finished glide calls SetTarget again so
 * following resumes from the new pose. Instance points at the live camera between Awake and
 * OnDestroy.
 */
using UnityEngine;

[RequireComponent (typeof (Camera))]
public class CameraFollowsShip : MonoBehaviour
{
    private const float fromFOV = 75;
    private const float toFOV = 90;
   
    public static CameraFollowsShip Instance;
    [SerializeField]
    private Transform prestart, game, resultScrPiv;

    internal Transform targetShip;

    private Vector3 offset, screenPos, startScreenPos;

    private Transform transitionTM;
    private bool transition, _isMov;

    private float t, transitionStartedTime, borderWidth = 200, borderHeight = 100;
    private Vector3 target, targetVel;
    private float currentFOV, FOVStartedTime;

    void Awake() { Instance = this; }
    void OnDestroy() { Instance = null; }

    public bool IsBusy { get { return transition; } }

    public bool isMoving
    {
        get
        {
            return _isMov;
        }

        set
        {
            // Only a real change restarts the blend, and it starts from whatever field of view the
            // camera has now.
            if( _isMov != value )
            {
                FOVStartedTime = DT._time;
                _isMov = value;
                currentFOV = camera.fieldOfView;
            }
        }
    }

    public void ResultScr()
    {
        transition = false;
        targetShip = null;
        transform.position = resultScrPiv.position;
        transform.rotation = resultScrPiv.rotation;
    }

    private void Prestart(bool flag = false)
    {
        // true glides to the prestart pose, false to the game pose.
        transitionTM = flag ? prestart : game;
        transitionStartedTime = DT._time;
        transition = true;
    }

    public void SetTarget(Transform t)
    {
        if(!t)return;

        targetShip = t;
        offset = targetShip.position - transform.position;
        startScreenPos = Camera.main.WorldToScreenPoint(targetShip.position);
        target = transform.position;
    }

    void LateUpdate()
    {
        if(!transition && targetShip)
        {
            target = targetShip.position - offset;
            // Height stays where it is; only x and z track the ship.
            target = new Vector3(target.x, transform.position.y, target.z);

            transform.position = target;

            // The blend to 69 while moving or 84 when still finishes half a second after isMoving
            // last changed.
            camera.fieldOfView = Mathf.Lerp(currentFOV, isMoving ? 69 : 84, (DT._time - FOVStartedTime) * 2);
        }
        else
        if(transition)
        {
            // Each frame blends from the current pose, so the motion eases out; t passes 0.45 at
            // 0.9 s, which ends the glide even when there is no target.
            t = (DT._time - transitionStartedTime) * 0.5f;

            transform.rotation = Quaternion.Slerp(transform.rotation, transitionTM.rotation, t);
            transform.position = Vector3.Lerp(transform.position, transitionTM.position, t);

            if(t > 0.45f)
            {
                SetTarget(targetShip);
                transition = false;
            }
        }
    }

    private void Moving()
    {
        isMoving = true;
    }

    private void NotMoving()
    {
        isMoving = false;
    }

    private bool OutOfBorders()
    {
        screenPos = Camera.main.WorldToScreenPoint(targetShip.position);
        return screenPos.x > startScreenPos.x + borderWidth || screenPos.x < startScreenPos.x - borderWidth
            || screenPos.z > startScreenPos.z + borderHeight || screenPos.z < startScreenPos.z - borderHeight * 0.01f;
    }
}
