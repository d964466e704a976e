/*
 * Spins this object every frame about DT.back at RotationSpeed times DT.dt.
 */
using UnityEngine;

public class UIWheel : MonoBehaviour
{
	[SerializeField]
	float RotationSpeed;

	Transform _tm;

	void Start()
	{
		_tm = transform;
	}

	void Update()
	{
		_tm.RotateAround(DT.back, RotationSpeed * DT.dt);
	}
}
