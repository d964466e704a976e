/*
 * Spawns the smoke prefab once, just above this object, and parents it so the smoke follows the
 * object.
 */
using UnityEngine;

public class TubeSmoke : MonoBehaviour {

	[SerializeField] private Transform tubeSmoke;

	void Start () 
	{
		Transform tb = (Transform)Instantiate(tubeSmoke, transform.position+new Vector3(0,1.300141f,0), Quaternion.identity);
		// Parenting after Instantiate keeps the spawn offset as a world position.
		tb.parent = transform;
	}
	
}
