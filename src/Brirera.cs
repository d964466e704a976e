/*
 * Waits one second, sends Prestart with false to the main camera, then each frame lowers this
 * sprite's alpha by DT.dt times 1.5 and its first child's by DT.dt times 0.5.
 */
using UnityEngine;

public class Brirera : MonoBehaviour
{
    private void Start()
    {
        Invoke("SendPrestart", 1f);
    }

    private void SendPrestart()
    {
        Camera.main.SendMessage("Prestart", false);
    }

    private void Update()
    {
        // Nothing fades while SendPrestart is still pending.
        if (IsInvoking())
            return;
        GetComponent<exSprite>().color = new Color(1, 1, 1, GetComponent<exSprite>().color.a - DT.dt * 1.5f);
        transform.GetChild(0).GetComponent<exSprite>().color = new Color(1, 1, 1, transform.GetChild(0).GetComponent<exSprite>().color.a - DT.dt * 0.5f);
    }
}
