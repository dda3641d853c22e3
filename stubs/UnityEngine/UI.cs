// Stand-in for the Unity engine's UI (UnityEngine.UI, and Canvas, CanvasGroup, text measures in UnityEngine): the
// components hold their values and raise their events; nothing is drawn. Text is measured plainly: every character
// is half the font size wide and a line is the font size times lineSpacing high.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
	public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public class Canvas : Behaviour
	{
		public RenderMode renderMode;
		public Camera worldCamera;
		public string sortingLayerName = "Default";
		public float planeDistance = 100;
		/// <summary>
		/// Does nothing here; Unity's forces an immediate layout and graphics update of all
		/// canvases.
		/// </summary>
		public static void ForceUpdateCanvases() { }
	}

	public class CanvasGroup : Behaviour
	{
		public float alpha = 1;
		public bool interactable = true, blocksRaycasts = true, ignoreParentGroups;
	}

	public struct UILineInfo { public int startCharIdx; public int height; public float topY; }
	public struct UICharInfo { public Vector2 cursorPos; public float charWidth; }

	public struct TextGenerationSettings
	{
		public Vector2 generationExtents, pivot;
		public int fontSize, resizeTextMinSize, resizeTextMaxSize;
		public float lineSpacing, scaleFactor;
		public bool resizeTextForBestFit;
	}

	/// <summary>Lays text out in lines: wraps words at the width of the extents, breaks at new lines.</summary>
	public class TextGenerator
	{
		public readonly List<UILineInfo> lines = new List<UILineInfo>();
		public readonly List<UICharInfo> characters = new List<UICharInfo>();
		public int fontSizeUsedForBestFit { get; private set; }

		public void Invalidate() { lines.Clear(); characters.Clear(); }

		public bool Populate(string str, TextGenerationSettings s)
		{
			int size = s.fontSize;
			if (s.resizeTextForBestFit)
				for (size = s.resizeTextMaxSize; size > s.resizeTextMinSize; size--)
					if (Layout(str, s, size) * size * s.lineSpacing <= s.generationExtents.y) break;
			fontSizeUsedForBestFit = size;
			Layout(str, s, size);
			return true;
		}

		int Layout(string str, TextGenerationSettings s, int size)
		{
			Invalidate();
			str = str ?? "";
			float w = size * 0.5f, h = size * s.lineSpacing;
			int perLine = s.generationExtents.x >= w ? (int)(s.generationExtents.x / w) : int.MaxValue;
			int line = 0, col = 0, lastSpace = -1;
			lines.Add(new UILineInfo { startCharIdx = 0, height = (int)h, topY = 0 });
			for (int i = 0; i < str.Length; i++)
			{
				if (str[i] != '\n' && col >= perLine)
				{
					// wrap at the last space of the line, or here when the word fills the line
					int start = lastSpace > lines[line].startCharIdx ? lastSpace + 1 : i;
					line++; col = i - start;
					lines.Add(new UILineInfo { startCharIdx = start, height = (int)h, topY = -line * h });
					for (int j = start; j < i; j++) characters[j] = Char(s, j - start, line, w, h);
				}
				characters.Add(Char(s, col, line, w, h));
				if (str[i] == ' ') lastSpace = i;
				if (str[i] == '\n') { line++; col = 0; lines.Add(new UILineInfo { startCharIdx = i + 1, height = (int)h, topY = -line * h }); }
				else col++;
			}
			// as the engine's generator: one more character, the end of the text, where a caret after the text goes
			UICharInfo end = Char(s, col, line, w, h);
			end.charWidth = 0;
			characters.Add(end);
			return lines.Count;
		}

		static UICharInfo Char(TextGenerationSettings s, int col, int line, float w, float h)
		{
			return new UICharInfo { cursorPos = new Vector2(-s.pivot.x * s.generationExtents.x + col * w, (1 - s.pivot.y) * s.generationExtents.y - line * h), charWidth = w };
		}

		public float GetPreferredHeight(string str, TextGenerationSettings s) { Populate(str, s); return lines.Count * fontSizeUsedForBestFit * s.lineSpacing; }

		public float GetPreferredWidth(string str, TextGenerationSettings s)
		{
			int longest = 0;
			foreach (string l in (str ?? "").Split('\n')) longest = Math.Max(longest, l.Length);
			return longest * s.fontSize * 0.5f;
		}
	}
}

namespace UnityEngine.UI
{
	public abstract class Graphic : UIBehaviour
	{
		[SerializeField] protected Color m_Color = Color.white;
		public virtual Color color { get { return m_Color; } set { m_Color = value; } }
		public RectTransform rectTransform { get { return gameObject.AddComponent<RectTransform>(); } }
	}

	public abstract class MaskableGraphic : Graphic { }

	public class Text : MaskableGraphic
	{
		[SerializeField] protected string m_Text = "";
		public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }
		public Font font;
		public int fontSize = 14;
		public float lineSpacing = 1;
		public TextAnchor alignment;
		public bool resizeTextForBestFit;
		public int resizeTextMinSize = 10, resizeTextMaxSize = 40;
		TextGenerator generator;
		public TextGenerator cachedTextGenerator { get { return generator ?? (generator = new TextGenerator()); } }
		/// <summary>
		/// Fixed at 1, where Unity's follows the canvas scale.
		/// </summary>
		public float pixelsPerUnit { get { return 1; } }

