/*
 * Holds waypoints taken from the child transforms in child order. At runtime they are read once in
 * Awake. In the editor, gizmo drawing reads them again on each call and drops them afterwards. The
 * gizmos connect consecutive points with lines and spheres, and the first segment is red.
 */
using UnityEngine;

public class Path : MonoBehaviour
{
    // debug gizmos
    [SerializeField()]
    private bool DrawGizmos = true;
    [SerializeField()]
    private Color GizmosColor = Color.black;

    internal Vector3[] points;
    private Transform cachedTransform;

    #region Private Methods
    private void InitPoints()
    {
        cachedTransform = transform;

        // The points are world positions of the children at the moment of reading; later moves of
        // the children are not reflected at runtime.
        int count = cachedTransform.GetChildCount();
        points = new Vector3[count];
        for (int i = 0; i < points.Length; i++)
        {
            points[i] = cachedTransform.GetChild(i).position;
        }
    }
    private void ReleasePoints()
    {
        points = null;
    }
    #endregion

    #region MonoSelf
    private void Awake()
    {
        InitPoints();
    }
    private void Update()
    {
    }
        // rendering & etc
        private void OnDrawGizmos()
        {
            if (!DrawGizmos)
            {
                return;
            }

            // editor
            if (!Application.isPlaying)
            {
                InitPoints(); // this is needed only while editor mod because game specific awake uses there
            }

            Gizmos.color = GizmosColor;
            // Starts at 1 to draw each segment with its previous point, so a path with fewer than
            // two points draws nothing.
            for (int i = 1; i < points.Length; i++)
            {
                // Only the segment between points 0 and 1 is red.
                if (i < 2)
                    Gizmos.color = Color.red;
                else
                    Gizmos.color = GizmosColor;
                Gizmos.DrawWireSphere(points[i], 2);
                Gizmos.DrawWireSphere(points[i - 1], 2);
                Gizmos.DrawLine(points[i], points[i - 1]);
            }

            if (!Application.isPlaying)
            {
                ReleasePoints();
            }
        }
    #endregion
}
