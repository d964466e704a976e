using UnityEngine;

/// <summary>
/// Tactic picker for one slot. The choice is stored under "uitactics_slot" plus slotID, with Random
/// as the default.
/// </summary>
public class UITacticsSelection : MonoBehaviour
{
	const float colliderDelay = 0.25f;

	[SerializeField]
	GameObject FakeList;

	public UITactics Label;

	[SerializeField]
	int slotID;

	[SerializeField]
	Button life_button;

	void Awake()
	{
		// Subscribed here and removed in OnDestroy, so no event reaches a destroyed picker.
		UIControllerScript.OnGameModeUpdate += OnGameModeUpdate;
	}

	void Start()
	{
		UIControllerScript.instance.SaveSlots();
	}

	void OnDestroy()
	{
		UIControllerScript.OnGameModeUpdate -= OnGameModeUpdate;
	}

	/// <summary>
	/// Deathmatch forces Attack and locks the picker. Survival disables only the Attack option, and a
	/// saved Attack is not applied, so the label keeps its current text. What an earlier mode
	/// locked is unlocked first.
	/// </summary>
	void OnGameModeUpdate()
	{
		Transform attack = transform.FindChild("TacticsList").FindChild("Attack");
		GetComponent<BoxCollider>().enabled = GetComponent<Button>().enabled = true;
		GetComponent<exSprite>().color = transform.FindChild("Icons").FindChild("Attack").GetComponent<exSprite>().color = Color.white;
		attack.GetComponent<exSpriteFont>().topColor = attack.GetComponent<exSpriteFont>().botColor = Color.white;
		attack.GetComponent<Button>().enabled = attack.GetComponent<BoxCollider>().enabled = true;

		if (Game.gameMode == (int)ModeTypes.DeathMatch)
		{
			Label.StartSet("Attack");
			GetComponent<BoxCollider>().enabled = false;
			GetComponent<Button>().enabled = false;
			GetComponent<exSprite>().color = Color.gray;
		}
		else if (Game.gameMode == (int)ModeTypes.Survival)
		{
			GameObject Icon = transform.FindChild("Icons").FindChild("Attack").gameObject;
			GameObject tacticsAI = transform.FindChild("TacticsList").FindChild("Attack").gameObject;

			Debug.Log(Icon + " | " + tacticsAI);

			if (Icon && tacticsAI)
			{
				Icon.GetComponent<exSprite>().color = Color.gray;
				tacticsAI.GetComponent<exSpriteFont>().topColor = tacticsAI.GetComponent<exSpriteFont>().botColor = Color.gray;
				tacticsAI.GetComponent<Button>().enabled = false;
				tacticsAI.GetComponent<BoxCollider>().enabled = false;
				if (RestoreValue() != "Attack")
				{
					Label.StartSet(RestoreValue());
				}
			}
		}
		else
		{
			Label.StartSet(RestoreValue());
		}
	}
	#region Events
	void OnClick()
	{
		collider.enabled = false;
		ShowFakeList();
	}

	void KeepValue(string value)
	{
		PlayerPrefs.SetString("uitactics_slot" + slotID, value);
	}

	string RestoreValue()
	{
		return PlayerPrefs.GetString("uitactics_slot" + slotID, "Random");
	}

	void Custom()
	{
		Label.Set("Random");
		HideFakeList();
		KeepValue("Random");
	}

	void Attack()
	{
		Label.Set("Attack");
		HideFakeList();
		KeepValue("Attack");
	}

	void FollowMe()
	{
		Label.Set("Follow");
		HideFakeList();
		KeepValue("Follow");
	}

	void Defense()
	{
		Label.Set("Defense");
		HideFakeList();
		KeepValue("Defense");
	}

	void ShowFakeList()
	{
		// Option colliders turn on after colliderDelay seconds, so the opening click cannot land on an option.
		Invoke("EnableColliders", colliderDelay);

		FakeList.SetActive(true);
		Debug.Log("Open");
		life_button.disable = true;
	}

	void EnableLifeButton()
	{
		life_button.disable = false;
	}
	void HideFakeList()
	{
		SetColliders(false);

		FakeList.SetActive(false);
		// The picker's own collider returns after colliderDelay seconds, and the life button unlocks after 0.4
		// seconds.
		Invoke("EnableCollider", colliderDelay);

		Debug.Log("Close");
		
		Sound.Play("TacticsSelectedSound");

		Invoke("EnableLifeButton", 0.4f);
	}

	void EnableCollider()
	{
		collider.enabled = true;
	}

	void EnableColliders()
	{
		SetColliders(true);
	}

	void SetColliders(bool enabled)
	{
		for (int i = 0; i < FakeList.transform.childCount; i++)
		{
			Transform CurTransform = FakeList.transform.GetChild(i);
			// In survival the Attack option keeps its collider state, so it stays disabled.
			if (!(CurTransform.name.ToLower() == "attack" && (Game.gameMode == (int)ModeTypes.Survival)) ) 
			{
				CurTransform.collider.enabled = enabled;
			}
		}
	}


	#endregion
}
