using UnityEngine;
using System.Collections;

/// <summary>
/// Holds emission off for the first frame after Awake, then re-enables it and restarts every child
/// particle system.
/// </summary>
public class CFX_ShurikenThreadFix : MonoBehaviour {

	private ParticleSystem[] systems;

	private void Awake() {

		systems = GetComponentsInChildren<ParticleSystem>();

		//disable particles emission for 1 frame
		foreach (ParticleSystem system in systems) {
			system.enableEmission = false;
		}

		// Started by name, so renaming WaitFrame breaks this with no compile error.
		StartCoroutine("WaitFrame");
	}

	private IEnumerator WaitFrame() {

		yield return null;

		//enable particles emission and play system 
		foreach (ParticleSystem system in systems) {
			system.enableEmission = true;
			system.Play();
		}

	}

}
