/*
 * Caches its child transforms' positions as grid points in Awake and answers random, nearest-point
 * and raycast queries on them; CellOffset is the distance between the last two children and
 * DiagonalDistance the distance between the two corner transforms.
 */
using UnityEngine;

public class Grid : MonoBehaviour {

    [SerializeField]
    private Transform LeftTopCorner;
    [SerializeField]
    private Transform RightDownCorner;
    [SerializeField]
    private bool DrawGizmos = true;
    [SerializeField]
    private Color color = Color.white;
    
    internal float CellOffset, DiagonalDistance;
    
    Vector3[] points;
    
    void CachePoints()
    {
        points = new Vector3[transform.GetChildCount()];
        for (int i = 0; i < points.Length; i++)
            points[i] = transform.GetChild(i).position;
    }
    
    void Awake()
    {
        CachePoints();
        // Needs at least two children, or the indexing fails.
        CellOffset = (points[points.Length - 2] - points[points.Length - 1]).magnitude;
        DiagonalDistance = (LeftTopCorner.position - RightDownCorner.position).magnitude;
    }
    
    public Vector3 GetRandomPoint()
    {
        return points[Random.Range(0, points.Length)];
    }
    
    public Vector3 GetNearestPoint(Vector3 ForPoint, Vector3 currentPos = default(Vector3))
    {
        // Linear scan by squared distance in which ties keep the earlier child; with no points,
        // index stays -1 and the lookup below fails.
        var min = float.MaxValue;
        var index = -1;
        for (int i = 0; i < points.Length; i++)
        {
            var sqrDist = (points[i] - ForPoint).sqrMagnitude;
            if (sqrDist < min)
            {
                min = sqrDist;
                index = i;
            }
        }
        
        // A zero currentPos counts as not given. When it is given and lies within about 0.32 units
        // (squared 0.1) of the nearest point, Constants.Vector3Exception is returned instead.
        if (currentPos != default(Vector3))
        {
            if ((currentPos - points[index]).sqrMagnitude <= 0.1f)
                return Constants.Vector3Exception;
        }
        
        return points[index];
    }
    
    public bool IsItFree(Vector3 ForPoint)
    {
        RaycastHit hit;
        var dir = Vector3.back;
        
        // Casts from the point along Vector3.back with no length limit; any hit logs the collider
        // name and returns true.
        if (Physics.Raycast (ForPoint, dir, out hit, Mathf.Infinity)) {
            Debug.LogError(hit.collider.name);
            return true;
        }
        
        return false;
    }
    
    void OnDrawGizmos()
    {
        if (!DrawGizmos) return;
        
        // points exists only after Awake, so the line between the last two points is drawn only in
        // play mode.
        if (Application.isPlaying && points.Length > 1)
            Gizmos.DrawLine(points[points.Length-2], points[points.Length-1]);
        
        Gizmos.color = color;
        for (int i = 0; i < transform.GetChildCount(); i++)
        {
            Gizmos.DrawWireSphere(transform.GetChild(i).position, 0.5f);

        }
    }
}
