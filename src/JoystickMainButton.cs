/*
 * On each click, sends FunctionName with the touch position to MessageReceiver or, if none, to
 * itself and resets its scale; CancelInvoke first drops pending UnPressed and UnScale calls from
 * earlier clicks.
 */
using UnityEngine;

public class JoystickMainButton : Button
{
    public override void onClicked(Vector3 TouchCoordinates)
    {
        CancelInvoke();
        Invoke("UnPressed", 0.025f);

        // With DownOnly, repeat clicks while still pressed only reschedule UnPressed.
        if (DownOnly && pressed)
            return;

        pressed = true;
        (MessageReceiver ? MessageReceiver : gameObject).SendMessage(FunctionName, TouchCoordinates);

        if (scale)
        {
            transform.localScale = startScale * 1.025f;
            InvokeRepeating("UnScale", 0.001f, 0.01f);
        }
        else
        {
            transform.localScale = startScale;
            InvokeRepeating("UnScale", 0.001f, 0.01f);
        }
    }
}
