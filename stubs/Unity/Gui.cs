// Stand-in for the game engine's GUI (namespace UnityEngine): the immediate-mode GUI with its skin, styles and matrix,
// and the GUITexture and GUIText. Nothing is rendered: what each frame draws is kept for the screen
// listing, and a tap reaches a button through its rectangle. A plain stand-in of a host program.
using System;

namespace UnityEngine
{
	public static class GUI
	{
		public static GUISkin skin;
		public static Color color;
		public static int depth;
		public static Matrix4x4 matrix;
		internal static Vector2 scroll;
		internal static float angle;
		internal static bool used;

		internal static void Reset()
		{
			color = Color.white;
			matrix = Matrix4x4.identity;
			scroll = Vector2.zero;
			angle = 0;
		}

		public static bool Button(Rect rect, Texture image, GUIStyle style = null) => Element("button", rect, image?.name, true);
		public static bool Button(Rect rect, string text, GUIStyle style) => Element("button", rect, text, true);
		public static void Label(Rect rect, string text, GUIStyle style = null) => Element("label", rect, text, false);
		public static void DrawTexture(Rect rect, Texture image) => Element("texture", rect, image?.name + (angle != 0 ? $" turned {angle:0.#}" : ""), false);

		// Returns what the host typed, cut to maxLength, else the text it was given.
		public static string TextField(Rect rect, string text, int maxLength)
		{
			if (Engine.typed != null) text = Engine.typed.Length > maxLength ? Engine.typed.Substring(0, maxLength) : Engine.typed;
			Engine.typed = null;
			Element("field", rect, text, false);
			return text;
		}

		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, bool alwaysShowHorizontal, bool alwaysShowVertical)
		{
			scrollPosition.x = Math.Clamp(scrollPosition.x, 0, Math.Max(0, viewRect.width - position.width));
			scrollPosition.y = Math.Clamp(scrollPosition.y, 0, Math.Max(0, viewRect.height - position.height));
			Element("scroll", position, $"at {scrollPosition.y:0}", false);
			scroll = new Vector2(position.x - scrollPosition.x, position.y - scrollPosition.y);
			return scrollPosition;
		}

		public static void EndScrollView() => scroll = Vector2.zero;

		// Lists the element at its rectangle in tap coordinates (origin bottom left); a button takes a tap that begins in it.
		static bool Element(string kind, Rect r, string content, bool button)
		{
			var s = matrix.scale;
			var x = matrix.translation.x + (r.x + scroll.x) * s.x;
			var y = matrix.translation.y + (r.y + scroll.y) * s.y;
			var onScreen = new Rect(x, Screen.height - y - r.height * s.y, r.width * s.x, r.height * s.y);
			Engine.gui.Add($"{kind} \"{content?.Replace("\r\n", " | ")}\" {onScreen}");
			if (!button || used || Input.touchCount == 0) return false;
			var touch = Input.GetTouch(0);
			return used = touch.phase == TouchPhase.Began && onScreen.Contains(touch.position);
		}
	}

	public static class GUIUtility
	{
		public static void RotateAroundPivot(float angle, Vector2 pivotPoint) => GUI.angle += angle;
	}

	public class GUISkin : Object { }

	public class GUIStyleState
	{
		public Texture2D background;
	}

	public class GUIStyle
	{
		public string name;
		public GUIStyleState normal = new GUIStyleState();

		// A string names a style of the skin.
		public static implicit operator GUIStyle(string name) => new GUIStyle { name = name };
	}

	public class GUITexture : Component
	{
		public Texture texture;
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Rect pixelInset;

		// It sits in the main camera's viewport; HitTest takes a point measured from the viewport's corner.
		static Rect view
		{
			get
			{
				Rect c = Camera.main ? Camera.main.rect : new Rect(0, 0, 1, 1);
				return new Rect(c.x * Screen.width, c.y * Screen.height, c.width * Screen.width, c.height * Screen.height);
			}
		}
		Rect rect
		{
			get
			{
				Rect v = view;
				return new Rect(transform.position.x * v.width + pixelInset.x, transform.position.y * v.height + pixelInset.y, pixelInset.width, pixelInset.height);
			}
		}

		public bool HitTest(Vector3 screenPosition) => rect.Contains(screenPosition);

		internal override string Describe()
		{
			Rect v = view, r = rect;
			return $"guitexture {gameObject.name} \"{texture?.name}\" {new Rect(v.x + r.x, v.y + r.y, r.width, r.height)} alpha {color.a:0.##}";
		}
	}

	public class GUIText : Component
	{
		public string text;

		internal override string Describe() => $"guitext {gameObject.name} \"{text?.Replace("\r\n", " | ")}\"";
	}
}
