// Stand-in for the Unity engine (UnityEngine), written from the game scripts' calls: immediate-mode GUI.
// Every draw is recorded for the frame (Engine.draws), with its rect, GUI.depth and GUI.color, for the player's screen listing.
using System.Collections.Generic;

namespace UnityEngine
{
	public class GUIStyleState
	{
		public Color textColor = Color.black;
	}

	public class GUIStyle
	{
		public int fontSize;
		public bool richText, wordWrap;
		public TextAnchor alignment;
		public GUIStyleState normal = new GUIStyleState();
	}

	public class GUISkin
	{
	}

	public class GUIContent
	{
		public string text = string.Empty, tooltip = string.Empty;
		public Texture image;
		public GUIContent(Texture image, string tooltip) { this.image = image; this.tooltip = tooltip; }
		public GUIContent(string text, string tooltip) { this.text = text; this.tooltip = tooltip; }
	}

	public class Draw
	{
		public string kind, texture, text, tooltip;
		public Rect rect;
		public int depth;
		public Color color, textColor = Color.white;
	}

	public static class GUI
	{
		public static int depth;
		public static Color color = Color.white;
		public static string tooltip = string.Empty;
		static readonly Stack<Vector2> offsets = new Stack<Vector2>();
		static int first;

		internal static void BeginScript()
		{
			depth = 0;
			color = Color.white;
			tooltip = string.Empty;
			offsets.Clear();
			first = Engine.draws.Count;
		}

		// As in Unity, the depth a script leaves set holds for everything it drew.
		internal static void EndScript()
		{
			for (int i = first; i < Engine.draws.Count; i++) Engine.draws[i].depth = depth;
		}

		static Rect Place(Rect r)
		{
			foreach (Vector2 o in offsets) { r.x += o.x; r.y += o.y; }
			return r;
		}

		static bool Hover(Rect r) { return Place(r).Contains(Input.mouse); }

		internal static void Record(string kind, Rect r, Texture image, string text, string tip, GUIStyle style = null)
		{
			Draw d = new Draw();
			d.kind = kind;
			d.rect = Place(r);
			d.texture = image == null ? null : image.name != string.Empty ? image.name : image.width + "x" + image.height;
			d.text = text;
			d.tooltip = tip;
			d.color = color;
			if (style != null && !string.IsNullOrEmpty(text)) d.textColor = style.normal.textColor;
			Engine.draws.Add(d);
		}

		static void Tip(Rect r, string tip)
		{
			if (!string.IsNullOrEmpty(tip) && Hover(r)) tooltip = tip;
		}

		public static void DrawTexture(Rect position, Texture image) { Record("draw", position, image, null, null); }

		public static bool Button(Rect position, string text) { return Button(position, new GUIContent(text, string.Empty), null); }

		// True in the frame where the left button comes up inside it.
		public static bool Button(Rect position, GUIContent content, GUIStyle style)
		{
			Record("button", position, content.image, content.text, content.tooltip, style);
			Tip(position, content.tooltip);
			// Unity also needs the press to begin on the button; this stub checks only where the
			// button comes up.
			return Input.buttonUp[0] && Hover(position);
		}

		public static void Label(Rect position, string text) { Record("label", position, null, text, null); }
		public static void Label(Rect position, string text, GUIStyle style) { Record("label", position, null, text, null, style); }
		/// <summary>
		/// The style is ignored here, while Unity draws the image with it.
		/// </summary>
		public static void Label(Rect position, Texture2D image, GUIStyle style) { Record("label", position, image, null, null); }

		public static void Label(Rect position, GUIContent content, GUIStyle style)
		{
			Record("label", position, content.image, content.text, content.tooltip, style);
			Tip(position, content.tooltip);
		}

		public static void Box(Rect position, string text) { Record("box", position, null, text, null); }

		// Takes the value under the mouse while the left button is held inside it.
		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue, GUIStyle slider, GUIStyle thumb)
		{
			// The styles are ignored, and leaving the rect while held ends the drag, unlike Unity.
			if (Input.buttonHeld[0] && Hover(position))
			{
				float t = (Input.mouse.x - Place(position).x) / position.width;
				value = leftValue + Mathf.Clamp01(t) * (rightValue - leftValue);
			}
			Record("slider", position, null, value.ToString("0.00"), null);
			return value;
		}

		// The scroll position stays within the content: 0 to the part of viewRect that does not fit in position.
		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect)
		{
			scrollPosition.x = System.Math.Clamp(scrollPosition.x, 0f, System.Math.Max(0f, viewRect.width - position.width));
			scrollPosition.y = System.Math.Clamp(scrollPosition.y, 0f, System.Math.Max(0f, viewRect.height - position.height));
			// Nothing inside is clipped to position and no scrollbars are drawn, unlike Unity.
			offsets.Push(new Vector2(position.x - scrollPosition.x, position.y - scrollPosition.y));
			return scrollPosition;
		}

		public static void EndScrollView() { if (offsets.Count > 0) offsets.Pop(); }
	}

	public static class Graphics
	{
		public static void DrawTexture(Rect screenRect, Texture2D texture) { GUI.Record("draw", screenRect, texture, null, null); }

		public static void DrawTexture(Rect screenRect, Texture2D texture, Rect sourceRect, int leftBorder, int rightBorder, int topBorder, int bottomBorder, Material mat)
		{
			// Borders and material are ignored and sourceRect is only noted as text, while Unity
			// draws just that part.
			GUI.Record("draw", screenRect, texture, "part " + sourceRect, null);
		}
	}
}
