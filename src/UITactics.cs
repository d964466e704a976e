/*
 * Shows one of four tactic indicator objects and writes the tactic name into the sprite font label
 * on the same object.
 */
using UnityEngine;

public class UITactics : MonoBehaviour
{


	[SerializeField]
	GameObject Custom,
						 Attack,
						 FollowMe,
						 Defense;

	[SerializeField]
	GameObject UITacticsScreen;

	internal exSpriteFont _this;

	void Awake()
	{
		_this = GetComponent<exSpriteFont>();
	}

	/// <summary>
	/// Set and StartSet differ only in that Set also plays the selection sound.
	/// </summary>
	public void Set(string tactics)
	{
		Custom.SetActive(false);
		Attack.SetActive(false);
		FollowMe.SetActive(false);
		Defense.SetActive(false);

		// Matching ignores case, and an unknown name leaves all four indicators hidden but still
		// sets the label to the name exactly as passed.
		switch (tactics.ToLower())
		{
			case "random": Custom.SetActive(true); break;
			case "attack": Attack.SetActive(true); break;
			case "follow": FollowMe.SetActive(true); break;
			case "defense": Defense.SetActive(true); break;
		}

		_this.text = tactics;

		Sound.Play("TacticsSelectedSound");
	}

	public void StartSet(string tactics)
	{
		Custom.SetActive(false);
		Attack.SetActive(false);
		FollowMe.SetActive(false);
		Defense.SetActive(false);

		switch (tactics.ToLower())
		{
			case "random"	:	Custom.SetActive(true);		break;
			case "attack"	:	Attack.SetActive(true);		break;
			case "follow"	:	FollowMe.SetActive(true);	break;
			case "defense":		Defense.SetActive(true);	break;
		}

		_this.text = tactics;
	}
}
