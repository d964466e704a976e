/*
 * On wake checks device support: when supported it destroys its parent object, otherwise it hides
 * the main-menu buttons and shows a white notice on its TextMesh.
 */
using UnityEngine;

public class DeviceIsNotSupportedForNow : MonoBehaviour
{
    [SerializeField]
    private GameObject UIMainMenuButtons;

    private void Awake()
    {
        if (DeviceIsSupported())
        {
            // Destroying the parent removes this notice with it.
            Destroy(transform.parent.gameObject);
        }
        else
        {
            UIMainMenuButtons.SetActive(false);
            GetComponent<TextMesh>().text = "  This device is\nnot supported\n     for now";
            renderer.material.color = Color.white;
        }
    }

    private bool DeviceIsSupported()
    {
        return true;
    }
}
