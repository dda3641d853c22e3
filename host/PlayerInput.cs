// The player's input commands besides wait/screen/quit (click, key, pad, type): each acts as the player would, then
// frames run.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
	public static class PlayerInput
	{
		static GameObject hovered;

		public static bool Handle(GameHost host, string verb, string arg)
		{
			if (verb == "key") return KeyInput.Press(host, arg);
			if (verb == "pad") return PadInput.Press(host, arg);
			switch (verb)
			{
				case "click": Click(arg); break;
				case "type": TypeText(arg); break;
				default: return false;
			}
			host.Frames(3);
			return true;
		}

		/// <summary>The active object of that name created last (the newest panel is on top), else by path.</summary>
		static GameObject Find(string name)
		{
			return Engine.AllGameObjects().LastOrDefault(g => g.activeInHierarchy && g.name == name) ?? GameObject.Find(name);
		}

		/// <summary>A pointer click as the mouse gives it: enter (and exit from the object before), down, up, click; the
		/// selection follows the press; objects with colliders get OnMouseEnter/Down/Up/UpAsButton.</summary>
		static void Click(string name)
		{
			GameObject go = Find(name);
			if (go == null) { Console.Error.WriteLine("host: no active object named " + name); return; }
			for (Transform t = go.transform; t != null; t = t.parent)
			{
				CanvasGroup g = t.GetComponent<CanvasGroup>();
				if (g != null && g.enabled && !g.blocksRaycasts) { Console.Error.WriteLine("host: " + name + " does not take clicks"); return; }
				if (g != null && g.enabled && g.ignoreParentGroups) break;
			}
			PointerEventData e = new PointerEventData(EventSystem.current) { position = go.transform.position };
			// The mouse goes down on the object too, for the code that polls the mouse button and position.
			Collider2D box = go.GetComponent<Collider2D>();
			Vector3 point = box != null ? box.bounds.center : go.transform.position;
			Input.PressMouse(0, Camera.main != null && !(go.transform is RectTransform) ? Camera.main.WorldToScreenPoint(point) : point);
			if (hovered != go)
			{
				if (hovered != null) { ExecuteEvents.ExecuteHierarchy(hovered, e, ExecuteEvents.pointerExitHandler); Mouse(hovered, "OnMouseExit"); }
				hovered = go;
				ExecuteEvents.ExecuteHierarchy(go, e, ExecuteEvents.pointerEnterHandler);
				Mouse(go, "OnMouseEnter");
			}
			ExecuteEvents.ExecuteHierarchy(go, e, ExecuteEvents.pointerDownHandler);
			Selectable s = go.GetComponentInParent<Selectable>();
			if (EventSystem.current != null) EventSystem.current.SetSelectedGameObject(s != null && s.IsInteractable() ? s.gameObject : null);
			Mouse(go, "OnMouseDown");
			ExecuteEvents.ExecuteHierarchy(go, e, ExecuteEvents.pointerUpHandler);
			Mouse(go, "OnMouseUp");
			Mouse(go, "OnMouseUpAsButton");
			ExecuteEvents.ExecuteHierarchy(go, e, ExecuteEvents.pointerClickHandler);
		}

		static void Mouse(GameObject go, string message)
		{
			bool collider = go.GetComponents<Component>().Any(c => { for (Type t = c.GetType(); t != null; t = t.BaseType) if (t.Name == "Collider2D" || t.Name == "Collider") return true; return false; });
			if (collider && go.activeInHierarchy) go.SendMessage(message, SendMessageOptions.DontRequireReceiver);
		}

		/// <summary>Text typed into the focused input field (else the first active one): its text becomes TEXT.</summary>
		static void TypeText(string text)
		{
			GameObject selected = EventSystem.current != null ? EventSystem.current.currentSelectedGameObject : null;
			InputField f = selected != null ? selected.GetComponent<InputField>() : null;
			if (f == null || !f.IsActive()) f = UnityEngine.Object.FindObjectsOfType<InputField>().FirstOrDefault(x => x.IsActive());
			if (f == null || !f.IsInteractable()) { Console.Error.WriteLine("host: no input field to type into"); return; }
			if (EventSystem.current != null) EventSystem.current.SetSelectedGameObject(f.gameObject);
			f.text = text;
		}
	}
}
