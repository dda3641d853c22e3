// Stand-in for the Unity engine's event system (UnityEngine.EventSystems): the selected object, the pointer handler
// interfaces, EventTrigger with its entries, and ExecuteEvents, which sends a pointer event to the first object up the
// hierarchy that handles it (the host's `click` goes through it).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
	public class UIBehaviour : MonoBehaviour
	{
		protected virtual void Awake() { }
		protected virtual void OnEnable() { }
		protected virtual void OnDisable() { }
		public virtual bool IsActive() { return isActiveAndEnabled; }
	}

	public class BaseEventData
	{
		/// <summary>
		/// Unlike Unity, where BaseEventData keeps the event system to give the current input
		/// module and selected object, this stub drops the argument.
		/// </summary>
		public BaseEventData(EventSystem eventSystem) { }
	}

	public class PointerEventData : BaseEventData
	{
		public enum InputButton { Left, Right, Middle }
		public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
		public Vector2 position;
		public int pointerId = -1;
		public InputButton button;
	}

	public interface IEventSystemHandler { }
	public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
	public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
	public interface ISelectHandler : IEventSystemHandler { void OnSelect(BaseEventData eventData); }
	public interface IDeselectHandler : IEventSystemHandler { void OnDeselect(BaseEventData eventData); }

	public static class ExecuteEvents
	{
		public delegate void EventFunction<T>(T handler, BaseEventData eventData);
		public static readonly EventFunction<IPointerEnterHandler> pointerEnterHandler = (h, e) => h.OnPointerEnter((PointerEventData)e);
		public static readonly EventFunction<IPointerExitHandler> pointerExitHandler = (h, e) => h.OnPointerExit((PointerEventData)e);
		public static readonly EventFunction<IPointerDownHandler> pointerDownHandler = (h, e) => h.OnPointerDown((PointerEventData)e);
		public static readonly EventFunction<IPointerUpHandler> pointerUpHandler = (h, e) => h.OnPointerUp((PointerEventData)e);
		public static readonly EventFunction<IPointerClickHandler> pointerClickHandler = (h, e) => h.OnPointerClick((PointerEventData)e);
		public static readonly EventFunction<ISelectHandler> selectHandler = (h, e) => h.OnSelect(e);
		public static readonly EventFunction<IDeselectHandler> deselectHandler = (h, e) => h.OnDeselect(e);

		static IEnumerable<T> Handlers<T>(GameObject go)
		{
			return go.GetComponents<Component>().Where(c => c is T && (!(c is Behaviour) || ((Behaviour)c).isActiveAndEnabled)).Cast<T>();
		}

		/// <summary>Calls the handlers of the object; false when it has none.</summary>
		public static bool Execute<T>(GameObject target, BaseEventData data, EventFunction<T> f) where T : IEventSystemHandler
		{
			if (target == null || !target.activeInHierarchy) return false;
			T[] hs = Handlers<T>(target).ToArray();
			foreach (T h in hs)
			{
				try { f(h, data); }
				catch (Exception e) { Engine.LogException(e); }
			}
			return hs.Length > 0;
		}

		/// <summary>Sends the event to the first object from target up to the root that handles it; returns that object.</summary>
		public static GameObject ExecuteHierarchy<T>(GameObject target, BaseEventData data, EventFunction<T> f) where T : IEventSystemHandler
		{
			GameObject h = GetEventHandler<T>(target);
			if (h != null) Execute(h, data, f);
			return h;
		}

		public static GameObject GetEventHandler<T>(GameObject target) where T : IEventSystemHandler
		{
			for (Transform t = target != null ? target.transform : null; t != null; t = t.parent)
				if (Handlers<T>(t.gameObject).Any()) return t.gameObject;
			return null;
		}
	}

	public class EventSystem : UIBehaviour
	{
		static readonly List<EventSystem> systems = new List<EventSystem>();
		static EventSystem() { Engine.OnReset += systems.Clear; }
		/// <summary>
		/// In this stub the most recently enabled or assigned system is current. Unity instead
		/// returns the first one enabled, unless current is assigned.
		/// </summary>
		public static EventSystem current { get { return systems.Count > 0 ? systems[systems.Count - 1] : null; } set { systems.Remove(value); if (value != null) systems.Add(value); } }

		public GameObject currentSelectedGameObject { get; private set; }

		protected override void OnEnable() { systems.Remove(this); systems.Add(this); }
		protected override void OnDisable() { systems.Remove(this); }

		public void SetSelectedGameObject(GameObject selected) { SetSelectedGameObject(selected, new BaseEventData(this)); }
		public void SetSelectedGameObject(GameObject selected, BaseEventData data)
		{
			if (selected == currentSelectedGameObject) return;
			GameObject old = currentSelectedGameObject;
			// Here the selection changes before deselect is sent, so deselect handlers already see
			// the new object, and a nested call is not blocked. Unity sends deselect first and
			// refuses a selection change made during another.
			currentSelectedGameObject = selected;
			ExecuteEvents.Execute(old, data, ExecuteEvents.deselectHandler);
			ExecuteEvents.Execute(selected, data, ExecuteEvents.selectHandler);
		}
	}

	public enum EventTriggerType { PointerEnter, PointerExit, PointerDown, PointerUp, PointerClick, Drag, Drop, Scroll, UpdateSelected, Select, Deselect, Move, InitializePotentialDrag, BeginDrag, EndDrag, Submit, Cancel }

	/// <summary>Calls the entries' callbacks of each event type it receives.</summary>
	public class EventTrigger : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler, ISelectHandler, IDeselectHandler
	{
		[Serializable]
		public class TriggerEvent : UnityEvent<BaseEventData> { }

		[Serializable]
		public class Entry : ICloneForInstantiate
		{
			public EventTriggerType eventID = EventTriggerType.PointerClick;
			public TriggerEvent callback = new TriggerEvent();
			public object CloneFor(Func<Object, Object> remap) { return new Entry { eventID = eventID, callback = (TriggerEvent)callback.CloneFor(remap) }; }
		}

		/// <summary>
		/// Only the seven event types this class implements ever fire here. Entries for Drag, Drop,
		/// Scroll, Submit and the rest are kept but never run, whereas Unity's EventTrigger runs
		/// them.
		/// </summary>
		public List<Entry> triggers = new List<Entry>();

		void Run(EventTriggerType id, BaseEventData data)
		{
			foreach (Entry e in triggers.ToArray()) if (e.eventID == id && e.callback != null) e.callback.Invoke(data);
		}
		public virtual void OnPointerEnter(PointerEventData eventData) { Run(EventTriggerType.PointerEnter, eventData); }
		public virtual void OnPointerExit(PointerEventData eventData) { Run(EventTriggerType.PointerExit, eventData); }
		public virtual void OnPointerDown(PointerEventData eventData) { Run(EventTriggerType.PointerDown, eventData); }
		public virtual void OnPointerUp(PointerEventData eventData) { Run(EventTriggerType.PointerUp, eventData); }
		public virtual void OnPointerClick(PointerEventData eventData) { Run(EventTriggerType.PointerClick, eventData); }
		public virtual void OnSelect(BaseEventData eventData) { Run(EventTriggerType.Select, eventData); }
		public virtual void OnDeselect(BaseEventData eventData) { Run(EventTriggerType.Deselect, eventData); }
	}
}
