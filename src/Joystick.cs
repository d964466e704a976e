/*
 * Holds the latest stick input, magnitude and direction for HumanControls and forwards button
 * presses to MainLink when it is set. Every press restarts a 0.1 s timer whose CancelAll resets
 * input to Constants.Vector2Exception and Direction to NONE, so values stay live only while
 * presses keep arriving at least that often.
 */
using UnityEngine;

public class Joystick : MonoBehaviour
{
    internal Direction Direction { get; set; }

    private const float CancelAllTime = 0.1f;

    private void Awake()
    {
    }

    public HumanControls MainLink;
    /// <summary>
    /// Starts at the sentinel so Act ignores the stick before the first press.
    /// </summary>
    public Vector2 input = Constants.Vector2Exception;
    public float mag;
    public void OnPressed(Vector2 input, float mag)
    {
        // Drops the pending reset; without this an earlier timer could wipe the fresh input.
        CancelInvoke();
        this.input = input;
        this.mag = mag;
        Invoke("CancelAll", CancelAllTime);
    }

    private void OnFireButton()
    {
        if (MainLink)
            MainLink.OnFireButton();
    }

    private void OnBonusButton()
    {
        if (MainLink)
            MainLink.OnBonusButton();
    }

    private void OnBombButton()
    {
        if (MainLink)
            MainLink.OnBombButton();
    }

    private void OnLeft()
    {
        CancelInvoke();
        Direction = Direction.LEFT;
        Invoke("CancelAll", CancelAllTime);
    }

    private void OnUp()
    {
        CancelInvoke();
        Direction = Direction.UP;
        Invoke("CancelAll", CancelAllTime);
    }

    private void OnRight()
    {
        CancelInvoke();
        Direction = Direction.RIGHT;
        Invoke("CancelAll", CancelAllTime);
    }

    private void OnDown()
    {
        CancelInvoke();
        Direction = Direction.DOWN;
        Invoke("CancelAll", CancelAllTime);
    }

    private void CancelAll()
    {
        // mag is left as is; only input and Direction are reset.
        Direction = Direction.NONE;
        input = Constants.Vector2Exception;
    }
}
