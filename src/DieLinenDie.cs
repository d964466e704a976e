/*
 * When this object is destroyed, tells the linked Linen object's LinenController to scatter its
 * pieces.
 */
using UnityEngine;

public class DieLinenDie : MonoBehaviour
{
    [SerializeField]
    private GameObject Linen;

    private void OnDestroy()
    {
        if (Linen && Linen.GetComponent<LinenController>())
            Linen.GetComponent<LinenController>().GonnaDestroy();
    }
}
