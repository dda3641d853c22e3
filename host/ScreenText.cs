// What `screen` prints of one object: the texts it shows, its images and sprites by name, its buttons, input fields,
// sliders, the state its animator plays (after the controller's name) and the sounds playing. Disabled components and
// renderers, clear colours and objects under a CanvasGroup faded out show nothing.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
	public static class ScreenText
	{
		public static string Describe(GameObject go)
		{
			for (Transform t = go.transform; t != null; t = t.parent)
			{
				CanvasGroup g = t.GetComponent<CanvasGroup>();
				if (g != null && g.enabled && g.alpha <= 0) return t == go.transform ? "hidden" : null;
				if (g != null && g.enabled && g.ignoreParentGroups) break;
			}
			List<string> parts = new List<string>();
			foreach (Component c in go.GetComponents<Component>())
			{
				if (c is Transform || (c is Behaviour && !((Behaviour)c).enabled) || (c is Renderer && !((Renderer)c).enabled)) continue;
				string s = Shown(c);
				if (!string.IsNullOrEmpty(s)) parts.Add(s);
			}
			return string.Join("; ", parts);
		}

		static string Quote(string s) { return "\"" + s.Replace("\n", "\\n") + "\""; }

		static string Shown(Component c)
		{
			if (c is Graphic && ((Graphic)c).color.a <= 0) return null;
			if (c is Text) return ((Text)c).text.Length > 0 ? Quote(((Text)c).text) : null;
			if (c is Image) return ((Image)c).sprite != null ? "[" + ((Image)c).sprite.name + "]" : null;
			if (c is Button) return ((Button)c).IsInteractable() ? "Button" : "Button (off)";
			if (c is InputField)
			{
				InputField f = (InputField)c;
				return "InputField" + (f.textComponent == null ? " " + Quote(f.text) : "") + (f.isFocused ? " (focused)" : "") + (f.IsInteractable() ? "" : " (off)");
			}
			if (c is Slider) return "Slider " + ((Slider)c).value.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture);
			if (c is UIBehaviour) return null;
			if (c is Animator)
			{
				Animator a = (Animator)c;
				// nothing of it shows while its art is hidden
				Graphic art = a.GetComponent<Graphic>();
				if (art != null && (!art.enabled || art.color.a <= 0)) return null;
				string state = (string)typeof(AnimatorStateInfo).GetField("name", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(a.GetCurrentAnimatorStateInfo(0));
				return state == null ? null : "Animator " + (a.runtimeAnimatorController != null ? "[" + a.runtimeAnimatorController.name + "] " : "") + state;
			}
			if (c is AudioSource) { AudioSource a = (AudioSource)c; return a.isPlaying && !a.mute ? "playing [" + a.clip.name + "] volume " + a.volume.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture) : null; }
			// other stand-ins that show text or a sprite (SpriteRenderer, ...)
			System.Type t = c.GetType();
			if (t.Namespace == null || !t.Namespace.StartsWith("UnityEngine")) return null;
			object color = Member(c, "color"), text = Member(c, "text"), sprite = Member(c, "sprite");
			if (color is Color && ((Color)color).a <= 0) return null;
			if (text is string && ((string)text).Length > 0) return Quote((string)text);
			return sprite is Object && (Object)sprite != null ? "[" + ((Object)sprite).name + "]" : null;
		}

		static object Member(Component c, string name)
		{
			PropertyInfo p = c.GetType().GetProperty(name);
			if (p != null) return p.GetValue(c);
			FieldInfo f = c.GetType().GetField(name);
			return f != null ? f.GetValue(c) : null;
		}
	}
}
