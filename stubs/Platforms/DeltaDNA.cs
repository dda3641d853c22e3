// Stand-in for the DeltaDNA analytics SDK (DeltaDNA): DDNA records the events in memory, writes each with its parameters
// to the log and sends nothing; Singleton<T> is the behaviour base whose Instance finds the one T in the loaded scenes,
// or makes it.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DeltaDNA
{
	public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
	{
		static T instance;
		public static T Instance
		{
			get
			{
				if (instance == null) instance = FindObjectOfType<T>();
				if (instance == null) instance = new GameObject(typeof(T).Name).AddComponent<T>();
				return instance;
			}
		}
	}

	public class DDNA
	{
		static DDNA instance;
		static DDNA() { Engine.OnReset += () => instance = null; }
		public static DDNA Instance { get { return instance ?? (instance = new DDNA()); } }

		public bool HasStarted { get; private set; }
		public readonly List<GameEvent> RecordedEvents = new List<GameEvent>();
		public void StartSDK(string environmentKey, string collectUrl, string engageUrl) { HasStarted = true; }
		public void RecordEvent(GameEvent gameEvent)
		{
			RecordedEvents.Add(gameEvent);
			Debug.Log("[DDNA] " + gameEvent.Name + " " + string.Join(", ", gameEvent.Parameters.Select(p => p.Key + "=" + p.Value)));
		}
	}

	public class GameEvent
	{
		public readonly string Name;
		public readonly Dictionary<string, object> Parameters = new Dictionary<string, object>();
		public GameEvent(string name) { Name = name; }
		public GameEvent AddParam(string key, object value) { Parameters[key] = value; return this; }
	}
}
