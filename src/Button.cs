/*
 * Touch-driven UI widgets for a Unity scene. Each frame UIManager raycasts every touch and sends
 * "onClicked" to any hit collider whose tag is listed, so Button and its CheckBox subclass get
 * repeated calls for as long as a touch stays on them. Button forwards a click by SendMessage to a
 * configured method, pulses its scale and tints a sprite, and uses Invoke timers and
 * MyOwnInput.Pressed() to decide when a press ends. The HUD, label, mask and tutorial components
 * read or write the static Game state and GameSettingsController.Config to show flag counts, mode
 * goals and fades, and HUDFlags opens the result screen once a side reaches the win score.
 */
using UnityEngine;

public class Button : MonoBehaviour 
{
	/// <summary>
	/// When true, clicks grow the object to 1.025 × startScale and mouse hover grows it by 2%;
	/// UnScale returns it to startScale.
	/// </summary>
	[SerializeField] protected bool scale;
	protected Vector3 startScale;
	
	private exSprite _sprite;
	
	
	[SerializeField] protected bool DownOnly=false;
	
	/// <summary>
	/// Set by each delivered click and cleared by UnPressed, either 0.3 s after the latest click or
	/// as soon as MyOwnInput.Pressed() drops below 1.
	/// </summary>
	internal bool pressed = false;
	/// <summary>
	/// The idle tint, fully opaque white; fill (alpha 0.6) marks a pressed joystick button.
	/// </summary>
	private readonly Color idleTint = new Color(1f, 1f, 1f, 1f);
	private readonly Color fill = new Color(1f, 1f, 1f, 0.6f);
	
	[SerializeField] protected GameObject MessageReceiver;
	
	[SerializeField] private bool Joystick = true;
	
	public bool disable = false;
	
	[SerializeField] protected string FunctionName = "onClick";
	/// <summary>
	/// -1 sends FunctionName with no argument; any other value is passed as the int argument.
	/// </summary>
	[SerializeField] protected int FunctionParameter = -1;
	
	public virtual void onClicked(Vector3 TouchCoordinates) 
	{
		if (!disable)
		{
		
		
		
			// Stops every pending Invoke on this component, including the previous UnPressed timer
			// and the UnScale repeat, so pressed stays set until 0.3 s after the latest call.
			CancelInvoke();
			
			Invoke("UnPressed", 0.3F);
			// With DownOnly set, a call that arrives while pressed is still true only repeats the
			// scale pulse, so the message goes out once per press even though UIManager calls
			// onClicked every frame a touch hits.
			if (DownOnly && pressed) 
		{
				
				// CancelInvoke above has already stopped UnScale, so here and below this test
				// comes down to scale alone: with scale on, (2,2,2) becomes (2.05,2.05,2.05); with
				// it off the object snaps back to startScale.
				if(scale && !IsInvoking("UnScale")) 
				{
					transform.localScale = startScale * 1.025F;
					InvokeRepeating("UnScale", 0.01F, 0.09F);
				} 
				else 
				{
					transform.localScale = startScale;
					InvokeRepeating("UnScale", 0.001F, 0.01F);
				}
				return;
			}
			
			// The sound plays only on the first call of a press, and only for non-joystick
			// buttons.
			if (!pressed && !Joystick ) 
			{
				Sound.Play("UIButtonSound");
			}
			
			pressed = true;
			
			
			if (FunctionParameter == -1) 
			{
				// SendMessage here uses the default RequireReceiver option, so a target with no
				// method of that name logs an error.
				if (MessageReceiver)
					MessageReceiver.SendMessage(FunctionName);
				else
					gameObject.SendMessage(FunctionName);
			} 
		
			else 
		 
			{
				if (MessageReceiver)
					MessageReceiver.SendMessage(FunctionName, FunctionParameter);
				else
					gameObject.SendMessage(FunctionName, FunctionParameter);
			}
			
			if(scale && !IsInvoking("UnScale")) 
			{
				transform.localScale = startScale * 1.025F;
				InvokeRepeating("UnScale", 0.01F, 0.09F);
			} 
			else 
			{
				transform.localScale = startScale;
				InvokeRepeating("UnScale", 0.001F, 0.01F);
			}
		}
	}

	private void UnPressed() 
	{
		if (!disable)
		{
			pressed = false;
		}
	}

	private void Update () 
	{
		if (!disable)
		{
		
			// Clears pressed as soon as no press is reported, even before the 0.3 s timer fires.
			if(MyOwnInput.Pressed() < 1) 
			{
				UnPressed();
			}
		
			if(Joystick && _sprite) 
		{
			_sprite.color = pressed ? fill : idleTint;
			
		}
	 }
   }
	
