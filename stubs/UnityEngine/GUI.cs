// Stand-in for the Unity engine's immediate-mode GUI (GUI, GUILayout, GUIStyle, GUISkin, GUIContent, GUIUtility, GUILayoutUtility).
// OnGUI runs once per input event and once to repaint (GuiFrame.Run); controls answer the events inside their rect as in Unity,
// and the repaint records every control with its screen rect and text (GuiRecord): nothing is drawn, the record is the screen.
// GUILayout is plain, with no layout pre-pass: controls stack in their area, window or group with a fixed line height.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public enum ScaleMode { StretchToFill = 0, ScaleAndCrop = 1, ScaleToFit = 2 }

	public enum TextAnchor { UpperLeft = 0, UpperCenter = 1, UpperRight = 2, MiddleLeft = 3, MiddleCenter = 4, MiddleRight = 5, LowerLeft = 6, LowerCenter = 7, LowerRight = 8 }

	public enum FontStyle { Normal = 0, Bold = 1, Italic = 2, BoldAndItalic = 3 }

	[Serializable]
	public class RectOffset
	{
		public RectOffset() { }

		public RectOffset(int left, int right, int top, int bottom)
		{
			this.left = left;
			this.right = right;
			this.top = top;
			this.bottom = bottom;
		}

		public int left { get; set; }
		public int right { get; set; }
		public int top { get; set; }
		public int bottom { get; set; }
		public int horizontal { get { return left + right; } }
		public int vertical { get { return top + bottom; } }

		public Rect Add(Rect rect) { return new Rect(rect.x - left, rect.y - top, rect.width + horizontal, rect.height + vertical); }

		public Rect Remove(Rect rect) { return new Rect(rect.x + left, rect.y + top, rect.width - horizontal, rect.height - vertical); }

		internal RectOffset Copy() { return new RectOffset(left, right, top, bottom); }

		public override string ToString() { return string.Format("RectOffset (l:{0} r:{1} t:{2} b:{3})", left, right, top, bottom); }
	}

	[Serializable]
	public class GUIStyleState
	{
		public Texture2D background { get; set; }
		public Color textColor { get; set; } = Color.black;

		internal GUIStyleState Copy() { return new GUIStyleState { background = background, textColor = textColor }; }
	}

	/// <summary>How a control looks. Only its sizes matter here: padding, fixed sizes and the font size feed the plain layout.</summary>
	[Serializable]
	public class GUIStyle
	{
		private static GUIStyle noneStyle;

		public GUIStyle()
		{
			name = "";
			normal = new GUIStyleState();
			padding = new RectOffset();
			margin = new RectOffset();
			stretchWidth = true;
		}

		public GUIStyle(GUIStyle other)
		{
			name = other.name;
			normal = other.normal.Copy();
			padding = other.padding.Copy();
			margin = other.margin.Copy();
			font = other.font;
			fontSize = other.fontSize;
			fontStyle = other.fontStyle;
			alignment = other.alignment;
			wordWrap = other.wordWrap;
			fixedWidth = other.fixedWidth;
			fixedHeight = other.fixedHeight;
			stretchWidth = other.stretchWidth;
			stretchHeight = other.stretchHeight;
		}

		public static GUIStyle none { get { return noneStyle ?? (noneStyle = new GUIStyle()); } }

		public string name { get; set; }
		public GUIStyleState normal { get; set; }
		public RectOffset padding { get; set; }
		public RectOffset margin { get; set; }
		public Font font { get; set; }
		public int fontSize { get; set; }
		public FontStyle fontStyle { get; set; }
		public TextAnchor alignment { get; set; }
		public bool wordWrap { get; set; }
		public float fixedWidth { get; set; }
		public float fixedHeight { get; set; }
		public bool stretchWidth { get; set; }
		public bool stretchHeight { get; set; }

		/// <summary>The height of one line of text in this style's font (an estimate from the font size).</summary>
		public float lineHeight { get { return TextMetrics.LineHeight(TextMetrics.SizeOf(this)); } }

		/// <summary>A plain estimate: an image's size, or the text's widest line and line count, plus padding; fixed sizes win.</summary>
		public Vector2 CalcSize(GUIContent content)
		{
			Vector2 size = ContentSize(content, float.PositiveInfinity);
			if (fixedWidth > 0) size.x = fixedWidth;
			if (fixedHeight > 0) size.y = fixedHeight;
			return size;
		}

		/// <summary>Content size with padding; text wraps at wrapWidth (the whole control's width) when the style wraps words.</summary>
		internal Vector2 ContentSize(GUIContent content, float wrapWidth)
		{
			content = content ?? GUIContent.none;
			Texture image = content.image;
			string text = content.text ?? "";
			float width = 0, height = 0;
			if (text.Length > 0 || image == null)
			{
				int size = TextMetrics.SizeOf(this);
				float textWidth = TextMetrics.Measure(text, size).x;
				float room = wrapWidth - padding.horizontal - (image != null ? image.width : 0);
				int lines = wordWrap && !float.IsInfinity(wrapWidth) ? TextMetrics.WrappedLines(text, size, room) : TextMetrics.Lines(text);
				width = wordWrap && !float.IsInfinity(wrapWidth) ? Math.Min(textWidth, Math.Max(room, 0)) : textWidth;
				height = lines * TextMetrics.LineHeight(size);
			}
			if (image != null)
			{
				width += image.width;
				height = Math.Max(height, image.height);
			}
			return new Vector2(width + padding.horizontal, height + padding.vertical);
		}

		public override string ToString() { return "GUIStyle '" + name + "'"; }
	}

	/// <summary>A set of styles: the built-in ones by name and the custom ones. A plain Object here (Unity's is a ScriptableObject).</summary>
	public class GUISkin : Object
	{
		private readonly HashSet<string> warned = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

		/// <summary>A usable skin with Unity's built-in style names: box, button, label, window, textfield, toggle.</summary>
		public GUISkin()
		{
			name = "GUISkin";
			box = Make("box", new RectOffset(4, 4, 4, 4), TextAnchor.UpperCenter, false);
			button = Make("button", new RectOffset(6, 6, 3, 3), TextAnchor.MiddleCenter, false);
			label = Make("label", new RectOffset(2, 2, 1, 2), TextAnchor.UpperLeft, true);
			window = Make("window", new RectOffset(8, 8, 20, 8), TextAnchor.UpperCenter, false);
			textField = Make("textfield", new RectOffset(3, 3, 3, 3), TextAnchor.UpperLeft, false);
			toggle = Make("toggle", new RectOffset(15, 0, 3, 0), TextAnchor.UpperLeft, false);
			customStyles = new GUIStyle[0];
		}

		private static GUIStyle Make(string styleName, RectOffset padding, TextAnchor alignment, bool wordWrap)
		{
			var style = new GUIStyle { name = styleName, padding = padding, margin = new RectOffset(4, 4, 4, 4), alignment = alignment, wordWrap = wordWrap };
			style.normal.textColor = Color.white;
			return style;
		}

		public Font font { get; set; }
		public GUIStyle box { get; set; }
		public GUIStyle button { get; set; }
		public GUIStyle label { get; set; }
		public GUIStyle window { get; set; }
		public GUIStyle textField { get; set; }
		public GUIStyle toggle { get; set; }
		public GUIStyle[] customStyles { get; set; }

		/// <summary>The style with that name (any case): a custom style, else a built-in one; if none, a warning (once) and GUIStyle.none.</summary>
		public GUIStyle GetStyle(string styleName)
		{
			GUIStyle found = FindStyle(styleName);
			if (found != null) return found;
			if (warned.Add(styleName ?? "")) Debug.LogWarning("Unable to find style '" + styleName + "' in skin '" + name + "'");
			return GUIStyle.none;
		}

		internal GUIStyle FindStyle(string styleName)
		{
			if (customStyles != null)
			{
				for (int i = customStyles.Length - 1; i >= 0; i--)
				{
					if (customStyles[i] != null && string.Equals(customStyles[i].name, styleName, StringComparison.OrdinalIgnoreCase)) return customStyles[i];
				}
			}
			foreach (GUIStyle style in new[] { box, button, label, window, textField, toggle })
			{
				if (style != null && string.Equals(style.name, styleName, StringComparison.OrdinalIgnoreCase)) return style;
			}
			return null;
		}
	}

	public class GUIContent
	{
		public GUIContent() : this("", null, "") { }
		public GUIContent(string text) : this(text, null, "") { }
		public GUIContent(Texture image) : this("", image, "") { }
		public GUIContent(string text, Texture image) : this(text, image, "") { }
		public GUIContent(string text, string tooltip) : this(text, null, tooltip) { }
		public GUIContent(GUIContent src) : this(src.text, src.image, src.tooltip) { }

		public GUIContent(string text, Texture image, string tooltip)
		{
			this.text = text;
			this.image = image;
			this.tooltip = tooltip;
		}

		public static GUIContent none { get { return new GUIContent(); } }

		public string text { get; set; }
		public Texture image { get; set; }
		public string tooltip { get; set; }

		/// <summary>What the record shows for it: the text, else the image's name.</summary>
		internal string Shown
		{
			get
			{
				if (!string.IsNullOrEmpty(text)) return text;
				return image != null ? image.name : text ?? "";
			}
		}
	}

	public sealed class GUILayoutOption
	{
		internal enum Kind { Width, Height }

		internal readonly Kind kind;
		internal readonly float value;

		internal GUILayoutOption(Kind kind, float value)
		{
			this.kind = kind;
			this.value = value;
		}
	}

	public static class GUIUtility
	{
		/// <summary>Rotation has no effect on the record: the control keeps its unrotated rect.</summary>
		public static void RotateAroundPivot(float angle, Vector2 pivotPoint) { }
	}

	public static class GUILayoutUtility
	{
		/// <summary>The rect of the last GUILayout control or group, in the current group's coordinates.</summary>
		public static Rect GetLastRect() { return GuiState.ToLocal(GuiState.Pass.LastRect); }
	}

	public static class GUI
	{
		public delegate void WindowFunction(int id);

		private static GUISkin skinValue;
		private static GUISkin defaultSkin;

		public static Color color { get; set; } = Color.white;

		/// <summary>The sorting depth of the behaviour whose OnGUI runs: lower is in front and gets the events first.</summary>
		public static int depth { get; set; }

		public static GUISkin skin
		{
			get { return skinValue ?? DefaultSkin; }
			set { skinValue = value; }
		}

		internal static GUISkin DefaultSkin { get { return defaultSkin ?? (defaultSkin = new GUISkin { name = "GameSkin" }); } }

		#region Labels, boxes, textures

		public static void Label(Rect position, string text) { Label(position, new GUIContent(text), skin.label); }
		public static void Label(Rect position, Texture image) { Label(position, new GUIContent(image), skin.label); }
		public static void Label(Rect position, GUIContent content) { Label(position, content, skin.label); }
		public static void Label(Rect position, string text, GUIStyle style) { Label(position, new GUIContent(text), style); }
		public static void Label(Rect position, Texture image, GUIStyle style) { Label(position, new GUIContent(image), style); }
		public static void Label(Rect position, GUIContent content, GUIStyle style) { GuiState.Show("label", GuiState.ToAbsolute(position), content, style); }

		public static void Box(Rect position, string text) { Box(position, new GUIContent(text), skin.box); }
		public static void Box(Rect position, Texture image) { Box(position, new GUIContent(image), skin.box); }
		public static void Box(Rect position, GUIContent content) { Box(position, content, skin.box); }
		public static void Box(Rect position, string text, GUIStyle style) { Box(position, new GUIContent(text), style); }
		public static void Box(Rect position, Texture image, GUIStyle style) { Box(position, new GUIContent(image), style); }
		public static void Box(Rect position, GUIContent content, GUIStyle style) { GuiState.Show("box", GuiState.ToAbsolute(position), content, style); }

		public static void DrawTexture(Rect position, Texture image) { DrawTexture(position, image, ScaleMode.StretchToFill, true, 0); }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { DrawTexture(position, image, scaleMode, true, 0); }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend) { DrawTexture(position, image, scaleMode, alphaBlend, 0); }

		/// <summary>Records the texture where it shows: ScaleToFit keeps its aspect inside the rect; the other modes fill the rect.
		/// A null texture shows nothing.</summary>
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend, float imageAspect)
		{
			GuiState.NextId();
			if (image == null) return;
			Rect rect = GuiState.ToAbsolute(position);
			float aspect = imageAspect != 0 ? imageAspect : image.height > 0 ? (float)image.width / image.height : 1;
			if (scaleMode == ScaleMode.ScaleToFit && rect.height > 0 && aspect > 0)
			{
				if (aspect > rect.width / rect.height)
				{
					float height = rect.width / aspect;
					rect = new Rect(rect.x, rect.y + (rect.height - height) / 2, rect.width, height);
				}
				else
				{
					float width = rect.height * aspect;
					rect = new Rect(rect.x + (rect.width - width) / 2, rect.y, width, rect.height);
				}
			}
			GuiState.Record("texture", rect, image.name, null, false);
		}

		#endregion

		#region Buttons and toggles

		public static bool Button(Rect position, string text) { return Button(position, new GUIContent(text), skin.button); }
		public static bool Button(Rect position, Texture image) { return Button(position, new GUIContent(image), skin.button); }
		public static bool Button(Rect position, GUIContent content) { return Button(position, content, skin.button); }
		public static bool Button(Rect position, string text, GUIStyle style) { return Button(position, new GUIContent(text), style); }
		public static bool Button(Rect position, Texture image, GUIStyle style) { return Button(position, new GUIContent(image), style); }
		public static bool Button(Rect position, GUIContent content, GUIStyle style) { return GuiState.DoButton("button", GuiState.ToAbsolute(position), content, style, false); }

		public static bool Toggle(Rect position, bool value, string text) { return Toggle(position, value, new GUIContent(text), skin.toggle); }
		public static bool Toggle(Rect position, bool value, Texture image) { return Toggle(position, value, new GUIContent(image), skin.toggle); }
		public static bool Toggle(Rect position, bool value, GUIContent content) { return Toggle(position, value, content, skin.toggle); }
		public static bool Toggle(Rect position, bool value, string text, GUIStyle style) { return Toggle(position, value, new GUIContent(text), style); }
		public static bool Toggle(Rect position, bool value, Texture image, GUIStyle style) { return Toggle(position, value, new GUIContent(image), style); }

		/// <summary>A click (down and up inside) flips the value.</summary>
		public static bool Toggle(Rect position, bool value, GUIContent content, GUIStyle style)
		{
			return GuiState.DoButton("toggle", GuiState.ToAbsolute(position), content, style, value) ? !value : value;
		}

		#endregion

		#region Groups and windows

		/// <summary>Controls inside are placed relative to the group's corner and cut to it.</summary>
		public static void BeginGroup(Rect position) { GuiState.PushGroup(GuiState.ToAbsolute(position)); }

		public static void EndGroup() { GuiState.PopGroup(); }

		/// <summary>A window in screen coordinates: its function runs with the window as a group; windows are over the
		/// behaviour's other controls and get the pointer before them. No dragging: the rect comes back as it went in.</summary>
		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text) { return Window(id, clientRect, func, new GUIContent(text), skin.window); }
		public static Rect Window(int id, Rect clientRect, WindowFunction func, Texture image) { return Window(id, clientRect, func, new GUIContent(image), skin.window); }
		public static Rect Window(int id, Rect clientRect, WindowFunction func, GUIContent content) { return Window(id, clientRect, func, content, skin.window); }
		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text, GUIStyle style) { return Window(id, clientRect, func, new GUIContent(text), style); }
		public static Rect Window(int id, Rect clientRect, WindowFunction func, Texture image, GUIStyle style) { return Window(id, clientRect, func, new GUIContent(image), style); }
		public static Rect Window(int id, Rect clientRect, WindowFunction func, GUIContent title, GUIStyle style) { return GuiState.DoWindow(id, clientRect, func, title, style, false); }

		public static void BringWindowToFront(int windowID) { GuiState.BringToFront(windowID); }

		#endregion

		#region Keyboard focus

		public static void SetNextControlName(string name) { GuiState.Pass.NextName = name; }

		/// <summary>Gives the keyboard focus to the control of that name (now if it is known, else as soon as it is made); "" takes it away.</summary>
		public static void FocusControl(string name) { GuiState.Focus(name); }

		public static string GetNameOfFocusedControl() { return GuiState.FocusedName(); }

		#endregion

		/// <summary>Back to a behaviour's starting state before its OnGUI.</summary>
		internal static void ResetFor(int behaviourDepth)
		{
			color = Color.white;
			skinValue = null;
			depth = behaviourDepth;
		}
	}

	public static class GUILayout
	{
		public static GUILayoutOption Width(float width) { return new GUILayoutOption(GUILayoutOption.Kind.Width, width); }

		public static GUILayoutOption Height(float height) { return new GUILayoutOption(GUILayoutOption.Kind.Height, height); }

		#region Controls

		public static void Label(string text, params GUILayoutOption[] options) { Label(new GUIContent(text), GUI.skin.label, options); }
		public static void Label(Texture image, params GUILayoutOption[] options) { Label(new GUIContent(image), GUI.skin.label, options); }
		public static void Label(GUIContent content, params GUILayoutOption[] options) { Label(content, GUI.skin.label, options); }
		public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { Label(new GUIContent(text), style, options); }
		public static void Label(Texture image, GUIStyle style, params GUILayoutOption[] options) { Label(new GUIContent(image), style, options); }
		public static void Label(GUIContent content, GUIStyle style, params GUILayoutOption[] options)
		{
			GuiState.Show("label", GuiState.LayoutRect(content, style, options), content, style);
		}

		public static void Box(string text, params GUILayoutOption[] options) { Box(new GUIContent(text), GUI.skin.box, options); }
		public static void Box(Texture image, params GUILayoutOption[] options) { Box(new GUIContent(image), GUI.skin.box, options); }
		public static void Box(GUIContent content, params GUILayoutOption[] options) { Box(content, GUI.skin.box, options); }
		public static void Box(string text, GUIStyle style, params GUILayoutOption[] options) { Box(new GUIContent(text), style, options); }
		public static void Box(Texture image, GUIStyle style, params GUILayoutOption[] options) { Box(new GUIContent(image), style, options); }
		public static void Box(GUIContent content, GUIStyle style, params GUILayoutOption[] options)
		{
			GuiState.Show("box", GuiState.LayoutRect(content, style, options), content, style);
		}

		public static bool Button(string text, params GUILayoutOption[] options) { return Button(new GUIContent(text), GUI.skin.button, options); }
		public static bool Button(Texture image, params GUILayoutOption[] options) { return Button(new GUIContent(image), GUI.skin.button, options); }
		public static bool Button(GUIContent content, params GUILayoutOption[] options) { return Button(content, GUI.skin.button, options); }
		public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) { return Button(new GUIContent(text), style, options); }
		public static bool Button(Texture image, GUIStyle style, params GUILayoutOption[] options) { return Button(new GUIContent(image), style, options); }
		public static bool Button(GUIContent content, GUIStyle style, params GUILayoutOption[] options)
		{
			return GuiState.DoButton("button", GuiState.LayoutRect(content, style, options), content, style, false);
		}

		public static string TextField(string text, params GUILayoutOption[] options) { return TextField(text, -1, GUI.skin.textField, options); }
		public static string TextField(string text, int maxLength, params GUILayoutOption[] options) { return TextField(text, maxLength, GUI.skin.textField, options); }
		public static string TextField(string text, GUIStyle style, params GUILayoutOption[] options) { return TextField(text, -1, style, options); }

		/// <summary>Typed characters go in while it has the keyboard focus (up to maxLength), Backspace takes the last one out.</summary>
		public static string TextField(string text, int maxLength, GUIStyle style, params GUILayoutOption[] options)
		{
			return GuiState.DoTextField(GuiState.LayoutRect(new GUIContent(text), style, options), text, maxLength, style);
		}

		public static void Space(float pixels) { GuiState.Space(pixels); }

		/// <summary>Takes no room: the plain layout has no pre-pass to share out the space left.</summary>
		public static void FlexibleSpace() { }

		#endregion

		#region Areas, groups, scroll views, windows

		public static void BeginArea(Rect screenRect) { GuiState.BeginArea(screenRect, null); }
		public static void BeginArea(Rect screenRect, GUIStyle style) { GuiState.BeginArea(screenRect, style); }
		public static void EndArea() { GuiState.EndLayout(LayoutKind.Area); }

		public static void BeginHorizontal(params GUILayoutOption[] options) { GuiState.BeginGroup(true, null, options); }
		public static void BeginHorizontal(GUIStyle style, params GUILayoutOption[] options) { GuiState.BeginGroup(true, style, options); }
		public static void EndHorizontal() { GuiState.EndLayout(LayoutKind.Horizontal); }

		public static void BeginVertical(params GUILayoutOption[] options) { GuiState.BeginGroup(false, null, options); }
		public static void BeginVertical(GUIStyle style, params GUILayoutOption[] options) { GuiState.BeginGroup(false, style, options); }
		public static void EndVertical() { GuiState.EndLayout(LayoutKind.Vertical); }

		/// <summary>The view takes its Width/Height, else the room left; the content is moved up and left by the scroll position
		/// and cut to the view. The position comes back kept within the content's size from the last pass.</summary>
		public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { return GuiState.BeginScrollView(scrollPosition, options); }
		public static void EndScrollView() { GuiState.EndLayout(LayoutKind.Scroll); }

		/// <summary>A window whose function is laid out inside its padding; it grows to fit its content.</summary>
		public static Rect Window(int id, Rect screenRect, GUI.WindowFunction func, string text, params GUILayoutOption[] options)
		{
			return GuiState.DoWindow(id, screenRect, func, new GUIContent(text), GUI.skin.window, true);
		}

		public static Rect Window(int id, Rect screenRect, GUI.WindowFunction func, string text, GUIStyle style, params GUILayoutOption[] options)
		{
			return GuiState.DoWindow(id, screenRect, func, new GUIContent(text), style, true);
		}

		#endregion
	}

	/// <summary>Font size and text size estimates: a character is half the font size wide, a line 1.2 times it high.</summary>
	internal static class TextMetrics
	{
		public const int DefaultFontSize = 14;

		public static int SizeOf(GUIStyle style)
		{
			return SizeOf(style.fontSize, style.font ?? GUI.skin.font);
		}

		/// <summary>The font size, else the digits that end the font's name ("calibrib18"), else 14.</summary>
		public static int SizeOf(int fontSize, Font font)
		{
			if (fontSize > 0) return fontSize;
			string fontName = font != null ? font.name : null;
			if (!string.IsNullOrEmpty(fontName))
			{
				int start = fontName.Length;
				while (start > 0 && char.IsDigit(fontName[start - 1])) start--;
				int parsed;
				if (start < fontName.Length && int.TryParse(fontName.Substring(start), out parsed) && parsed > 0) return parsed;
			}
			return DefaultFontSize;
		}

		public static float LineHeight(int size) { return Mathf.Ceil(size * 1.2f); }

		public static float CharWidth(int size) { return size * 0.5f; }

		public static int Lines(string text) { return (text ?? "").Split('\n').Length; }

		public static Vector2 Measure(string text, int size)
		{
			string[] lines = (text ?? "").Split('\n');
			int longest = lines.Max(l => l.TrimEnd('\r').Length);
			return new Vector2(longest * CharWidth(size), lines.Length * LineHeight(size));
		}

		/// <summary>Lines once each paragraph wraps at the width.</summary>
		public static int WrappedLines(string text, int size, float width)
		{
			float perLine = Math.Max(1, (int)(width / CharWidth(size)));
			int count = 0;
			foreach (string line in (text ?? "").Split('\n'))
			{
				count += Math.Max(1, (int)Math.Ceiling(line.TrimEnd('\r').Length / perLine));
			}
			return count;
		}
	}
}

