/*
 * Component whose Start and Update are empty.
 */
using UnityEngine;

public class MonoBehaviourWith : MonoBehaviour {
    
    void Start () {
	
    }
	
    void Update () {
	
    }
}
