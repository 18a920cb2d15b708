// Stand-in for the Unity engine's GUI elements (GUIElement, GUITexture, GUIText): flat pictures and texts placed on the screen by their transform.
// Nothing is drawn: each visible one goes into the frame's GUI record (GuiFrame adds them), and HitTest answers from the same screen rect.
using UnityEngine.StandIn;

namespace UnityEngine
{
	public partial class GUIElement : Behaviour
	{
		/// <summary>Is a screen point (pixels, y up, as Input.mousePosition) inside the element?</summary>
		public bool HitTest(Vector3 screenPosition)
		{
			return ScreenRect().Contains(screenPosition);
		}

		/// <summary>The element's rect in screen pixels, y up.</summary>
		internal virtual Rect ScreenRect() { return new Rect(); }

		public Rect GetScreenRect() { return ScreenRect(); }

		/// <summary>What the element shows this frame, in GUI coordinates (y down), or null if it shows nothing.</summary>
		internal virtual GuiEntry Entry() { return null; }

		/// <summary>A screen rect (y up) turned into a record entry in GUI coordinates (y down), cut to the screen.</summary>
		internal static GuiEntry MakeEntry(string kind, Rect screenRect, string text, Color color)
		{
			var gui = new Rect(screenRect.x, Screen.height - screenRect.yMax, screenRect.width, screenRect.height);
			Rect shown = GuiState.Intersect(gui, new Rect(0, 0, Screen.width, Screen.height));
			if (shown.width <= 0 || shown.height <= 0) return null;
			return new GuiEntry { Kind = kind, Rect = shown, Text = text, Color = color };
		}
	}

	/// <summary>A texture on the screen. As in Unity 4, the transform's x and y are a viewport position and its
	/// (lossy) scale a size relative to the screen, centred on that position; pixelInset adds pixels to both.</summary>
	public sealed class GUITexture : GUIElement
	{
		public Texture texture { get; set; }

		/// <summary>Unity's neutral tint: 0.5 in every channel shows the texture as it is.</summary>
		public Color color { get; set; } = new Color(0.5f, 0.5f, 0.5f, 0.5f);

		public Rect pixelInset { get; set; }

		internal override Rect ScreenRect()
		{
			Vector3 position = transform.position;
			Vector3 scale = transform.lossyScale;
			float width = scale.x * Screen.width;
			float height = scale.y * Screen.height;
			Rect inset = pixelInset;
			return new Rect(position.x * Screen.width - width * 0.5f + inset.x, position.y * Screen.height - height * 0.5f + inset.y,
				width + inset.width, height + inset.height);
		}

		internal override GuiEntry Entry()
		{
			if (texture == null) return null;
			return MakeEntry("guitexture", ScreenRect(), texture.name, color);
		}
	}

	/// <summary>A text on the screen at the transform's viewport position plus pixelOffset, placed around that point by its anchor.
	/// Its size is a plain estimate from the font size (fontSize, else the digits ending the font's name, else 14).</summary>
	public sealed class GUIText : GUIElement
	{
		private Material materialValue;

		public string text { get; set; } = "";

		public Font font { get; set; }

		public int fontSize { get; set; }

		public FontStyle fontStyle { get; set; }

		public TextAnchor anchor { get; set; }

		public Vector2 pixelOffset { get; set; }

		/// <summary>The material the text is drawn with; its color is the text's color (white unless set).</summary>
		public Material material
		{
			get
			{
				if (materialValue == null) materialValue = new Material();
				return materialValue;
			}
			set { materialValue = value; }
		}

		internal override Rect ScreenRect()
		{
			Vector3 position = transform.position;
			Vector2 size = TextMetrics.Measure(text ?? "", TextMetrics.SizeOf(fontSize, font));
			float x = position.x * Screen.width + pixelOffset.x;
			float y = position.y * Screen.height + pixelOffset.y;
			int column = (int)anchor % 3;
			int row = (int)anchor / 3;
			x -= column * size.x * 0.5f;
			y -= (2 - row) * size.y * 0.5f;
			return new Rect(x, y, size.x, size.y);
		}

		internal override GuiEntry Entry()
		{
			if (string.IsNullOrEmpty(text)) return null;
			return MakeEntry("guitext", ScreenRect(), text, material.color);
		}
	}
}
