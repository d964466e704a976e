/*
 * Toggles a set of UI buttons, scroll views and exButtons together through the static instance's
 * EnableDel delegate. Disabling happens at once; enabling happens after 0.4 seconds.
 */
using UnityEngine;

public class DisableButtonScript : MonoBehaviour {

    [SerializeField]
    private Button[] exButtons;
    [SerializeField]
    private UnityEngine.UI.Button[] Buttons;
	[SerializeField]
	private UnityEngine.UI.ScrollRect[] tables;


    public static DisableButtonScript instance;
    private bool _task;

    /// <summary>
    /// Callers raise this with true or false; Awake subscribes ButtonsSwitcher.
    /// </summary>
    public System.Action<bool> EnableDel;

	void Awake()
	{
        instance = this;
        EnableDel += ButtonsSwitcher;
	}

    private void ButtonsSwitcher(bool task)
    {
        _task = task;
        if (!_task)
        {
            ForButton(_task);
            ForExButton(_task);
            ForTables(_task);
        }
        else
        {
            // ForInvoke reads _task when it fires, so a false call within the delay overrides the
            // pending enable and everything stays disabled.
            Invoke("ForInvoke", 0.4f);
        }
    }

    private void ForInvoke()
    {
        ForButton(_task);
        ForExButton(_task);
        ForTables(_task);
    }

    private void ForTables(bool task)
    {
        if (tables == null) return;
        for (int i = 0; i < tables.Length; i++)
        {
            if (tables[i] != null)
            {
                tables[i].enabled = task;
            }
        }
    }

    private void ForButton(bool task)
    {
        if (Buttons == null) return;
        for (int i = 0; i < Buttons.Length; i++)
        {
            if (Buttons[i] != null)
            {
                Buttons[i].enabled = task;
            }
        }
    }

    /// <summary>
    /// exButtons use a disable flag, so the value is inverted: true enables them by setting disable
    /// to false.
    /// </summary>
    private void ForExButton(bool task)
    {
        bool exTask = false;
        if (exButtons == null) return;
        if (task) exTask = false;
        if (!task) exTask = true;
        for (int i = 0; i < exButtons.Length; i++)
        {
            if (exButtons[i] != null)
            {
                exButtons[i].disable = exTask;
            }
        }
    }
}
