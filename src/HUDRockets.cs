/*
 * Writes a text label into the exSpriteFont on the same GameObject.
 */
using UnityEngine;

public class HUDRockets : MonoBehaviour { 
	
	private exSpriteFont _font;
	
	void Awake ()
	{
		_font = GetComponent<exSpriteFont>();
	}
	
	
	public void UpdateCounter(string lbl)
	{
		// Fetches the font again if UpdateCounter runs before Awake.
		if(_font == null)
		{
			_font = GetComponent<exSpriteFont>();
		}
		
		_font.text = lbl;
	}
}
