/*
 * Breaks this object into its child pieces: each child gets its Linen script and gravity turned on
 * and is detached, so it survives when this parent is destroyed.
 */
using UnityEngine;

public class LinenController : MonoBehaviour
{
    public void GonnaDestroy()
    {
        Transform[] Shavings = new Transform[transform.GetChildCount()];
        int i = 0;
        for (int h = 0; h < transform.childCount; h++)
        {
            Transform current = transform.GetChild(h);
            current.GetComponent<Linen>().enabled = true;
            current.rigidbody.useGravity = true;
            Shavings[i] = current;
            i++;
        }
        // Detaching in a second pass keeps child indices stable during the first loop.
        for (int h = 0; h < Shavings.Length; h++)
        {
            Transform current = Shavings[h];
            current.parent = null;
        }
        Destroy(gameObject);
    }
}
