/*
 * Fades a sprite font label out after a configured delay, then destroys it.
 */
using UnityEngine;


public class UITrace : MonoBehaviour
{
	public float
				y,
				delay = 2.0f,
				speed = 1.0f,
				upA = 1.0f;

	exSpriteFont _sprite;

	float startTime, a;
	
	void Start()
	{
		delay = GameSettingsController.Config.ConsoleTraceDelay;
		startTime = DT._time + delay;
	}

	void Update()
	{
		if (!_sprite)
		{
			_sprite = GetComponent<exSpriteFont>();
		}
		// Alpha is 1 - a, so the label stays opaque during the delay and is destroyed once a
		// passes upA.
		a = (DT._time - startTime) * speed;
		_sprite.topColor = _sprite.botColor = new Color(1,1,1, 1 - a);
		_sprite.UpdateMesh(_sprite.meshFilter.mesh);
		if (a > upA)
			Destroy(gameObject);
	}	
}
