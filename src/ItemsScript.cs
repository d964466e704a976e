/*
 * Empty MonoBehaviour whose Start and Update do nothing.
 */
using UnityEngine;

public class ItemsScript : MonoBehaviour {
	
	void Start () {
	}
	

	void Update () {
	}
}
