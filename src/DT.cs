/*
 * Caches Time.deltaTime, fixedDeltaTime and time in static fields and holds fixed Vector3
 * constants for other scripts. DontDestroyOnLoad keeps the object, so these values persist across
 * scene loads.
 */
using UnityEngine;

public class DT : MonoBehaviour
{
    public static float dt;
    public static float fdt;
    public static float _time;
    public static Vector3 forvard;
    public static Vector3 up;
    public static Vector3 back;
    public static Vector3 destrut;
    public static Vector3 v_ray;

    public static Vector3 r_down;
    public static Vector3 r_up;
    public static Vector3 r_left;
    public static Vector3 r_right;
    void Start()
    {
        dt = Time.deltaTime;
        fdt = Time.fixedDeltaTime;
        _time = Time.time;
    }
    void Awake()
    {
        DontDestroyOnLoad(gameObject);

        dt = Time.deltaTime;
        fdt = Time.fixedDeltaTime;
        _time = Time.time;

        forvard = new Vector3(0, 0, 1);
        up = new Vector3(0, 1, 0);
        back = new Vector3(0, 0, -1);
        destrut = new Vector3(0,  0, 3);
        v_ray = new Vector3(0, 10, 0);

        r_up = new Vector3(0, 90, 0);
        r_down = new Vector3(0, 270, 0);
        r_left = new Vector3(0, 0, 0);
        r_right = new Vector3(0, 180, 0);
    }

    /// <summary>
    /// dt is refreshed only in Update, so code reading it from FixedUpdate gets the last frame's
    /// delta, not the fixed step.
    /// </summary>
    void Update()
    {
        dt = Time.deltaTime;
        fdt = Time.fixedDeltaTime;
        _time = Time.time;
    }
      
}
