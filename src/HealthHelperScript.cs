/*
 * Builds a row of health bars inside a GridLayoutGroup, one per hit point and colored by team. It
 * hides bars as hits land, destroys itself once none remain, and follows Target each frame,
 * staying above it.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

// Класс отвечает за создание, и уничтожение палочек жизней над кораблями.
public class HealthHelperScript : MonoBehaviour 
{
	List<GameObject> bars;
	[SerializeField] GameObject prefab;
	GridLayoutGroup gridLayout_;
	RectTransform health_transform ;
	
	/// <summary>
	/// Cell height and width in the layout; CreateBars sizes the panel from them, so 3 hit points
	/// give a panel of 240 by 85.
	/// </summary>
	float z = 80;
	float x = 80; // высота и ширина клеток Грид Лайоута
	
	private bool _isDead = false;

    public ShipBehaviour Target { get; set; }

    private Vector2 CellSize;

	private int bars_count;
	private bool im_dead;
	/// <summary>
	/// Vertical offset above the target's position used by Update.
	/// </summary>
	private float upY = 8;
	
	void Awake ()
	{
		bars = new List<GameObject>();
		//   Получаем компоненты       //
		gridLayout_ = GetComponent<GridLayoutGroup>(); 
		health_transform = GetComponent<RectTransform>(); 
	}

	/// <summary>
	/// Bars are appended to the list, so a second call adds to the existing bars instead of
	/// replacing them; teams other than Blue and Red keep the prefab color.
	/// </summary>
	public void CreateBars(int HitPoint,TeamType team) // Создаем столбики в Грид Лайауте
	{
		CellSize = new Vector2(x,z);
		health_transform.sizeDelta = new Vector2(x*HitPoint, z+5);
		gridLayout_.cellSize = CellSize;
		
		for (int i = 0; i < HitPoint; i++) 
		{
			var g = Instantiate(prefab) as GameObject;
			g.transform.SetParent(transform);
			bars.Add(g);
		}
		
		for (int i = 0; i < bars.Count; i++) 
		{
			if(team == TeamType.Blue)
			{bars[i].GetComponent<Image>().color = Color.green;}
			if(team == TeamType.Red)
			{bars[i].GetComponent<Image>().color = Color.red;}
		}
		bars_count = bars.Count;
		im_dead = false;
		_isDead = false;
	}
	
	public void SubBar(int hit) // "Вычитание" жизней 
	{
		// Hides the first active bars in list order, one per hit, and ignores hits beyond the
		// active count: 5 bars hit by 2 hide bars 0 and 1.
		for (int i = 0; i < bars_count; i++) {
			if ( hit > 0  && bars[i].activeSelf )
			{
				bars[i].SetActive(false);
				hit--;
			}
		}	

		// Each pass overwrites im_dead, so after the loop it reflects only the last bar; bars are
		// hidden from the front, so the last bar goes inactive only when all are.
		for (int i = 0; i < bars_count; i++) {
			if(bars[i].activeSelf)
			{
				im_dead = false;
			}
			else
			{
				im_dead = true;
			}
		}

		if(im_dead){bars_count =0;}

		if(bars_count <= 0)
		{
			_isDead = true;
		}
		if (_isDead) 
		{
			Destroy(gameObject);
		}
	}
	
	void Update() 
	{
        // Without a target the bar stays where it is.
        if (Target == null) return;

		var position = Target.transform.position;

        var boundsTop = new Vector3(position.x, position.y + upY, position.z);
 	   	GetComponent<RectTransform> ().position = boundsTop;
	}
}
