// What `screen` prints of one object: the texts it shows, its images and sprites by name, audio playing.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Host
{
	public static class ScreenText
	{
		public static string Describe(GameObject go)
		{
			List<string> parts = new List<string>();
			foreach (Component c in go.GetComponents<Component>())
			{
				if (c is Transform) continue;
				if (c is Behaviour && !((Behaviour)c).enabled) continue;
				string s = Shown(c);
				if (s != null) parts.Add(s);
			}
			return string.Join("; ", parts);
		}

		static string Shown(Component c)
		{
			System.Type t = c.GetType();
			if (t.Namespace == null || !t.Namespace.StartsWith("UnityEngine")) return null;
			PropertyInfo text = t.GetProperty("text", typeof(string));
			if (text != null) { string v = (string)text.GetValue(c); return string.IsNullOrEmpty(v) ? null : t.Name + " \"" + v.Replace("\n", "\\n") + "\""; }
			PropertyInfo sprite = t.GetProperty("sprite");
			if (sprite != null) { Object s = sprite.GetValue(c) as Object; return t.Name + (s != null ? " [" + s.name + "]" : ""); }
			return null;
		}
	}
}
