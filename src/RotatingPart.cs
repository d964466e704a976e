/*
 * While playing, turns this transform about its own right axis, or its up axis when notRightAxis
 * is set, by DT.dt times Speed each frame; Play and Stop toggle this.
 */
using UnityEngine;

public class RotatingPart : MonoBehaviour
{
    [SerializeField]
    private bool notRightAxis;

    [SerializeField]
    private float Speed = 7.5f;

    private Transform _tm;
    private bool playing;

    private void Start()
    {
        _tm = transform;
    }

    public void Play()
    {
        playing = true;
    }

    public void Stop()
    {
        playing = false;
    }

    private void Update()
    {
        if (playing)
            _tm.RotateAround(notRightAxis ? _tm.up : _tm.right, DT.dt * Speed);
    }
}