		public TextGenerationSettings GetGenerationSettings(Vector2 extents)
		{
			return new TextGenerationSettings { generationExtents = extents, pivot = rectTransform.pivot, fontSize = fontSize, lineSpacing = lineSpacing, scaleFactor = 1,
				resizeTextForBestFit = resizeTextForBestFit, resizeTextMinSize = resizeTextMinSize, resizeTextMaxSize = resizeTextMaxSize };
		}
		public virtual float preferredWidth { get { return new TextGenerator().GetPreferredWidth(text, GetGenerationSettings(Vector2.zero)); } }
		public virtual float preferredHeight { get { return new TextGenerator().GetPreferredHeight(text, GetGenerationSettings(new Vector2(rectTransform.rect.width, 0))); } }
	}

	public class Image : MaskableGraphic
	{
		public enum Type { Simple, Sliced, Tiled, Filled }
		public Sprite sprite;
	}

	public struct SpriteState { public Sprite disabledSprite; }

	public class Selectable : UIBehaviour
	{
		[SerializeField] bool m_Interactable = true;
		public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
		public SpriteState spriteState;

		/// <summary>Interactable, and so is every CanvasGroup above it (up to one that ignores its parents).</summary>
		public virtual bool IsInteractable()
		{
			if (!m_Interactable) return false;
			for (Transform t = transform; t != null; t = t.parent)
			{
				CanvasGroup g = t.GetComponent<CanvasGroup>();
				if (g != null && g.enabled && !g.interactable) return false;
				if (g != null && g.enabled && g.ignoreParentGroups) break;
			}
			return true;
		}
		public virtual void Select() { if (EventSystem.current != null) EventSystem.current.SetSelectedGameObject(gameObject); }
	}

	public class Button : Selectable, IPointerClickHandler
	{
		[Serializable] public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
		/// <summary>
		/// Any click counts here, whatever the event data; Unity's Button ignores clicks by any
		/// pointer button but the left one.
		/// </summary>
		public virtual void OnPointerClick(PointerEventData eventData) { if (IsActive() && IsInteractable()) onClick.Invoke(); }
	}

	/// <summary>Its text shows in textComponent; it is focused while selected.</summary>
	public class InputField : Selectable
	{
		[Serializable] public class OnChangeEvent : UnityEvent<string> { }
		[SerializeField] protected string m_Text = "";
		public Text textComponent;
		public int characterLimit;
		public bool shouldHideMobileInput;
		public OnChangeEvent onValueChanged = new OnChangeEvent();

		public string text
		{
			get { return m_Text; }
			set
			{
				value = value ?? "";
				if (characterLimit > 0 && value.Length > characterLimit) value = value.Substring(0, characterLimit);
				if (textComponent != null) textComponent.text = value;
				if (value == m_Text) return;
				m_Text = value;
				onValueChanged.Invoke(value);
			}
		}
		public bool isFocused { get { return EventSystem.current != null && EventSystem.current.currentSelectedGameObject == gameObject && IsActive(); } }
	}

	public class Slider : Selectable
	{
		[Serializable] public class SliderEvent : UnityEvent<float> { }
		public float minValue, maxValue = 1;
		[SerializeField] protected float m_Value;
		public SliderEvent onValueChanged = new SliderEvent();

		public virtual float value
		{
			get { return m_Value; }
			set
			{
				float v = Mathf.Clamp(value, minValue, maxValue);
				if (v == m_Value) return;
				m_Value = v;
				onValueChanged.Invoke(v);
			}
		}
		public float normalizedValue
		{
			get { return Mathf.Approximately(minValue, maxValue) ? 0 : Mathf.InverseLerp(minValue, maxValue, value); }
			set { value = Mathf.Lerp(minValue, maxValue, value); }
		}
	}

	public class CanvasScaler : UIBehaviour { public float scaleFactor = 1; }
	public class RectMask2D : UIBehaviour { }
	public class Shadow : UIBehaviour { public Color effectColor = new Color(0, 0, 0, 0.5f); }

	public class LayoutElement : UIBehaviour
	{
		public float preferredWidth = -1, preferredHeight = -1;
	}

	public class GridLayoutGroup : UIBehaviour
	{
		public enum Constraint { Flexible, FixedColumnCount, FixedRowCount }
		public Constraint constraint;
		public int constraintCount = 2;
	}

	/// <summary>Preferred sizes: an enabled LayoutElement's, else the text's, else the rect's.</summary>
	public static class LayoutUtility
	{
		public static float GetPreferredWidth(RectTransform rect) { return Preferred(rect, 0); }
		public static float GetPreferredHeight(RectTransform rect) { return Preferred(rect, 1); }
		/// <summary>
		/// With no enabled LayoutElement or Text, this gives the rect's own size; Unity's
		/// LayoutUtility gives 0 when no layout element sets a preferred size, and weighs all such
		/// elements by priority instead of taking the first that answers.
		/// </summary>
		static float Preferred(RectTransform rect, int axis)
		{
			LayoutElement e = rect.GetComponent<LayoutElement>();
			if (e != null && e.enabled)
			{
				float p = axis == 0 ? e.preferredWidth : e.preferredHeight;
				if (p >= 0) return p;
			}
			Text t = rect.GetComponent<Text>();
			if (t != null && t.enabled) return axis == 0 ? t.preferredWidth : t.preferredHeight;
			return rect.rect.size[axis];
		}
	}
}
