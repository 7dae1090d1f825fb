// Stand-in for the Unity engine: the immediate-mode GUI, drawing nothing. A GUI pass records in order
// what it draws, in screen coordinates; a button returns true when the pass's click point is inside it.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>One thing a GUI pass drew: a texture, label, box, button or window.</summary>
	public sealed class GuiItem
	{
		public string Kind, Name;
		public Rect Rect;
		public float Angle;
		public override string ToString() => Kind + " " + Name + " " + Rect + (Angle != 0 ? " angle " + Angle.ToString(System.Globalization.CultureInfo.InvariantCulture) : "");
	}

	public static class GUI
	{
		static float angle;
		static Vector2 offset;

		public static int depth { get; set; }

		internal static void BeginPass()
		{
			angle = 0;
			offset = new Vector2(0, 0);
		}

		internal static void Rotate(float degrees) => angle += degrees;

		static Rect Record(string kind, string name, Rect position)
		{
			Rect screen = new Rect(position.x + offset.x, position.y + offset.y, position.width, position.height);
			Engine.Gui.Add(new GuiItem { Kind = kind, Name = name, Rect = screen, Angle = angle });
			return screen;
		}

		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode = ScaleMode.StretchToFill, bool alphaBlend = true, float imageAspect = 0)
		{
			if (image)
				Record("texture", image.name, position);
		}

		public static void Label(Rect position, string text, GUIStyle style) => Record("label", text, position);
		public static void Box(Rect position, Texture image) => Record("box", image ? image.name : "", position);

		public static bool Button(Rect position, string text, GUIStyle style)
		{
			Rect screen = Record("button", style.name, position);
			return Engine.ClickPoint.HasValue && screen.Contains(Engine.ClickPoint.Value);
		}

		public static bool Button(Rect position, Texture image, GUIStyle style) => Button(position, string.Empty, style);

		public delegate void WindowFunction(int id);

		/// <summary>Calls the window's function at once, with rects inside it relative to the window.</summary>
		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text, GUIStyle style)
		{
			Record("window", style.name, clientRect);
			Vector2 outer = offset;
			offset = new Vector2(outer.x + clientRect.x, outer.y + clientRect.y);
			func(id);
			offset = outer;
			return clientRect;
		}
	}

	public static class GUIUtility
	{
		public static void RotateAroundPivot(float angle, Vector2 pivotPoint) => GUI.Rotate(angle);
	}

	public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }

	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public class RectOffset
	{
		public int left, right, top, bottom;
	}

	public class GUIStyleState
	{
		public Texture2D background;
	}

	public class GUIStyle
	{
		public string name = "";
		public GUIStyleState normal = new GUIStyleState();
		public TextAnchor alignment;
		public RectOffset padding = new RectOffset();
		public int fontSize;
	}

	public class GUISkin : Object
	{
		public GUIStyle window = new GUIStyle(), label = new GUIStyle(), button = new GUIStyle();
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D() { }
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class GUIText : Behaviour
	{
	}

	/// <summary>A texture placed in viewport fractions plus a pixel inset; y grows upward as touches do.</summary>
	public class GUITexture : Behaviour
	{
		public Texture texture;
		public Rect pixelInset;

		public bool HitTest(Vector3 screenPosition)
		{
			Vector3 p = transform.position;
			return new Rect(p.x * Screen.width + pixelInset.x, p.y * Screen.height + pixelInset.y, pixelInset.width, pixelInset.height).Contains(screenPosition);
		}
	}
}
