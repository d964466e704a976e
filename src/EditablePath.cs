/*
 * Builds a path in the scene and turns it into a Path component. Setted either asks the agent for
 * a route to point2, or, when no point2 is set or no agent is present, places the object at point1
 * with a marker sphere. Update waits until the route is computed, and AddRenderers then draws
 * grid-snapped line segments and spheres and stores the raw corners. ConvertToPath replaces the
 * children with one empty child per stored corner and adds Path, which reads those children, then
 * removes itself and the agent.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(UnityEngine.NavMeshAgent))]
public class EditablePath : MonoBehaviour
{


    /// <summary>
    /// Constants.Vector3Exception marks a point as not yet set.
    /// </summary>
    public Vector3 point1 = Constants.Vector3Exception, point2 = Constants.Vector3Exception;
    public Grid grid;


    private UnityEngine.NavMeshAgent agent;
    private bool calculating;
    private Vector3[] points;
    private bool shouldDestroy;


    private void Start()
    {
        agent = GetComponent<UnityEngine.NavMeshAgent>();
    }

    public void HideYourself()
    {
        shouldDestroy = true;
    }

    public bool ConvertToPath()
    {
        // Fails when no route has been computed yet.
        if (points == null || points.Length <= 0)
        {
            return false;
        }

        // Children are gathered first because destroying them one at a time would shift the child
        // indices while looping.
        List<GameObject> objs = new List<GameObject>();
        for (int i = 0; i < transform.childCount; i++)
        {
            objs.Add(transform.GetChild(i).gameObject);
        }
        for (int i = 0; i < objs.Count; i++)
        {
            DestroyImmediate(objs[i]);
        }

        for (int i = 0; i < points.Length; i++)
        {
            GameObject newObject = new GameObject();
            newObject.name = i.ToString();
            newObject.transform.position = points[i];
            newObject.transform.parent = transform;
        }

        // The new children, named by index, are in place before Path is added, so its Awake reads
        // them in corner order.
        gameObject.AddComponent<Path>();
        Destroy(this);
        Destroy(agent);
        return true;
    }

    private void StartClicked()
    {
        // After 0.15 s, Kostil destroys the object if it has any children by then.
        Invoke("Kostil", 0.15f);
    }

    private void Kostil()
    {
        if(transform.GetChildCount() > 0)
        Destroy(gameObject);
    }

    public void Setted()
    {
        if (agent && point2 != Constants.Vector3Exception)
        {
            agent.SetDestination(point2);
            calculating = true;
        }
        else
        {
            transform.position = point1;
            AddPoint(point1);
        }
    }

    private void Update()
    {
        if (shouldDestroy &&  gameObject.activeSelf)
        {
            // Deactivation is deferred to Update and happens once.
            gameObject.SetActive(false);
        }
        // pathPending turning false means the route is ready, so renderers are built once.
        if (calculating && !agent.pathPending)
        {
            AddRenderers();
            calculating = false;
        }
    }

    private void AddRenderers()
    {
        // Pairs each corner with the one before it, so 3 corners give 2 lines and 4 spheres, with
        // inner corners marked twice.
        for (int i = 1; i < agent.path.corners.Length; i++)
        {
            GameObject newObject = new GameObject();
            newObject.name = "lr_" + i;
            newObject.transform.position = grid.GetNearestPoint(agent.path.corners[i], Vector3.zero);
            newObject.transform.parent = transform;
            LineRenderer lr = newObject.AddComponent<LineRenderer>();
            lr.SetColors(Color.white, Color.white);
            lr.SetWidth(0.7f, 0.7f);
            lr.material = (Material)Resources.Load("Materials/LR", typeof(Material));
            lr.SetPosition(0, grid.GetNearestPoint(agent.path.corners[i], Vector3.zero));
            lr.SetPosition(1, grid.GetNearestPoint(agent.path.corners[i - 1], Vector3.zero));
            AddPoint(grid.GetNearestPoint(agent.path.corners[i], Vector3.zero));
            AddPoint(grid.GetNearestPoint(agent.path.corners[i - 1], Vector3.zero));
        }
        points = new Vector3[agent.path.corners.Length];
        // Stores the unsnapped corners, so the converted path uses raw positions and not the drawn
        // grid points.
        points = agent.path.corners;
    }

    private void AddPoint(Vector3 c)
    {
        GameObject newPoint = GameObject.CreatePrimitive(PrimitiveType.Sphere);
        newPoint.transform.position = c;
        newPoint.transform.localScale *= 6f;
        newPoint.renderer.material = (Material)Resources.Load("Materials/LR", typeof(Material));
        newPoint.transform.parent = transform;
    }
}
