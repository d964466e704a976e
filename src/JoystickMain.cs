/*
 * Virtual stick that moves a knob toward each touch and reports it to a Joystick receiver.
 * Touching clamps the knob to ActualRadius around its rest position and passes OnPressed the
 * vector from knob to base plus a distance capped at 30. A repeating 0.1 s CancelAll recentres the
 * knob and hides the background once touches stop.
 */
using UnityEngine;

public class JoystickMain : MonoBehaviour
{
    [SerializeField]
    private Joystick Receiver;

    [SerializeField]
    private MyRenderer Background;

    [SerializeField]
    private Transform Joystick;

    [SerializeField]
    private float ActualRadius = 52.0f;

    private Vector3 startPos;
    private bool activated;
    private bool flag;

    private void Awake()
    {
        // World-space rest position of the knob, captured once on wake.
        startPos = Joystick.TransformPoint(Vector3.zero);
        activated = true;
    }

    private void CancelAll()
    {
        Joystick.localPosition = Vector3.zero;
        Background.Enabled = false;
        flag = false;
    }

	private void Touching(Vector3 pos)
	{
        CancelInvoke();
        // Each touch restarts this, so the reset lands only 0.1 s after the last touch.
        InvokeRepeating("CancelAll", 0.1f, 0.1f);


        Debug.DrawLine(transform.position, pos);

        Vector3 vec = new Vector2(pos.x, pos.y) - new Vector2(transform.position.x, transform.position.y);
        Background.Enabled = true;


        // Example: a touch 80 units from the centre with radius 52 puts the knob 52 units out in
        // that direction, and the reported magnitude is capped to 30.
        if (vec.magnitude > ActualRadius)
            Joystick.position = startPos + (vec.normalized * ActualRadius);
        else
            Joystick.position = new Vector3(pos.x, pos.y, startPos.z);

        Vector3 up = transform.position - Joystick.position;
        Vector2 calculatedVector = Joystick.position - startPos;

        Receiver.OnPressed(new Vector2(up.x, up.y), limited(calculatedVector.magnitude, 30));
    }

    private float limited(float t, float limit)
    {
        if (t > limit) return limit;
        return t;
    }
}
