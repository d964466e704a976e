/*
 * Extension method that sets the disable field of a Button component on a GameObject; any
 * exception is caught and its message logged, so it never reaches the caller.
 */
using UnityEngine;



public static class HelpFuncClacc 
{
	public static void DisableButton(this GameObject button, bool disable)
	{
		try 
		{
			Button but = button.GetComponent<Button>();
			if(but != null)
			{				
				but.disable = disable;
			}
			
		}catch (System.Exception exp){Debug.Log(exp.Message);}
	}
	
}
