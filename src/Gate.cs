using UnityEngine;


/// <summary>
/// An empty MonoBehaviour with no behavior of its own.
/// </summary>
public class Gate : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}
