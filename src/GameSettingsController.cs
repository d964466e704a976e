/*
 * Loads gameplay settings from an XML file in persistent data when it exists, otherwise keeps the
 * inspector-assigned object, publishes it as the static Config, applies start values and writes it
 * back; saves again on quit and after each level load.
 */
using UnityEngine;
using System.IO;

public class GameSettingsController : MonoBehaviour 
{

	public static GameplaySettings Config;
	public GameplaySettings GSettings;
	
	void Awake ()
	{
		DontDestroyOnLoad(gameObject);

		string path = Application.persistentDataPath + "/_GameplaySettings.xml";
		if (File.Exists(path))
		{
			GSettings = GameplaySettings.LoadFromText(File.ReadAllText(path));
		}
		Config = GSettings;
		Config.SetStartValue();
		Config.Save(path);
	}
	
	void OnApplicationQuit()
	{
		Config.Save();
	}
	
	void OnLevelWasLoaded()
	{
		Config.Save();
	}
}
