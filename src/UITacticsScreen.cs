using UnityEngine;

public class UITacticsScreen : MonoBehaviour
{
	[SerializeField]
	GameObject	HUD;

	[SerializeField]
	UIMask blackScr;

	[SerializeField]
	EditablePath[] slots_Path;

	[SerializeField]
	GameObject Water;

	[SerializeField]
	GameObject _rainEffect;
	
	[SerializeField]
	Grid	ShipsGrid;

	[SerializeField]
	Grid LinkorGrid;

	[SerializeField]
	ShipContainers shipsContainers;

	[SerializeField]
	Spawner spawnerShip;

	bool startGame;
	
	Grid grid;

	Camera cam;

	void Awake()
	{
		AudioListener.volume = 1.0f;

		cam = Camera.main;

		grid = ShipsGrid;
		 
		for (int i = 0; i < slots_Path.Length; i++)
		{
			slots_Path[i].grid = grid;
		}
	}

	void SpawnShipsInGame() // Обязательно вызывать SpawnShipsInGame до активации пути и грида, иначе пути некоректно пропишутся..
	{
		// Each alive slot is spawned by its own index.
		int aliveCount = CountAliveShips();
		if (aliveCount > 0)
		{
			for (int j = 0; j < shipsContainers.teamSize; j++)
			{
					ShipContainer shipContainer = shipsContainers.GetShipByIndex(j);
					if (!shipContainer.isAlive) continue;
					string editablePathName = "EditablePath" + j;
					spawnerShip.SpawnShip(TeamType.Blue, shipContainer, editablePathName); // точка спавна для синей команды
			}
			spawnerShip.SpawnShips(TeamType.Red, Game.GetRandomTactics()); // точка спавна для красной команды
			
			for (int i = 0; i < slots_Path.Length; i++)
			{
				EditablePath _ep = slots_Path[i];

				if (_ep)
				{
					_ep.gameObject.SendMessage("StartClicked");
				}
			}
		}
	}

	/// <summary>
	/// Counts alive ships only among the first teamSize containers.
	/// </summary>
	int CountAliveShips()
	{
		int aliveCount = 0;

		for (int i = 0, m = shipsContainers.teamSize; i < m; i++)
		{
			if (shipsContainers.GetShipByIndex(i).isAlive)
			{
				aliveCount += 1;
			}
		}

		return aliveCount;
	}

	void ToSpendLife()
	{
		int aliveCount = CountAliveShips();
		
		if (aliveCount > 0)
		{	
			for (int j = 0; j < shipsContainers.teamSize; j++)
			{
				ShipContainer shipContainer = shipsContainers.GetShipByIndex(j);
				if (!shipContainer.isAlive) continue;
				shipContainer.SpendLife();
			}
		}
	}

	void ToSpendSingleUpgrades()
	{
		int aliveCount = CountAliveShips();

		if (aliveCount > 0)
		{
			for (int j = 0; j < shipsContainers.teamSize; j++)
			{
				ShipContainer shipContainer = shipsContainers.GetShipByIndex(j);
				if (!shipContainer.isAlive) continue;
				shipContainer.SubSingleUpdates();
			}
		}
	}
	
	/// <summary>
	/// A start needs the first ship alive. Leaving early while a fade runs or CheckFade is pending
	/// prevents a double start. The timer starts only with a start.
	/// </summary>
	void StartClicked()
	{
		startGame = shipsContainers.teamSize > 0 && shipsContainers.GetShipByIndex(0).isAlive;
		if (startGame)
		{
			if (blackScr.FadeStarted > 0 || IsInvoking()) return;
			for (int i = 0; i < slots_Path.Length; i++)
			{
				slots_Path[i].gameObject.SetActive(true);
			}
			
			GameObject.FindGameObjectWithTag("GameController").SendMessage("OnStart");
			cam.orthographic = false;
			blackScr.StartFade(false);
			GameController.Instance.inTheGame = startGame;
			
			MusicScript.instance.SelectMusic("Gameplay");
			// Polls until the fade reports it has ended (FadeStarted < 0).
			InvokeRepeating("CheckFade", 0.9f, 0.01f);

			StartGameTimer.instance.StartTimer();
		}
	}

	void CheckFade()
	{
		if (blackScr.FadeStarted < 0)
		{
			// Rain chance is in percent: a probability of 30 gives rain for rolls 0 to 29.
			bool drawRain = Random.Range(0, 100) < GameSettingsController.Config.RainyWeatherProbability;
			RenderSettings.fog = drawRain; // если true, то дождь
			_rainEffect.SetActive(drawRain);
			RenderSettings.ambientLight = drawRain ? new Color(0.4f, 0.4f, 0.3f, 1.0f) : new Color(0.5f, 0.5f, 0.4f, 1.0f); // Если дождь, то прибавляем серых тонов
			Water.SetActive(true);
			HUD.SetActive(true);
			
			Console.Init();

			SpawnShipsInGame(); // Спавним игроков
			
			blackScr.StartFade(true);
			
			// Lives and single upgrades are spent only after the fleets are spawned.
			ToSpendLife();

			ToSpendSingleUpgrades();

			GameObjectSingleTon.Instance.LoadingPanel.SetActive(false);
			
			// Destroying this object also stops the repeating CheckFade.
			Destroy(gameObject);
		}
	}
}