namespace UnityEngine.StandIn
{
	/// <summary>One thing the last repaint showed: Rect in screen GUI coordinates (y down), cut to what is visible.</summary>
	public class GuiEntry
	{
		/// <summary>"button", "label", "box", "texture", "window", "toggle", "textfield", "guitexture" or "guitext".</summary>
		public string Kind;
		public Rect Rect;
		/// <summary>The control's text, or its texture's name.</summary>
		public string Text;
		/// <summary>GUI.color when it was drawn (a GUITexture's color, a GUIText's material color).</summary>
		public Color Color = Color.white;
		/// <summary>The style's name, if the control had one.</summary>
		public string Style;
		/// <summary>The name given by GUI.SetNextControlName, if any.</summary>
		public string Name;
		/// <summary>A toggle's value.</summary>
		public bool On;

		public override string ToString() { return Kind + " " + Rect + " \"" + Text + "\""; }
	}

	/// <summary>What the last frame showed, in paint order: GUI elements first (by z), then each behaviour's OnGUI from the
	/// back (highest GUI.depth) to the front, a behaviour's windows after its other controls; so the last entry is the frontmost.</summary>
	public static class GuiRecord
	{
		private static List<GuiEntry> last = new List<GuiEntry>();

		public static List<GuiEntry> Last { get { return last; } }

