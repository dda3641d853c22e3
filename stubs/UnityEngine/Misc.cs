// Stand-in for the Unity engine (UnityEngine): the immediate-mode GUI (GUI.Label, GUIStyle), which draws nothing here.
namespace UnityEngine
{
	public class GUIStyleState { public Color textColor; }

	public class GUIStyle
	{
		public TextAnchor alignment;
		public int fontSize;
		public GUIStyleState normal = new GUIStyleState();
	}

	public static class GUI
	{
		public static void Label(Rect position, string text, GUIStyle style) { }
	}
}
