/*
 * Copies the serialized price and name into two exSpriteFont labels on Awake and exposes them
 * through read-only properties.
 */
using UnityEngine;

public class ItemInfo : MonoBehaviour 
{
	[SerializeField] private GameObject PriceObj;
	[SerializeField] private GameObject NameObj;
	[SerializeField] private int price;
	[SerializeField] private string name;
	
	public int Price
	{
		get
		{
			return price;
		}
	}
	/// <summary>
	/// Returns the serialized field, not the GameObject's name.
	/// </summary>
	public string Name
	{
		get
		{
			return name;
		}
	}

	void Awake()
	{
		InitItem();

	}
	
	void InitItem()
	{
		PriceObj.GetComponent<exSpriteFont>().text = price.ToString();
		NameObj.GetComponent<exSpriteFont>().text = name;
	}

	void Start () 
	{
		
	}
	

	void Update () {
		
	}


}
