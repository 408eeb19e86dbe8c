// Plain stand-in for Unity's engine: immediate-mode GUI (GUI, GUIStyle, GUISkin) recording what a
// pass draws, GUITexture, the input device (Input, Touch, KeyCode) fed by the host, and Screen.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public class GUIStyleState
	{
		public Color textColor = Color.black;
	}

	public class GUIStyle
	{
		public string name = "";
		public int fontSize;
		public TextAnchor alignment;
		public GUIStyleState normal = new GUIStyleState();
		public GUIStyle() { }
	}

	public class GUISkin : Object
	{
		public GUIStyle button = new GUIStyle { name = "button" };
		public GUIStyle[] customStyles = new GUIStyle[0];
	}

	public static class GUI
	{
		/// <summary>Host: one label, button or toggle of an OnGUI pass; Rect absolute, GUI coordinates (top left).</summary>
		public class Item
		{
			public string Kind;
			public string Text;
			public Rect Rect;
			public bool On;
			public override string ToString() => Kind + " " + Text + " " + Rect + (Kind == "toggle" ? (On ? " on" : " off") : "");
		}
		public delegate void WindowFunction(int id);

		/// <summary>Host: what the last completed OnGUI pass drew.</summary>
		public static List<Item> Drawn = new List<Item>();
		static List<Item> pass = new List<Item>();
		static Vector2 offset;
		static Rect clip;
		static readonly Stack<(Vector2, Rect)> saved = new Stack<(Vector2, Rect)>();

		public static Color color = Color.white;
		public static bool enabled = true;

		internal static void BeginPass()
		{
			pass = new List<Item>();
			offset = Vector2.zero;
			clip = new Rect(0, 0, Screen.width, Screen.height);
			saved.Clear();
		}
		internal static void EndPass() { Drawn = pass; saved.Clear(); }

		static Rect Abs(Rect r) => new Rect(r.x + offset.x, r.y + offset.y, r.width, r.height);
		static bool Visible(Rect a) => a.xMin <= clip.xMax && a.xMax >= clip.xMin && a.yMin <= clip.yMax && a.yMax >= clip.yMin;
		static Rect Intersect(Rect a, Rect b) => Rect.MinMaxRect(Math.Max(a.xMin, b.xMin), Math.Max(a.yMin, b.yMin), Math.Max(Math.Max(a.xMin, b.xMin), Math.Min(a.xMax, b.xMax)), Math.Max(Math.Max(a.yMin, b.yMin), Math.Min(a.yMax, b.yMax)));

		/// <summary>This frame's tap (touch began, or mouse down) in GUI coordinates, if any.</summary>
		static bool Tap(out Vector2 p)
		{
			p = default;
			if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began) p = Input.GetTouch(0).position;
			else if (Input.GetMouseButtonDown(0)) p = Input.mousePosition;
			else return false;
			p = new Vector2(p.x, Screen.height - p.y);
			return true;
		}
		static bool Pressed(Rect a) => enabled && Tap(out Vector2 p) && a.Contains(p) && clip.Contains(p);
		static void Record(string kind, string text, Rect a, bool on)
		{
			if (Visible(a)) pass.Add(new Item { Kind = kind, Text = text ?? "", Rect = a, On = on });
		}
		static string Name(string text, GUIStyle style) => !string.IsNullOrEmpty(text) ? text : style != null ? style.name : "";

		public static void Label(Rect position, string text, GUIStyle style) => Record("label", text, Abs(position), false);
		/// <summary>
		/// Draws and records nothing here, whereas Unity draws the texture in the rect.
		/// </summary>
		public static void DrawTexture(Rect position, Texture image) { }

		/// <summary>
		/// Returns true on the frame a touch begins or the mouse goes down inside the rect. Unity's
		/// GUI.Button reports the click when the mouse is released over it.
		/// </summary>
		public static bool Button(Rect position, string text, GUIStyle style)
		{
			Rect a = Abs(position);
			Record("button", Name(text, style), a, false);
			return Pressed(a);
		}

		public static bool Toggle(Rect position, bool value, string text, GUIStyle style)
		{
			Rect a = Abs(position);
			if (Pressed(a)) value = !value;
			Record("toggle", Name(text, style), a, value);
			return value;
		}

		/// <summary>
		/// Draws no frame or title here and returns clientRect unchanged; text and style are
		/// ignored. Unity draws the window's frame with its title text.
		/// </summary>
		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text, GUIStyle style)
		{
			saved.Push((offset, clip));
			offset = clientRect.position;
			clip = Intersect(new Rect(0, 0, Screen.width, Screen.height), clientRect);
			try { func(id); }
			finally { (offset, clip) = saved.Pop(); }
			return clientRect;
		}

		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect) => BeginScrollView(position, scrollPosition, viewRect, null, null);
		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, GUIStyle horizontalScrollbar, GUIStyle verticalScrollbar)
		{
			scrollPosition = new Vector2(Mathf.Clamp(scrollPosition.x, 0f, Math.Max(0f, viewRect.width - position.width)),
				Mathf.Clamp(scrollPosition.y, 0f, Math.Max(0f, viewRect.height - position.height)));
			Rect a = Abs(position);
			saved.Push((offset, clip));
			clip = Intersect(clip, a);
			offset = new Vector2(a.x - scrollPosition.x - viewRect.x, a.y - scrollPosition.y - viewRect.y);
			return scrollPosition;
		}
		public static void EndScrollView() { if (saved.Count > 0) (offset, clip) = saved.Pop(); }
	}

	public class GUITexture : Behaviour
	{
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Rect pixelInset;
		public Texture texture;
		/// <summary>Host: the screen rect (pixels, origin bottom left) from transform.position (0..1 screen units) plus pixelInset.</summary>
		public Rect ScreenRect
		{
			get
			{
				Vector3 p = transform.position;
				return new Rect(p.x * Screen.width + pixelInset.x, p.y * Screen.height + pixelInset.y, pixelInset.width, pixelInset.height);
			}
		}
		public bool HitTest(Vector3 screenPosition) => enabled && gameObject.activeInHierarchy && ScreenRect.Contains(screenPosition);
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position;
		public Vector2 deltaPosition;
		public TouchPhase phase;
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32
	}

	/// <summary>The device: fed by the host (Touch, MouseDown, KeyDown), each input lasting one frame.</summary>
	public static class Input
	{
		static Touch[] current = new Touch[0];
		static bool mouseDown;
		static Vector3 mousePos;
		static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();

		public static int touchCount => current.Length;
		public static Touch[] touches => (Touch[])current.Clone();
		public static Touch GetTouch(int index) => current[index];
		public static Vector3 mousePosition => mousePos;
		/// <summary>
		/// Only button 0 can ever be down here. Unity reports every mouse button.
		/// </summary>
		public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
		/// <summary>
		/// True only for the one frame after KeyDown, the same as GetKeyDown. Unity's GetKey stays
		/// true for as long as the key is held.
		/// </summary>
		public static bool GetKey(KeyCode key) => keys.Contains(key);
		public static bool GetKeyDown(KeyCode key) => keys.Contains(key);

		/// <summary>Host: the one touch of the next frame (screen pixels, origin bottom left).</summary>
		public static void Touch(Vector2 position, Vector2 deltaPosition, TouchPhase phase) =>
			current = new[] { new Touch { position = position, deltaPosition = deltaPosition, phase = phase } };
		/// <summary>Host: mousePosition = position and GetMouseButtonDown(0) true for the next frame.</summary>
		public static void MouseDown(Vector3 position) { mousePos = position; mouseDown = true; }
		/// <summary>Host: GetKey and GetKeyDown true for the next frame.</summary>
		public static void KeyDown(KeyCode key) => keys.Add(key);

		internal static void EndFrame()
		{
			if (current.Length > 0) current = new Touch[0];
			mouseDown = false;
			keys.Clear();
		}
	}

	public static class Screen
	{
		/// <summary>
		/// A fixed 480 by 800 screen. Unity reports the real display or window size.
		/// </summary>
		public static int width => 480;
		public static int height => 800;
	}
}