		internal static void Set(List<GuiEntry> entries) { last = entries; }

		/// <summary>The last (frontmost) entry with exactly that text, or null.</summary>
		public static GuiEntry Find(string text)
		{
			for (int i = last.Count - 1; i >= 0; i--)
			{
				if (last[i].Text == text) return last[i];
			}
			return null;
		}
	}

	/// <summary>The OnGUI part of a frame.</summary>
	public static class GuiFrame
	{
		/// <summary>Calls OnGUI once per input event, front to back (lowest GUI.depth of the last frame first) until the event is
		/// used, then once to repaint, back to front, recording every control; the GUI elements of the scene go in the record too.</summary>
		internal static void Run(List<MonoBehaviour> guiBehaviours, List<Event> inputEvents)
		{
			GuiState.Purge();
			List<MonoBehaviour> paintOrder = guiBehaviours.Select((b, i) => new KeyValuePair<MonoBehaviour, int>(b, i))
				.OrderByDescending(p => GuiState.DepthOf(p.Key)).ThenBy(p => p.Value).Select(p => p.Key).ToList();
			List<MonoBehaviour> inputOrder = Enumerable.Reverse(paintOrder).ToList();

			foreach (Event input in inputEvents)
			{
				Event e = input.Copy();
				foreach (MonoBehaviour mb in inputOrder)
				{
					if (!Live(mb)) continue;
					GuiState.CallOnGUI(mb, e, null);
					if (e.type == EventType.Used) break;
				}
				if (input.type == EventType.MouseDown && e.type != EventType.Used) GuiState.Keyboard = null;
				if (input.type == EventType.MouseUp) GuiState.Hot = null;
			}

			var repaint = new Event { type = EventType.Repaint, mousePosition = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y) };
			var entries = new List<GuiEntry>();
			foreach (MonoBehaviour mb in paintOrder)
			{
				if (!Live(mb)) continue;
				GuiState.CallOnGUI(mb, repaint.Copy(), entries);
			}
			entries.InsertRange(0, GuiState.ElementEntries());
			GuiRecord.Set(entries);
			Event.current = repaint;
		}