	private void Start()
	{
		
		// When disable is set at start, nothing here runs, which leaves startScale at Vector3.zero
		// and _sprite null.
		if (!disable)
		{
		
		_sprite = GetComponent<exSprite>();
		startScale = transform.localScale;
		if(!_sprite && transform.GetChildCount() > 0) 
		{
			for(int i = 0; i < transform.GetChildCount() && !_sprite; ++i)
			{
				_sprite = transform.GetChild(i).GetComponent<exSprite>();
			}
		}
		if(!_sprite) 
		{
			Debug.LogWarning(gameObject.name + ": can't find exSprite component");
		}
	  }

	}

	private void UnScale() 
	{
	if (!disable)
		{
		
		// Keeps the enlarged scale while any press is reported; the repeat keeps polling until
		// release.
		if(MyOwnInput.Pressed() > 0) 
		{
			return;
		}
		
		transform.localScale = startScale;
		
		// Ends this repeat and also drops any pending UnPressed; Update still clears pressed once
		// no press is reported.
		CancelInvoke();
	  }
	}
	
	private void OnMouseEnter() 
	{
		if (!disable)
		{
		
		if(scale) 
		{
			// Compounds on repeated enters without an exit, for example 1 → 1.02 → 1.0404.
			transform.localScale *= 1.02F;
		} 
		else 
		{
			transform.localScale *= 1.0F;
		}
	  }
	}

	private void OnMouseExit () 
	{
		if (!disable)
		{
		// Restores unit scale, not startScale; the two match only when the object started at
		// (1,1,1).
		transform.localScale = Vector3.one;
	  }
	}
	
}

/// <summary>
/// Scene-wide radio group. This override does not call Button.onClicked, so disable, scaling, sound
/// and FunctionParameter do not apply to checkboxes.
/// </summary>
public class CheckBox : Button 
{
	
	[SerializeField] private bool Locked;
	[SerializeField] private Texture UncheckedTex;
	[SerializeField] private Texture CheckedTex;
	public bool Default;
	[SerializeField] private bool _checked = false;
	
	public bool Checked 
	{
		get 
		{
			return _checked;
		}
		set 
		{
			if(!Locked) 
			{
				_checked = value;
			}
			// Runs even when Locked, so the texture is refreshed to match the current state
			// without changing it.
			renderer.material.mainTexture = (Checked ? CheckedTex : UncheckedTex);
		}
	}
	
	public override void onClicked(Vector3 TouchCoordinates) 
	{
		
		bool isNoOther = UncheckAll();
		Checked = !Checked;
		
		// Example: A is checked and B is clicked, so UncheckAll clears A and returns false, and B
		// becomes checked. If B is then clicked again, nothing else is checked, so B unchecks and
		// the first Default box in OtherCheckBoxes, which may be B itself, is checked.
		if(isNoOther)
		{
			foreach(CheckBox cb in OtherCheckBoxes)
			{
				if(cb.Default) 
				{
					cb.Checked = true;
					break;
				}
			}
		}
		
		if(MessageReceiver) 
		{
			MessageReceiver.SendMessage(FunctionName);
		} 
		else if(FunctionName.Trim() != "onClick") 
		{
			// Reached only without a MessageReceiver and when FunctionName is not "onClick",
			// because "onClick" is always sent on the next line; this keeps it from being called
			// twice.
			gameObject.SendMessage(FunctionName);
		}
		gameObject.SendMessage("onClick", SendMessageOptions.DontRequireReceiver);
	}
	
	public bool UncheckAll() 
	{
		bool noOthers = true;
		foreach(CheckBox cb in OtherCheckBoxes) 
		{
			if(cb != this) 
			{
				if(cb.Checked) 
				{
					cb.Checked = false;
					noOthers = false;
				}
			}
		}
		return(noOthers);
	}
	
	private void Start () 
	{
		// The array is a snapshot of the CheckBoxes active when Start runs, this one included;
		// boxes created later are not in the group.
		OtherCheckBoxes = FindObjectsOfType(typeof(CheckBox)) as CheckBox[];
		Checked = Default;
	}
	
	private CheckBox[] OtherCheckBoxes;
}

public class HUDBombs : MonoBehaviour 
{
	
	
	private exSpriteFont _font;
	private void Awake()
	{
		_font = GetComponent<exSpriteFont>();
	}
	
	public void UpdateCounter(string lbl) 
	{
		// Fetches the font on demand in case UpdateCounter is called before Awake.
		if(_font == null) 
		{
			_font = GetComponent<exSpriteFont>();
		}
		_font.text = lbl;
	}
}

