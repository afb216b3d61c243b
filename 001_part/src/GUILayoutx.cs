/*
 * Provides an IMGUI selection list for use inside OnGUI. Each call reserves one layout rect per
 * entry; a single click selects that entry, a double click runs the callback with its index, and
 * Repaint draws it. The possibly changed index is returned, so the caller must store it for the
 * next call. Overloads fill in the style, "textarea" for GUIContent entries and "List Item" for
 * strings, looked up by name in the current skin.
 */
using UnityEngine;

public class GUILayoutx {
	public delegate void DoubleClickCallback (int index);
	
	public static int SelectionList(int selected, GUIContent[] list) {
		return SelectionList(selected, list, "textarea", null);
	}
	public static int SelectionList(int selected, GUIContent[] list, GUIStyle elementStyle) {
		return SelectionList(selected, list, elementStyle, null);
	}
	public static int SelectionList(int selected, GUIContent[] list, DoubleClickCallback callback) {
		return SelectionList(selected, list, "textarea", callback);
	}
	public static int SelectionList(int selected, GUIContent[] list, GUIStyle elementStyle, DoubleClickCallback callback) {
		for (int i = 0; i < list.Length; i++) {
			// GetRect runs for every entry in every event, so the layout and repaint passes see
			// the same rects.
			Rect r = GUILayoutUtility.GetRect(list[i], elementStyle);
			bool isOver = r.Contains(Event.current.mousePosition);
			if (isOver && (Event.current.type == EventType.MouseDown) && (Event.current.clickCount == 1)) {
				selected = i;
				// Use marks the event as consumed, so later entries and other controls skip it.
				// The first press of a double click still selects, since its clickCount is 1.
				Event.current.Use();
			}
			else if (isOver && callback != null && (Event.current.type == EventType.MouseDown) && (Event.current.clickCount == 2)) {
				callback(i);
				Event.current.Use();
			}
			else if (Event.current.type == EventType.Repaint) {
				if(i == selected) {
					// The selected entry is drawn as hovered whether or not the pointer is over
					// it.
					elementStyle.Draw(r, list[i], true, i == selected, false, false);
				}else{
					elementStyle.Draw(r, list[i], isOver, i == selected, false, false);
				}
			}
		}
		return selected;
	}
	
	public static int SelectionList(int selected, string[] list) {
		return SelectionList(selected, list, "List Item", null);
	}
	public static int SelectionList(int selected, string[] list, GUIStyle elementStyle) {
		return SelectionList(selected, list, elementStyle, null);
	}
	public static int SelectionList(int selected, string[] list, DoubleClickCallback callback) {
		return SelectionList(selected, list, "List Item", callback);
	}
	public static int SelectionList(int selected, string[] list, GUIStyle elementStyle, DoubleClickCallback callback) {
		for (int i = 0; i < list.Length; i++) {
			Rect r = GUILayoutUtility.GetRect(new GUIContent(list[i]), elementStyle);
			bool isOver = r.Contains(Event.current.mousePosition);
			if (isOver && (Event.current.type == EventType.MouseDown) && (Event.current.clickCount == 1)) {
				selected = i;
				Event.current.Use();
			}
			else if (isOver && callback != null && (Event.current.type == EventType.MouseDown) && (Event.current.clickCount == 2)) {
				callback(i);
				Event.current.Use();
			}
			else if (Event.current.type == EventType.Repaint) {
				elementStyle.Draw(r, list[i], isOver, i == selected, false, false);
			}
		}
		return selected;
	}
}