		/// <summary>Forgets the GUI's state across frames (hot and focused controls, depths, windows, the record): for Engine.Reset.</summary>
		internal static void Reset()
		{
			GuiState.Reset();
			GuiRecord.Set(new List<GuiEntry>());
		}

		private static bool Live(MonoBehaviour mb)
		{
			return mb && mb.enabled && mb.gameObject.activeInHierarchy;
		}
	}

	internal enum LayoutKind { Root, Area, Window, Vertical, Horizontal, Scroll }

	/// <summary>A GUI group: where its controls' coordinates start and what of them can be seen (absolute).</summary>
	internal sealed class ClipGroup
	{
		public Vector2 Origin;
		public Rect Clip;
	}

	/// <summary>A GUILayout group, in absolute coordinates: where its content starts, the room it has and how much it used.</summary>
	internal sealed class LayoutGroup
	{
		public LayoutKind Kind;
		public bool Horizontal;
		public float X, Y;
		public float AvailWidth, AvailHeight;
		public float? Width, Height;
		public RectOffset Padding;
		public float Cursor;
		public float Cross;
		public Rect View;
		public ControlKey ScrollKey;
	}

	internal struct ControlKey : IEquatable<ControlKey>
	{
		public int Owner, Scope, Index;

		public bool Equals(ControlKey o) { return Owner == o.Owner && Scope == o.Scope && Index == o.Index; }
		public override bool Equals(object o) { return o is ControlKey && Equals((ControlKey)o); }
		public override int GetHashCode() { return Owner * 7919 ^ Scope * 31 ^ Index; }
	}

	internal sealed class WindowRun
	{
		public int Id;
		public Rect Rect;
		public List<GuiEntry> Entries;
	}

	/// <summary>The state of one OnGUI call.</summary>
	internal sealed class GuiPass
	{
		public MonoBehaviour Owner;
		public int OwnerId;
		public Event Event;
		public List<GuiEntry> Target;
		public List<ClipGroup> Groups = new List<ClipGroup>();
		public List<LayoutGroup> Layouts = new List<LayoutGroup>();
		public int Scope = -1;
		public readonly Dictionary<int, int> Counters = new Dictionary<int, int>();
		public readonly List<WindowRun> Windows = new List<WindowRun>();
		public string NextName;
		public string ControlName;
		public Rect LastRect;

		public GuiPass(MonoBehaviour owner, Event e, List<GuiEntry> target)
		{
			Owner = owner;
			OwnerId = (object)owner == null ? 0 : owner.GetInstanceID();
			Event = e;
			Target = target;
			var screen = new Rect(0, 0, Screen.width, Screen.height);
			Groups.Add(new ClipGroup { Origin = Vector2.zero, Clip = screen });
			Layouts.Add(GuiState.RootLayout(screen, new RectOffset()));
		}
	}

	/// <summary>The GUI's state across passes and frames: hot and focused controls, depths, windows, scroll sizes.</summary>
	internal static class GuiState
	{
		private const float LineHeight = 20;

		public static GuiPass Pass = new GuiPass(null, new Event { type = EventType.Layout }, null);
		public static ControlKey? Hot;
		public static ControlKey? Keyboard;
		private static string pendingFocus;
		private static readonly Dictionary<string, ControlKey> named = new Dictionary<string, ControlKey>();
		private static readonly Dictionary<MonoBehaviour, int> depths = new Dictionary<MonoBehaviour, int>(ReferenceEqualityComparer.Instance);
		private static readonly Dictionary<MonoBehaviour, List<WindowRun>> windows = new Dictionary<MonoBehaviour, List<WindowRun>>(ReferenceEqualityComparer.Instance);
		private static readonly List<int> windowOrder = new List<int>();
		private static readonly Dictionary<ControlKey, Vector2> scrollContent = new Dictionary<ControlKey, Vector2>();

		public static int DepthOf(MonoBehaviour mb)
		{
			int d;
			return depths.TryGetValue(mb, out d) ? d : 0;
		}

		public static void Reset()
		{
			Hot = null;
			Keyboard = null;
			pendingFocus = null;
			named.Clear();
			depths.Clear();
			windows.Clear();
			windowOrder.Clear();
			scrollContent.Clear();
		}

		/// <summary>Forgets destroyed behaviours.</summary>
		public static void Purge()
		{
			foreach (MonoBehaviour mb in depths.Keys.Where(k => !k).ToList()) depths.Remove(mb);
			foreach (MonoBehaviour mb in windows.Keys.Where(k => !k).ToList()) windows.Remove(mb);
		}

		public static void CallOnGUI(MonoBehaviour mb, Event e, List<GuiEntry> record)
		{
			var pass = new GuiPass(mb, e, record != null ? new List<GuiEntry>() : null);
			Pass = pass;
			Event.current = e;
			GUI.ResetFor(DepthOf(mb));
			try
			{
				Messages.Call(mb, "OnGUI", null, false);
			}
			finally
			{
				depths[mb] = GUI.depth;
				windows[mb] = pass.Windows.ToList();
				if (record != null)
				{
					record.AddRange(pass.Target);
					foreach (WindowRun w in pass.Windows.OrderByDescending(w => FrontIndex(w.Id)))
					{
						record.AddRange(w.Entries);
					}
				}
				Pass = new GuiPass(null, new Event { type = EventType.Layout }, null);
				GUI.ResetFor(0);
			}
		}

		#region Coordinates, ids, records

		private static ClipGroup Group { get { return Pass.Groups[Pass.Groups.Count - 1]; } }

		private static LayoutGroup Layout { get { return Pass.Layouts[Pass.Layouts.Count - 1]; } }

		public static Rect ToAbsolute(Rect local)
		{
			Vector2 o = Group.Origin;
			return new Rect(local.x + o.x, local.y + o.y, local.width, local.height);
		}

		public static Rect ToLocal(Rect absolute)
		{
			Vector2 o = Group.Origin;
			return new Rect(absolute.x - o.x, absolute.y - o.y, absolute.width, absolute.height);
		}

		public static Rect Intersect(Rect a, Rect b)
		{
			float x0 = Math.Max(a.x, b.x), y0 = Math.Max(a.y, b.y);
			float x1 = Math.Min(a.xMax, b.xMax), y1 = Math.Min(a.yMax, b.yMax);
			return new Rect(x0, y0, Math.Max(0, x1 - x0), Math.Max(0, y1 - y0));
		}

		/// <summary>The next control's id in this behaviour (and window); it takes the name set by SetNextControlName.</summary>
		public static ControlKey NextId()
		{
			GuiPass p = Pass;
			int n;
			p.Counters.TryGetValue(p.Scope, out n);
			p.Counters[p.Scope] = n + 1;
			var id = new ControlKey { Owner = p.OwnerId, Scope = p.Scope, Index = n };
			p.ControlName = p.NextName;
			p.NextName = null;
			if (p.ControlName != null)
			{
				foreach (string other in named.Where(kv => kv.Value.Equals(id)).Select(kv => kv.Key).ToList()) named.Remove(other);
				named[p.ControlName] = id;
				if (pendingFocus == p.ControlName)
				{
					Keyboard = id;
					pendingFocus = null;
				}
			}
			return id;
		}

		/// <summary>Adds an entry during a repaint, cut to the visible part of the current group; nothing if it cannot be seen.</summary>
		public static void Record(string kind, Rect absolute, string text, GUIStyle style, bool on)
		{
			GuiPass p = Pass;
			if (p.Target == null || p.Event.type != EventType.Repaint) return;
			Rect shown = Intersect(absolute, Group.Clip);
			if (shown.width <= 0 || shown.height <= 0) return;
			p.Target.Add(new GuiEntry { Kind = kind, Rect = shown, Text = text ?? "", Color = GUI.color, Style = style != null ? style.name : null, Name = p.ControlName, On = on });
		}

		public static void Show(string kind, Rect absolute, GUIContent content, GUIStyle style)
		{
			NextId();
			Record(kind, absolute, (content ?? GUIContent.none).Shown, style, false);
		}

		/// <summary>Is the pointer of this mouse event over the rect, where this scope can see it (inside the group, not under a window in front)?</summary>
		private static bool MouseOver(Rect absolute)
		{
			Event e = Pass.Event;
			if (!e.isMouse) return false;
			Vector2 point = e.mousePosition;
			if (!Group.Clip.Contains(point) || !absolute.Contains(point)) return false;
			foreach (WindowRun w in KnownWindows())
			{
				if (w.Id == Pass.Scope || !w.Rect.Contains(point)) continue;
				if (Pass.Scope == -1 || FrontIndex(w.Id) < FrontIndex(Pass.Scope)) return false;
			}
			return true;
		}

		/// <summary>The behaviour's windows: those shown this pass, and those of its last pass not shown yet.</summary>
		private static IEnumerable<WindowRun> KnownWindows()
		{
			GuiPass p = Pass;
			List<WindowRun> before;
			if ((object)p.Owner != null && windows.TryGetValue(p.Owner, out before))
			{
				foreach (WindowRun w in before)
				{
					if (!p.Windows.Any(c => c.Id == w.Id)) yield return w;
				}
			}
			foreach (WindowRun w in p.Windows) yield return w;
		}

		#endregion

		#region Controls

		public static bool DoButton(string kind, Rect absolute, GUIContent content, GUIStyle style, bool on)
		{
			ControlKey id = NextId();
			Record(kind, absolute, (content ?? GUIContent.none).Shown, style, on);
			Event e = Pass.Event;
			switch (e.type)
			{
				case EventType.MouseDown:
					if (MouseOver(absolute))
					{
						Hot = id;
						e.Use();
					}
					break;
				case EventType.MouseDrag:
					if (Hot.Equals(id)) e.Use();
					break;
				case EventType.MouseUp:
					if (Hot.Equals(id))
					{
						bool inside = MouseOver(absolute);
						Hot = null;
						e.Use();
						return inside;
					}
					break;
			}
			return false;
		}

		public static string DoTextField(Rect absolute, string text, int maxLength, GUIStyle style)
		{
			ControlKey id = NextId();
			text = text ?? "";
			Event e = Pass.Event;
			switch (e.type)
			{
				case EventType.MouseDown:
					if (MouseOver(absolute))
					{
						Hot = id;
						Keyboard = id;
						e.Use();
					}
					break;
				case EventType.MouseDrag:
					if (Hot.Equals(id)) e.Use();
					break;
				case EventType.MouseUp:
					if (Hot.Equals(id))
					{
						Hot = null;
						e.Use();
					}
					break;
				case EventType.KeyDown:
					if (!Keyboard.Equals(id)) break;
					if (e.keyCode == KeyCode.Backspace || e.character == '\b')
					{
						if (text.Length > 0) text = text.Substring(0, text.Length - 1);
						e.Use();
					}
					else if (e.character != '\0' && !char.IsControl(e.character))
					{
						if (maxLength < 0 || text.Length < maxLength) text += e.character;
						e.Use();
					}
					break;
			}
			Record("textfield", absolute, text, style, false);
			return text;
		}

		public static void Focus(string name)
		{
			ControlKey id;
			if (string.IsNullOrEmpty(name))
			{
				Keyboard = null;
				pendingFocus = null;
			}
			else if (named.TryGetValue(name, out id)) Keyboard = id;
			else pendingFocus = name;
		}

		public static string FocusedName()
		{
			if (Keyboard == null) return "";
			foreach (KeyValuePair<string, ControlKey> kv in named)
			{
				if (kv.Value.Equals(Keyboard.Value)) return kv.Key;
			}
			return "";
		}

		#endregion

		#region Groups and windows

		public static void PushGroup(Rect absolute)
		{
			Pass.Groups.Add(new ClipGroup { Origin = new Vector2(absolute.x, absolute.y), Clip = Intersect(Group.Clip, absolute) });
		}

		public static void PopGroup()
		{
			if (Pass.Groups.Count > 1) Pass.Groups.RemoveAt(Pass.Groups.Count - 1);
		}

		/// <summary>Place in the window order: 0 is the front.</summary>
		private static int FrontIndex(int id)
		{
			int i = windowOrder.IndexOf(id);
			return i < 0 ? int.MaxValue : i;
		}

		public static void BringToFront(int id)
		{
			windowOrder.Remove(id);
			windowOrder.Insert(0, id);
		}

		public static Rect DoWindow(int id, Rect rect, GUI.WindowFunction func, GUIContent title, GUIStyle style, bool layout)
		{
			GuiPass p = Pass;
			style = style ?? GUI.skin.window;
			if (!windowOrder.Contains(id)) windowOrder.Insert(0, id);
			var run = new WindowRun { Id = id, Rect = rect, Entries = p.Target != null ? new List<GuiEntry>() : null };
			p.Windows.RemoveAll(w => w.Id == id);
			p.Windows.Add(run);

			List<ClipGroup> groups = p.Groups;
			List<LayoutGroup> layouts = p.Layouts;
			int scope = p.Scope;
			List<GuiEntry> target = p.Target;
			Rect lastRect = p.LastRect;
			Color color = GUI.color;
			p.Groups = new List<ClipGroup> { groups[0] };
			p.Layouts = new List<LayoutGroup>();
			p.Scope = id;
			p.Counters[id] = 0;
			p.Target = run.Entries;
			PushGroup(rect);
			LayoutGroup root = RootLayout(rect, style.padding);
			p.Layouts.Add(root);
			try
			{
				if (func != null) func(id);
			}
			finally
			{
				if (layout)
				{
					rect.width = Math.Max(rect.width, root.Cross + style.padding.horizontal);
					rect.height = Math.Max(rect.height, root.Cursor + style.padding.vertical);
				}
				run.Rect = rect;
				p.Groups = groups;
				p.Layouts = layouts;
				p.Scope = scope;
				p.Target = target;
				p.LastRect = lastRect;
				if (run.Entries != null)
				{
					Rect shown = Intersect(rect, groups[0].Clip);
					if (shown.width > 0 && shown.height > 0)
					{
						run.Entries.Insert(0, new GuiEntry { Kind = "window", Rect = shown, Text = title.Shown, Color = color, Style = style.name });
					}
				}
			}
			return rect;
		}

		#endregion

		#region Layout

		public static LayoutGroup RootLayout(Rect rect, RectOffset padding)
		{
			return new LayoutGroup
			{
				Kind = LayoutKind.Root, X = rect.x + padding.left, Y = rect.y + padding.top,
				AvailWidth = rect.width - padding.horizontal, AvailHeight = rect.height - padding.vertical, Padding = padding
			};
		}

		private static void ReadOptions(GUILayoutOption[] options, out float? width, out float? height)
		{
			width = null;
			height = null;
			if (options == null) return;
			foreach (GUILayoutOption o in options)
			{
				if (o == null) continue;
				if (o.kind == GUILayoutOption.Kind.Width) width = o.value;
				else height = o.value;
			}
		}

		/// <summary>Takes room in the current layout group: down a vertical group, across a horizontal one. Sizes not given
		/// are the natural ones, except that in a vertical group a control is as wide as the group.</summary>
		private static Rect Place(float? width, float? height, float naturalWidth, float naturalHeight)
		{
			LayoutGroup g = Layout;
			Rect r;
			if (!g.Horizontal)
			{
				float w = width ?? (float.IsInfinity(g.AvailWidth) ? naturalWidth : g.AvailWidth);
				float h = height ?? naturalHeight;
				r = new Rect(g.X, g.Y + g.Cursor, w, h);
				g.Cursor += h;
				g.Cross = Math.Max(g.Cross, width ?? naturalWidth);
			}
			else
			{
				float w = width ?? naturalWidth;
				float h = height ?? naturalHeight;
				r = new Rect(g.X + g.Cursor, g.Y, w, h);
				g.Cursor += w;
				g.Cross = Math.Max(g.Cross, h);
			}
			Pass.LastRect = r;
			return r;
		}

		/// <summary>The rect of a GUILayout control: GUILayout.Width/Height, else the style's fixed size, else the line height
		/// (20, or more for a larger font, more lines or an image) and the text's width.</summary>
		public static Rect LayoutRect(GUIContent content, GUIStyle style, GUILayoutOption[] options)
		{
			style = style ?? GUIStyle.none;
			content = content ?? GUIContent.none;
			float? width, height;
			ReadOptions(options, out width, out height);
			if (width == null && style.fixedWidth > 0) width = style.fixedWidth;
			if (height == null && style.fixedHeight > 0) height = style.fixedHeight;
			LayoutGroup g = Layout;
			float wrapAt = width ?? (g.Horizontal ? float.PositiveInfinity : g.AvailWidth);
			Vector2 natural = style.ContentSize(content, wrapAt);
			if (!string.IsNullOrEmpty(content.text) || content.image == null) natural.y = Math.Max(natural.y, LineHeight);
			return Place(width, height, natural.x, natural.y);
		}

		public static void Space(float pixels)
		{
			LayoutGroup g = Layout;
			g.Cursor += pixels;
		}

		public static void BeginArea(Rect rect, GUIStyle style)
		{
			Rect absolute = ToAbsolute(rect);
			PushGroup(absolute);
			if (style != null)
			{
				NextId();
				Record("box", absolute, "", style, false);
			}
			LayoutGroup area = RootLayout(absolute, style != null ? style.padding : new RectOffset());
			area.Kind = LayoutKind.Area;
			Pass.Layouts.Add(area);
		}

		public static void BeginGroup(bool horizontal, GUIStyle style, GUILayoutOption[] options)
		{
			LayoutGroup parent = Layout;
			float? width, height;
			ReadOptions(options, out width, out height);
			RectOffset padding = style != null ? style.padding : new RectOffset();
			var g = new LayoutGroup { Kind = horizontal ? LayoutKind.Horizontal : LayoutKind.Vertical, Horizontal = horizontal, Width = width, Height = height, Padding = padding };
			Rect room = Room(parent, width, height);
			g.X = room.x + padding.left;
			g.Y = room.y + padding.top;
			g.AvailWidth = room.width - padding.horizontal;
			g.AvailHeight = room.height - padding.vertical;
			Pass.Layouts.Add(g);
		}

		/// <summary>Where a group starts in its parent and the room it has there.</summary>
		private static Rect Room(LayoutGroup parent, float? width, float? height)
		{
			if (!parent.Horizontal)
			{
				return new Rect(parent.X, parent.Y + parent.Cursor, width ?? parent.AvailWidth, height ?? parent.AvailHeight - parent.Cursor);
			}
			return new Rect(parent.X + parent.Cursor, parent.Y, width ?? parent.AvailWidth - parent.Cursor, height ?? parent.AvailHeight);
		}

		public static Vector2 BeginScrollView(Vector2 scroll, GUILayoutOption[] options)
		{
			ControlKey id = NextId();
			LayoutGroup parent = Layout;
			float? width, height;
			ReadOptions(options, out width, out height);
			Rect view = Room(parent, width, height);
			if (float.IsInfinity(view.height) || view.height <= 0) view.height = float.PositiveInfinity;
			Vector2 content;
			if (scrollContent.TryGetValue(id, out content))
			{
				scroll.x = Math.Min(scroll.x, Math.Max(0, content.x - view.width));
				if (!float.IsInfinity(view.height)) scroll.y = Math.Min(scroll.y, Math.Max(0, content.y - view.height));
			}
			scroll.x = Math.Max(0, scroll.x);
			scroll.y = Math.Max(0, scroll.y);
			var g = new LayoutGroup
			{
				Kind = LayoutKind.Scroll, X = view.x - scroll.x, Y = view.y - scroll.y, AvailWidth = view.width,
				AvailHeight = float.PositiveInfinity, Padding = new RectOffset(), View = view, ScrollKey = id
			};
			Pass.Groups.Add(new ClipGroup { Origin = new Vector2(g.X, g.Y), Clip = Intersect(Group.Clip, view) });
			Pass.Layouts.Add(g);
			return scroll;
		}

		/// <summary>Closes the innermost layout group of that kind (and any left open inside it) and gives its room to its parent.</summary>
		public static void EndLayout(LayoutKind kind)
		{
			List<LayoutGroup> layouts = Pass.Layouts;
			int index = layouts.FindLastIndex(l => l.Kind == kind);
			if (index <= 0) return;
			while (layouts.Count > index + 1) EndLayout(layouts[layouts.Count - 1].Kind);
			LayoutGroup g = layouts[index];
			layouts.RemoveAt(index);
			if (kind == LayoutKind.Area)
			{
				PopGroup();
				return;
			}
			LayoutGroup parent = Layout;
			if (kind == LayoutKind.Scroll)
			{
				PopGroup();
				scrollContent[g.ScrollKey] = new Vector2(g.Cross, g.Cursor);
				float viewHeight = float.IsInfinity(g.View.height) ? g.Cursor : g.View.height;
				Place(g.View.width, viewHeight, g.View.width, viewHeight);
				return;
			}
			float contentWidth = g.Horizontal ? g.Cursor : g.Cross;
			float contentHeight = g.Horizontal ? g.Cross : g.Cursor;
			float width = g.Width ?? (!parent.Horizontal && !float.IsInfinity(parent.AvailWidth) ? parent.AvailWidth : contentWidth + g.Padding.horizontal);
			float height = g.Height ?? contentHeight + g.Padding.vertical;
			Place(width, height, g.Width ?? contentWidth + g.Padding.horizontal, height);
		}

		#endregion

		/// <summary>The visible GUITextures and GUITexts of the scene, back to front (by z).</summary>
		public static List<GuiEntry> ElementEntries()
		{
			return Engine.SceneObjects().Where(g => g.activeInHierarchy)
				.SelectMany(g => g.components.OfType<GUIElement>())
				.Where(e => !e.destroyed && e.enabled)
				.OrderBy(e => e.transform.position.z)
				.Select(e => e.Entry()).Where(e => e != null).ToList();
		}
	}
}
