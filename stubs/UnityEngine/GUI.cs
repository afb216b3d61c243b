// Stand-in for the Unity engine (UnityEngine.dll): immediate-mode GUI. Each frame every OnGUI runs
// for each input event the host queued (a click, typed text, a button press) and then for Repaint,
// each after a Layout event; what Repaint draws is recorded in GUI.drawn. Layout rows
// (GUILayoutUtility.GetRect) are 20 pixels high and as wide as the screen, stacked from the top in
// each OnGUI call.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
	public enum EventType { MouseDown, MouseUp, KeyDown, Repaint, Layout, Used }

	public class Event
	{
		/// <summary>The event the GUI code is handling.</summary>
		public static Event current = new Event();
		public EventType type = EventType.Layout;
		/// <summary>In GUI pixels, from the top left of the screen.</summary>
		public Vector2 mousePosition;
		public int clickCount;
		internal string typed, button;
		public void Use() { type = EventType.Used; }
	}

	public class GUIContent
	{
		public string text;
		public GUIContent(string text) { this.text = text; }
	}

	public class Font : Object { }

	public class GUIStyle
	{
		public string name = string.Empty;
		public Font font;
		public int fontSize;
		/// <summary>A style named in code is looked up in the current skin.</summary>
		public static implicit operator GUIStyle(string name) { return GUI.skin.GetStyle(name); }
		public void Draw(Rect position, GUIContent content, bool isHover, bool isActive, bool on, bool hasKeyboardFocus) { Draw(position, content.text, isHover, isActive, on, hasKeyboardFocus); }
		/// <summary>Records the drawing in GUI.drawn when the event is Repaint, e.g. "box \"Hi\" (0, 0, 80, 20) hover".</summary>
		public void Draw(Rect position, string text, bool isHover, bool isActive, bool on, bool hasKeyboardFocus)
		{
			if (Event.current.type != EventType.Repaint) return;
			GUI.drawn.Add(string.Format(CultureInfo.InvariantCulture, "{0} \"{1}\" ({2}, {3}, {4}, {5}){6}{7}{8}{9}", name, text, position.x, position.y, position.width, position.height,
				isHover ? " hover" : "", isActive ? " active" : "", on ? " on" : "", hasKeyboardFocus ? " focus" : ""));
		}
	}

	public class GUISkin : Object
	{
		public Font font;
		public GUIStyle box = new GUIStyle { name = "box" }, button = new GUIStyle { name = "button" }, label = new GUIStyle { name = "label" },
			textField = new GUIStyle { name = "textfield" }, textArea = new GUIStyle { name = "textarea" };
		public GUIStyle[] customStyles = { new GUIStyle { name = "List Item" } };
		/// <summary>The style of that name (any case); a plain new style when the skin has none.</summary>
		public GUIStyle GetStyle(string styleName)
		{
			return new[] { box, button, label, textField, textArea }.Concat(customStyles).FirstOrDefault(s => string.Equals(s.name, styleName, StringComparison.OrdinalIgnoreCase))
				?? new GUIStyle { name = styleName };
		}
	}

	public static class GUI
	{
		static readonly GUISkin defaultSkin = new GUISkin();
		static readonly List<Event> queued = new List<Event>();
		static GUISkin chosenSkin;
		static int fields, focus = -1;
		internal static int row;

		/// <summary>For the host: what the last frame's Repaint drew, one line a call (see GUIStyle.Draw).</summary>
		public static readonly List<string> drawn = new List<string>();
		/// <summary>Set back to the default skin before each OnGUI call.</summary>
		public static GUISkin skin { get { return chosenSkin ?? defaultSkin; } set { chosenSkin = value; } }

		/// <summary>For the host: a mouse down in the next frame at a point in GUI pixels (from the top left).</summary>
		public static void QueueClick(Vector2 position, int clickCount) { queued.Add(new Event { type = EventType.MouseDown, mousePosition = position, clickCount = clickCount }); }
		/// <summary>For the host: text typed in the next frame into the text field or area clicked last (else the first drawn); '\b' deletes a character.</summary>
		public static void QueueType(string text) { queued.Add(new Event { type = EventType.KeyDown, mousePosition = new Vector2(-1, -1), typed = text }); }
		/// <summary>For the host: the GUI.Button with this label returns true in the next frame.</summary>
		public static void QueueButton(string label) { queued.Add(new Event { type = EventType.MouseUp, mousePosition = new Vector2(-1, -1), button = label }); }

		internal static void Reset() { queued.Clear(); drawn.Clear(); focus = -1; }

		internal static void RunOnGUI(List<MonoBehaviour> scripts)
		{
			drawn.Clear();
			Vector2 pointer = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
			List<Event> events = new List<Event>(queued) { new Event { type = EventType.Repaint, mousePosition = pointer } };
			queued.Clear();
			foreach (Event e in events)
			{
				Pass(scripts, new Event { mousePosition = pointer });
				Pass(scripts, e);
			}
		}

		static void Pass(List<MonoBehaviour> scripts, Event e)
		{
			Event.current = e;
			fields = 0;
			foreach (MonoBehaviour mb in scripts)
			{
				chosenSkin = null;
				row = 0;
				Engine.Message(mb, "OnGUI");
			}
		}

		public static void Box(Rect position, string text, GUIStyle style = null) { Show(position, text, style ?? skin.box, false); }
		public static void Label(Rect position, string text, GUIStyle style = null) { Show(position, text, style ?? skin.label, false); }
		/// <summary>True for a mouse down on it, or for the host's QueueButton of its label.</summary>
		public static bool Button(Rect position, string text, GUIStyle style = null)
		{
			Event e = Event.current;
			bool pressed = e.type == EventType.MouseDown && position.Contains(e.mousePosition) || e.type == EventType.MouseUp && e.button == text;
			if (pressed) e.Use();
			Show(position, text, style ?? skin.button, false);
			return pressed;
		}
		public static string TextField(Rect position, string text, GUIStyle style = null) { return Field(position, text, style ?? skin.textField); }
		public static string TextArea(Rect position, string text, GUIStyle style = null) { return Field(position, text, style ?? skin.textArea); }

		/// <summary>A click on a field gives it the keyboard; typed text goes to that field, or to the first one.</summary>
		static string Field(Rect position, string text, GUIStyle style)
		{
			int id = fields++;
			Event e = Event.current;
			if (e.type == EventType.MouseDown && position.Contains(e.mousePosition)) { focus = id; e.Use(); }
			else if (e.type == EventType.KeyDown && e.typed != null && id == Mathf.Max(focus, 0))
			{
				focus = id;
				foreach (char c in e.typed) text = c != '\b' ? text + c : text.Length > 0 ? text.Substring(0, text.Length - 1) : text;
				e.Use();
			}
			Show(position, text, style, id == focus);
			return text;
		}

		static void Show(Rect position, string text, GUIStyle style, bool focused) { style.Draw(position, text, position.Contains(Event.current.mousePosition), false, false, focused); }
	}

	public static class GUILayoutUtility
	{
		/// <summary>The next row: 20 pixels high, as wide as the screen, below the rows of this OnGUI call.</summary>
		public static Rect GetRect(GUIContent content, GUIStyle style) { return new Rect(0, 20 * GUI.row++, Screen.width, 20); }
	}
}
