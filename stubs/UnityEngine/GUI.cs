// A stand-in for the Unity engine's immediate-mode GUI: nothing is drawn. Labels keep their text for the frame,
// and the controls answer the frame's mouse-down (Event.current) and typed text (Input.inputString).
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public bool Contains(Vector2 point) => point.x >= x && point.x < x + width && point.y >= y && point.y < y + height;
	}

	public class RectOffset { public int top; }

	public class GUIStyle
	{
		public int fontSize;
		public float fixedWidth, fixedHeight;
		public RectOffset overflow = new RectOffset();
	}

	public class GUISkin : Object
	{
		public GUIStyle label = new GUIStyle(), button = new GUIStyle(), textField = new GUIStyle(), horizontalSliderThumb = new GUIStyle();
	}

	public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }

	public enum EventType { MouseDown = 0, Repaint = 7, Used = 12, mouseDown = 0 }

	/// <summary>The frame's input event, set by the start: a mouse-down, else a repaint.</summary>
	public class Event
	{
		/// <summary>
		/// Never null in this stub, unlike Unity, where Event.current is null outside OnGUI.
		/// </summary>
		public static Event current = new Event();
		public EventType type = EventType.Repaint;
		public Vector2 mousePosition;
		public int clickCount;
		public bool isMouse => type == EventType.MouseDown;
		public void Use() => type = EventType.Used;
	}

	public static class GUI
	{
		public static GUISkin skin = new GUISkin();
		/// <summary>The text of the labels drawn this frame.</summary>
		public static readonly List<string> texts = new List<string>();
		static readonly Stack<Vector2> origins = new Stack<Vector2>();
		static Vector2 origin;
		static Rect? focused;

		static Rect OnScreen(Rect position) => new Rect(position.x + origin.x, position.y + origin.y, position.width, position.height);

		// True, and the event used, when the frame's mouse-down lands inside the control.
		static bool Pressed(Rect position)
		{
			if (Event.current.type != EventType.MouseDown || !OnScreen(position).Contains(Event.current.mousePosition)) return false;
			Event.current.Use();
			return true;
		}

		public static void Label(Rect position, string text, GUIStyle style = null) => texts.Add(text);
		/// <summary>
		/// Returns true as soon as the mouse goes down inside the button, while Unity's GUI.Button
		/// returns true only when the mouse is released over it.
		/// </summary>
		public static bool Button(Rect position, string text) => Pressed(position);
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend) { }

		public static string TextField(Rect position, string text, int maxLength)
		{
			text ??= string.Empty;
			if (Pressed(position)) focused = OnScreen(position);
			if (focused.Equals(OnScreen(position))) text += Input.inputString;
			return text.Length > maxLength ? text.Substring(0, maxLength) : text;
		}

		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
		{
			Rect onScreen = OnScreen(position);
			float x = Event.current.mousePosition.x;
			return Pressed(position) ? leftValue + (x - onScreen.x) / onScreen.width * (rightValue - leftValue) : value;
		}

		public static void BeginGroup(Rect position)
		{
			origins.Push(origin);
			origin = new Vector2(origin.x + position.x, origin.y + position.y);
		}

		public static void EndGroup() => origin = origins.Pop();
	}

	public static class GUILayout
	{
		public static void Label(string text) => GUI.texts.Add(text);
		public static void BeginArea(Rect screenRect) => GUI.BeginGroup(screenRect);
		public static void EndArea() => GUI.EndGroup();
	}
}
