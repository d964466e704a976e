using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The event bus of the menus and the shop. It is made on first use, so listeners may subscribe
/// from any Awake, and it survives level loads. Nobody unsubscribes: a listener whose object has
/// been destroyed is skipped, and RemoveRedundancies drops it.
/// </summary>
public class EventManager : MonoBehaviour
{
	public delegate void OnEvent(EVENT_TYPE Event_Type, Component Sender, object Param = null);

	private static EventManager instance;
	private Dictionary<EVENT_TYPE, List<OnEvent>> Listeners = new Dictionary<EVENT_TYPE, List<OnEvent>>();

	public static EventManager Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new GameObject("EventManager").AddComponent<EventManager>();
			}
			return instance;
		}
	}

	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	public void AddListener(EVENT_TYPE Event_Type, OnEvent Listener)
	{
		List<OnEvent> ListenList;
		if (!Listeners.TryGetValue(Event_Type, out ListenList))
		{
			ListenList = new List<OnEvent>();
			Listeners.Add(Event_Type, ListenList);
		}
		ListenList.Add(Listener);
	}

	/// <summary>
	/// Goes over a copy of the listeners, so a handler may post again while this runs.
	/// </summary>
	public void PostNotification(EVENT_TYPE Event_Type, Component Sender, object Param = null)
	{
		List<OnEvent> ListenList;
		if (!Listeners.TryGetValue(Event_Type, out ListenList))
		{
			return;
		}
		foreach (OnEvent Listener in ListenList.ToArray())
		{
			if (!IsDestroyed(Listener))
			{
				Listener(Event_Type, Sender, Param);
			}
		}
	}

	public void RemoveRedundancies()
	{
		foreach (List<OnEvent> ListenList in Listeners.Values)
		{
			ListenList.RemoveAll(IsDestroyed);
		}
	}

	private static bool IsDestroyed(OnEvent Listener)
	{
		return Listener.Target is Object && (Object)Listener.Target == null;
	}
}
