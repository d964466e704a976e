/*
 * Static on-screen log that spawns label prefabs under tagged UI anchors, plus TeamType helpers.
 * Init must run first to find the anchors and load the Label and TimerLabel prefabs. Trace stacks
 * each new label below the lowest existing UITrace label, while TimerTrace always places its label
 * at its anchor. Both share _lastStr, so a message equal to the last one shown by either method is
 * dropped.
 */
using UnityEngine;

public static class Console
{
    private const float offset = 19f;

    private static GameObject Label;
    private static GameObject TimerLabel;
    private static Transform TracePlace;
    private static Transform StartTimerTracePlace;

    /// <summary>
    /// Updated only when a label is actually created.
    /// </summary>
    private static string _lastStr;

    public static void Init()
    {
        if (GameObject.FindGameObjectWithTag("UITracePlace"))
            TracePlace = GameObject.FindGameObjectWithTag("UITracePlace").transform;
		if (GameObject.FindGameObjectWithTag("UITimerTracePlace"))
			StartTimerTracePlace = GameObject.FindGameObjectWithTag("UITimerTracePlace").transform;

        Label = (GameObject)Resources.Load("Prefabs/Label", typeof(GameObject));
		TimerLabel = (GameObject)Resources.Load("Prefabs/TimerLabel", typeof(GameObject));
    }

    public static void TimerTrace(string msg)
    {
        if (_lastStr == msg) return;

        float indent = 0;

        if (StartTimerTracePlace != null)
        {
            Vector3 defPos = StartTimerTracePlace.position + new Vector3(0, indent, 0);
            exSpriteFont t = ((GameObject)GameObject.Instantiate(TimerLabel, defPos, Quaternion.identity)).GetComponent<exSpriteFont>();
            t.GetComponent<UITrace>().y = indent;
            t.renderCamera = StartTimerTracePlace.root.camera;
            t.text = msg;
            t.UpdateMesh(t.meshFilter.mesh);
            _lastStr = msg;
        }
    }

    public static void Trace(string msg)
    {
        if (_lastStr == msg)
            return;

        Debug.Log("Console: " + msg);
        float indent = 0;
        // Finds the lowest y among existing trace labels; since indent starts at 0, the first
        // label lands at -19, and labels at 0 and -19 put the next at -38.
        for (int i = 0; i < GameObject.FindGameObjectsWithTag("UITrace").Length; i++)
        {
            GameObject traceLabel = GameObject.FindGameObjectsWithTag("UITrace")[i];
            indent = Mathf.Min(indent, traceLabel.GetComponent<UITrace>().y);
        }
        indent -= offset;

        // Without the anchor the message is still logged, but no label is made and _lastStr stays
        // unchanged, so a repeat is logged again.
        if (TracePlace != null)
        {
            Vector3 defPos = TracePlace.position + new Vector3(0, indent, 0);
            exSpriteFont t = ((GameObject)GameObject.Instantiate(Label, defPos, Quaternion.identity)).GetComponent<exSpriteFont>();
            t.GetComponent<UITrace>().y = indent;
            t.renderCamera = TracePlace.root.camera;
            t.text = msg;
            t.UpdateMesh(t.meshFilter.mesh);
            _lastStr = msg;
        }
    }

    public static string ToArs(this TeamType t)
    {
        // Red gets the second string; every other team, Blue included, gets the first.
        string result = "你的";
        if (t == TeamType.Red)
            result = "敌方的";
        return result;
    }

    public static string ToArsPath(this TeamType t)
    {
        string result = "Your";
        if (t == TeamType.Red)
            result = "Enemy";
        return result;
    }

    public static TeamType ToOpposite(this TeamType t)
    {
        // Any team other than Red maps to Red.
        return t == TeamType.Red ? TeamType.Blue : TeamType.Red;
    }
}
