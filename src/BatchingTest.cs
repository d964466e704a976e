/*
 * Spawns a row of red small ships at start, each placed 7.25 units further along x from x = -16
 * and given a team- and type-specific diffuse material loaded from Resources.
 */
using UnityEngine;

public class BatchingTest : MonoBehaviour {
    
    [SerializeField]
    private GameObject SmallShip;
    [SerializeField]
    private GameObject MiddleShip;
    [SerializeField]
    private GameObject BigShip;
    
    private const float step = 7.25f;
    private float offset = 0f;
    
	void Start ()
    {
        // Only Spawn advances offset, which is what ends this loop: offsets 0, 7.25, 14.5, 21.75
        // and 29 stay below 36.25, so five ships appear.
        while (offset < 5 * step)
        {
            Spawn(TeamType.Red, ShipType.Small);
        }
    }
    
    void Spawn(TeamType team, ShipType type)
    {
        GameObject ship = (GameObject) Instantiate(type == ShipType.Big ? BigShip : 
                             type == ShipType.Middle ? MiddleShip : SmallShip, new Vector3(-16+offset, 0, 0), Quaternion.identity);
        var model = ship.transform.FindChild("Mesh");
        
        // Ships without a child named Mesh keep their prefab materials.
        if (model)
        {
            // For a red small ship the path is Materials/Red/Small_diffuse; the same material also
            // goes to every RotatingPart renderer under the mesh.
            var mat = (Material)Resources.Load("Materials/" 
                                              + (team == TeamType.Red ? "Red" : "Blue") 
                                              + "/" + type.ToString() 
                                              + "_diffuse", typeof(Material));
            model.renderer.material = mat;
    
            foreach (var rot in model.GetComponentsInChildren<RotatingPart>())
            {
                if (rot.renderer)
                    rot.renderer.material = mat;
            }
        }
        
        ship.SetActive(true);
        offset += step;
    }
}