public class HUDFlagAnim : MonoBehaviour 
{
	[SerializeField] private TeamType _team;
	private MyRenderer _ren;
	private void Awake()
	{
		_ren = gameObject.AddComponent<MyRenderer>();
		_ren.pingPong = true;
	}

	private void Update () 
	{
		// The MyRenderer animation runs while _team does not hold the flag, including when nobody
		// does (TeamType.NULL), and stops while _team holds it.
		if(Game.GetCurrentFlagHolder() == _team) 
		{
			_ren.Enabled = false;
		} 
		else 
		{
			_ren.Enabled = true;
		}
	}
}

public class HUDFlags : MonoBehaviour 
{
	
	
	private exSpriteFont _font;

	public static HUDFlags Instance;

	private void Start()
	{
		// Assigned in Start, so Instance is still null for callers before this object's first
		// frame.
		Instance = this;
		_font = GetComponent<exSpriteFont>();
	}

	private void OnDestroy()
	{
		Instance = null;
	}

	/// <summary>
	/// In survival the caller's text is shown as is. In other modes the text is rebuilt
	/// from the counters, and the end screen opens 1 s after a side reaches the win score. The
	/// IsInvoking check keeps repeat updates from scheduling it twice.
	/// </summary>
	public void UpdateCounter(string str = "") 
	{
		if(Game.gameMode == (int)ModeTypes.Survival) 
		{
			_font.text = str;
		} 
		else 
		{
			// Example: with Blue 3 and Red 5 the label reads "3  5".
			_font.text = Game.BlueFlagsCounter + "  " + Game.RedFlagsCounter;
			// Capture the flag uses the flag target; every other non-survival mode uses the kill target.
			int ScoreToWin = ((Game.gameMode == (int)ModeTypes.CTF)
                              ? GameSettingsController.Config.CTF_ScoreToWin
                              : GameSettingsController.Config.DM_ScoreToWin);
			// Example: in CTF with a target of 10, the first update that sees either counter at 10
			// or more plays the fanfare and schedules the end screen.
			if(((Game.BlueFlagsCounter >= ScoreToWin) || (Game.RedFlagsCounter >= ScoreToWin))
			&& !IsInvoking("DelayedEnd")) 
			{
				Sound.Play("Fanfare");
				Invoke("DelayedEnd", 1F);
			}
		}
	}

	private void DelayedEnd()
	{
		UIResultScr.I.Show();
	}
}

public class HUDFlagsIco : MonoBehaviour 
{
	
	private int childIndex = 0;
	
	private Transform child;
	
	private int lastMode = -1;
	
	private void Start()
	{
		OnUpdate();
	}

	private void OnUpdate()
	{
		childIndex = 0;
		while(childIndex < transform.childCount) 
		{
			child = transform.GetChild(childIndex);
			child.gameObject.SetActive(false);
			++childIndex;
		}
		// Shows only the child named after the mode number, so gameMode 2 shows child "2". A
		// missing child makes FindChild return null and this line throw.
		transform.FindChild(Game.gameMode.ToString()).gameObject.SetActive(true);
		
	}
}

public class TutorialScr : MonoBehaviour
{
	public static TutorialScr i;
	
	private void Awake()
	{
		 i=this;
	}
	private void OnDestroy()
	{
		i=null;
	}
	
	public void Init()
	{
		Destroy(gameObject);
	}
	
	private void OkBtn () 
	{
		// Stores 1 under navytutor and restores normal time speed before removing the tutorial;
		// ClickedConsole does the same from the keyboard.
		PlayerPrefs.SetInt("navytutor",1);
		Time.timeScale = 1;
		Destroy(gameObject);
	}
	
	private void ClickedConsole() 
	{
		// Space or Return pressed this frame closes it; the non-short-circuit | evaluates both key
		// checks.
		if(Input.GetKeyDown(KeyCode.Space) | Input.GetKeyDown(KeyCode.Return)) 
		{
			PlayerPrefs.SetInt("navytutor",1);
			Time.timeScale = 1;
			Destroy(gameObject);
		}
	}
	
	private void Update () 
	{
		ClickedConsole();
		
	}
}

public class UIGameMode : MonoBehaviour {
	
	
	[SerializeField] exSpriteFont t;
	
	[SerializeField] exSpriteFont _dmGoalText;
	
	private void Awake()
	{
			if(t == null) 
		{
				t = GetComponent<exSpriteFont>();
			}

	}
	
