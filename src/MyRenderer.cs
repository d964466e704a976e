/*
 * Fades an exSprite's alpha toward 1 while Enabled and toward 0 otherwise, at 10 per DT.dt, or
 * pulses it when pingPong is set and it is disabled.
 */
using UnityEngine;

public class MyRenderer : MonoBehaviour
{
    
    [SerializeField]
    private bool enabled;
    internal bool pingPong;
    
    public bool Enabled
    { 
        get { return enabled; }  
        set { enabled = value; dir = enabled;}
    }
    
    private bool dir;
    
    private exSprite _sprite;
    
    private float a;

    private void Start() 
    {
        _sprite = GetComponent<exSprite>();
        // Reassigning syncs dir with the serialized value, and a starts at its end value so the
        // sprite does not fade on load.
        Enabled = Enabled;
        a = Enabled ? 1 : 0;
    }

    private void Update() 
    {
        var step = DT.dt * 10f;
        if(pingPong && !dir)
        {
            // Uses real time, so one 0 to 1 to 0 cycle takes a second whatever the time scale.
            a = Mathf.PingPong(Time.realtimeSinceStartup * 2, 1);
        }
        else
        if (dir)
            a += ((a < 1f) ? step : 0f);
        else
            a -= ((a > 0f) ? step : 0f);
        
        _sprite.color = new Color(1, 1, 1, a);
    }
}