	private void FixedUpdate()
	{
		// Hidden first on every physics step, then shown only for the three handled modes; any
		// other gameMode leaves it hidden and the title unchanged.
		_dmGoalText.transform.parent.gameObject.SetActive(false);
		switch(Game.gameMode) 
		{
		case (int)ModeTypes.CTF:
			t.text = "夺旗模式";
			_dmGoalText.text = "目标：获得 "+GameSettingsController.Config.CTF_ScoreToWin+" 面旗帜";
			_dmGoalText.transform.parent.gameObject.SetActive(true);
			break;
		case (int)ModeTypes.DeathMatch:
			t.text = "歼敌模式";
			_dmGoalText.text = "目标：消灭" + GameSettingsController.Config.DM_ScoreToWin + " 个敌人 ";
			_dmGoalText.transform.parent.gameObject.SetActive(true);
			break;
		case (int)ModeTypes.Survival:
			t.text = "生存模式";
			int timeleft= GameSettingsController.Config.SURV_TimeInSec;
			int minuteleft = timeleft / 60;
			int secondsleft = timeleft % 60;
			// Example: 300 s gives 5 and 0, shown as "5:00"; 75 s gives "1:15"; seconds below 10
			// get a leading zero.
			string res = string.Format("{0}:{1}", minuteleft,((secondsleft > 9)? secondsleft.ToString() : "0" + secondsleft));
			_dmGoalText.text = "目标：坚持存活 " + res + "分钟";
			_dmGoalText.transform.parent.gameObject.SetActive(true);
			break;
		}
	}
}

public class UILabel : MonoBehaviour
{
	
	private exSpriteFont _font;
	private string text_=" ";

	
	private void Awake()
	{
		_font = GetComponent<exSpriteFont>();	
	}
	
	public void Set(float val)
	{
	 // float.ToString uses the current culture, so 2.5 may appear as "2,5".
	 text_ = val.ToString();
	 _font.text = text_;	
	}
}

public class UIManager : MonoBehaviour 
{
	[SerializeField] private string[] UItags;
	Camera cam;
	Ray ray;
	RaycastHit hit;
	
	private void Start()
	{
		
		cam = GetComponent<Camera>();
		
	}

	private void Update () 
	{	
		// Runs every frame while a press is reported, so a held touch over a button delivers
		// onClicked repeatedly; Button's pressed and DownOnly handling absorbs the repeats.
		if (MyOwnInput.Pressed()>0) 
		{
		for(int i = 0; i<Input.touches.Length; i++)
		{
		Touch touch = Input.touches[i];
		ray = cam.ScreenPointToRay(new Vector3(touch.position.x,touch.position.y,0));
		if(Physics.Raycast(ray, out hit, Mathf.Infinity) 
			&& hit.collider 
			&& AcceptableTag(hit.collider.tag)) 
		{
			// SendMessage on the collider reaches every MonoBehaviour on its GameObject; the
			// argument is the ray origin in world space, not the touch's screen position.
			hit.collider.SendMessage("onClicked", ray.origin, SendMessageOptions.DontRequireReceiver);
		}
		}
	  }
	}
	
	private bool AcceptableTag(string tag) 
	{
		// Exact, case-sensitive match against the configured tags; an empty list accepts nothing.
		foreach(string tg in UItags) 
		{
			if(tg == tag) 
			{
				return(true);
			}
		}
		return(false);
	}
}

public class UIMask : MonoBehaviour 
{
	[SerializeField] private bool Fade = false;
	private bool isOut = false;
	
	[SerializeField] private float Min;
	[SerializeField] private float Max;
	
	private exSprite _sprite;
	
	private float a;
	private float t;
	
	internal float FadeStarted = -1;
	[SerializeField] private float TimeScale = 1;
	
	private void Start()
	{
		_sprite = GetComponent<exSprite>();
	}
	private void Update () 
	{
		if(!Fade) 
		{
			// Example: with Min 0.2, Max 0.6 and TimeScale 1, a is 0.3 at 0.1 s, 0.6 at 0.4 s and
			// back to 0.2 at 0.8 s.
			a = Min + Mathf.PingPong(Time.time * TimeScale, Max - Min);
		} 
		else if(FadeStarted > 0)
		{
			// t runs from 0 to 1 over 1/TimeScale seconds, and Lerp clamps it, so a ends at
			// exactly 0 or 1. With Fade on and no fade started, a keeps its last value, 0 at
			// first.
			t = (Time.time - FadeStarted) * TimeScale;

			a = (isOut ? Mathf.Lerp(1, 0, t) : Mathf.Lerp(0, 1, t));
				
			if(t > 1) 
			{
				 // Stops further fade updates; a stays at its end value.
				 FadeStarted = -1;
			}
		}
		_sprite.color = new Color(0, 0, 0, a);
	}
	
	public void StartFade (bool isOut = false) 
	{
		// The current time marks the fade's start; by default the fade goes in, from 0 to 1.
		FadeStarted = Time.time;
		this.isOut = isOut;
	}
}
