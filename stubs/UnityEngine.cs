// Stand-in for the Unity 4 engine, which is not rebuilt here: only the members that the scripts in
// src/ call, each behaving as Unity's does, with no rendering, physics or transform maths
// (position and localPosition are one value). StandIn.Engine is the host's part that the player
// and the tests drive: scenes, frames, input and what the GUI drew.
using System;
using System.Buffers.Binary;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using StandIn;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		public string name { get; set; }
		static bool dead(Object o) => (object)o == null || o.destroyed;
		public static implicit operator bool(Object o) => !dead(o);
		public static bool operator ==(Object a, Object b) => dead(a) || dead(b) ? dead(a) && dead(b) : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => o is Object other && this == other;
		public override int GetHashCode() => base.GetHashCode();
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public Renderer renderer => gameObject.renderer;
		public Component GetComponent(Type type) => gameObject.GetComponent(type);
	}

	public class MonoBehaviour : Component
	{
		/// <summary>
		/// Returns nothing, unlike Unity, which returns a Coroutine; the routine runs to its first
		/// yield at once, and Engine.Step takes its later steps.
		/// </summary>
		public void StartCoroutine(IEnumerator routine) => Engine.Run(this, routine);
		public static void print(object message) => Debug.Log(message);
	}

	public class Transform : Component
	{
		public Vector3 position { get; set; }
		public Vector3 localPosition { get => position; set => position = value; }
		public Quaternion rotation { get; set; } = new Quaternion(0, 0, 0, 1);
		public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);
		public Transform parent { get; set; }
		/// <summary>A child by name, shown or hidden.</summary>
		public Transform Find(string name) => Engine.objects.FirstOrDefault(o => o.transform.parent == this && o.name == name)?.transform;
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		public bool activeSelf { get; private set; } = true;
		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public Transform transform => (Transform)components[0];
		public Renderer renderer => (Renderer)GetComponent(typeof(Renderer));

		public GameObject(string name)
		{
			this.name = name;
			AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		/// <summary>
		/// Only sets the flag; Unity also calls OnEnable and OnDisable on the object's scripts,
		/// which this stub never does.
		/// </summary>
		public void SetActive(bool value) => activeSelf = value;
		public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		/// <summary>Only active objects; a name with '/' is a path down the hierarchy.</summary>
		public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.activeInHierarchy && ("/" + Engine.Path(o)).EndsWith("/" + name));
	}

	public class Renderer : Component
	{
		public Material material { get; set; } = new Material();
	}

	public class Material : Object
	{
		public Texture mainTexture { get; set; }
	}

	public class Texture : Object
	{
		public int width { get; internal set; }
		public int height { get; internal set; }
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public class Font : Object
	{
	}

	public class Camera : Component
	{
		public static Camera main { get; } = new Camera();
		/// <summary>
		/// The screen point is ignored and an empty Ray comes back; Camera.main is a fixed camera
		/// on no GameObject, where Unity finds the enabled camera tagged MainCamera.
		/// </summary>
		public Ray ScreenPointToRay(Vector3 position) => new Ray();
	}

	public struct Ray
	{
	}

	public struct RaycastHit
	{
		public Transform transform { get; internal set; }
	}

	public static class Physics
	{
		/// <summary>Hits the object that the reader clicks in this frame, whatever the ray.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance)
		{
			hit = new RaycastHit { transform = Engine.clicked ? Engine.clicked.transform : null };
			return Engine.clicked;
		}
	}

	public enum KeyCode
	{
		Escape = 27
	}

	public static class Input
	{
		/// <summary>
		/// Always zero here, unlike Unity, which gives the pointer's screen position.
		/// </summary>
		public static Vector3 mousePosition => new Vector3(0, 0, 0);
		public static bool GetKeyDown(KeyCode key) => Engine.key == key;
		public static bool GetMouseButtonUp(int button) => button == 0 && Engine.clicked;
	}

	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, Unknown
	}

	public static class Application
	{
		/// <summary>From the current culture (LANG), e.g. fr_FR gives French.</summary>
		public static SystemLanguage systemLanguage => Enum.TryParse(new CultureInfo(CultureInfo.CurrentCulture.TwoLetterISOLanguageName).EnglishName, out SystemLanguage l) ? l : SystemLanguage.Unknown;
		public static void LoadLevel(string name) => Engine.next = name;
		public static void Quit() => Engine.quit = true;
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Kept in memory only, so values last for one run, unlike Unity, which stores them between
		/// runs.
		/// </summary>
		static Dictionary<string, string> values = new Dictionary<string, string>();
		public static string GetString(string key) => values.TryGetValue(key, out string value) ? value : "";
		public static void SetString(string key, string value) => values[key] = value;
	}

	public static class Screen
	{
		/// <summary>
		/// Settable here so tests can pick a size; in Unity, Screen.width and Screen.height are
		/// read-only.
		/// </summary>
		public static int width { get; set; } = 1024;
		public static int height { get; set; } = 768;
	}

	public static class Resources
	{
		/// <summary>From the Resources folder beside the binaries; null when there is no such resource.</summary>
		public static Object Load(string path)
		{
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			string name = Path.GetFileName(path);
			if (File.Exists(file + ".txt"))
			{
				return new TextAsset { name = name, text = File.ReadAllText(file + ".txt") };
			}
			if (File.Exists(file + ".png"))
			{
				byte[] png = File.ReadAllBytes(file + ".png");
				return new Texture { name = name, width = BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(16)), height = BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(20)) };
			}
			return File.Exists(file + ".ttf") ? new Font { name = name } : null;
		}
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}

	public static class Random
	{
		static System.Random random = new System.Random();
		public static int Range(int min, int max) => random.Next(min, max);
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) => this.seconds = seconds;
	}

	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		/// <summary>Degrees, turned about z, then x, then y.</summary>
		public static Quaternion Euler(float x, float y, float z) => EulerAngles(x * MathF.PI / 180, y * MathF.PI / 180, z * MathF.PI / 180);

		/// <summary>Radians, as Euler.</summary>
		public static Quaternion EulerAngles(float x, float y, float z)
		{
			System.Numerics.Quaternion q = System.Numerics.Quaternion.CreateFromYawPitchRoll(y, x, z);
			return new Quaternion(q.X, q.Y, q.Z, q.W);
		}
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b) { this.r = r; this.g = g; this.b = b; a = 1; }
		public static Color black => new Color(0, 0, 0);
	}

	public struct Rect
	{
		/// <summary>
		/// The arguments are dropped, unlike Unity's Rect, which keeps its position and size.
		/// </summary>
		public Rect(float x, float y, float width, float height) { }
	}

	public class RectOffset
	{
		public int left, right, top, bottom;
		public RectOffset(int left, int right, int top, int bottom) { this.left = left; this.right = right; this.top = top; this.bottom = bottom; }
	}

	public class GUIStyle
	{
		public Font font;
		public int fontSize;
		public RectOffset margin = new RectOffset(0, 0, 0, 0), padding = new RectOffset(0, 0, 0, 0);
		public GUIStyle() { }
		public GUIStyle(GUIStyle other) { font = other.font; fontSize = other.fontSize; margin = other.margin; padding = other.padding; }
		/// <summary>
		/// Every name gives a new default style, whereas Unity looks the name up in the current
		/// skin.
		/// </summary>
		public static implicit operator GUIStyle(string styleName) => new GUIStyle();
	}

	public class GUISkin : Object
	{
		public GUIStyle label = new GUIStyle(), button = new GUIStyle(), textField = new GUIStyle();
	}

	public static class GUI
	{
		static GUISkin defaultSkin = new GUISkin(), current;
		/// <summary>Null means the default skin.</summary>
		public static GUISkin skin { get => current ?? defaultSkin; set => current = value; }
		public static Color color { get; set; }
	}

	/// <summary>Draws text only: the labels and buttons of one horizontal group on one line.</summary>
	public static class GUILayout
	{
		static List<string> line;
		static void Draw(string text) => (line ?? Engine.drawn).Add(text.Trim());
		public static void BeginArea(Rect area) { }
		public static void BeginArea(Rect area, string text, GUIStyle style) { }
		public static void EndArea() { }
		public static void FlexibleSpace() { }
		public static void BeginHorizontal() => line = new List<string>();

		public static void EndHorizontal()
		{
			Engine.drawn.Add(string.Join(" ", line.Where(s => s != "")));
			line = null;
		}

		public static void Label(string text) => Draw(text);
		public static bool Button(string text) => Button(text, null);

		/// <summary>True in the frame that the reader presses it.</summary>
		public static bool Button(string text, GUIStyle style)
		{
			Draw("[" + text.Trim() + "]");
			bool pressed = Engine.button == text.Trim();
			if (pressed)
			{
				Engine.button = null;
			}
			return pressed;
		}

		/// <summary>
		/// The text comes back unchanged because no typing reaches it, unlike Unity, which returns
		/// the edited text; it also goes straight into Engine.drawn as its own line, even inside a
		/// horizontal group.
		/// </summary>
		public static string TextField(string text)
		{
			Engine.drawn.Add(text);
			return text;
		}
	}
}

namespace StandIn
{
	using UnityEngine;

	/// <summary>The host's part that Unity plays. One static world: drive it from one thread.</summary>
	public static class Engine
	{
		public const float frame = 1 / 60f;
		public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		public static List<GameObject> objects = new List<GameObject>();
		/// <summary>What OnGUI drew in the last frame, a line an entry.</summary>
		public static List<string> drawn = new List<string>();
		public static double time;
		public static bool quit;
		/// <summary>Input for the next frame.</summary>
		public static KeyCode? key;
		public static GameObject clicked;
		public static string button;
		internal static string next;
		static int frames;
		static HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
		static List<(MonoBehaviour owner, IEnumerator routine, double resume, int frame)> routines = new List<(MonoBehaviour, IEnumerator, double, int)>();

		public static string Path(GameObject o) => o.transform.parent == null ? o.name : Path(o.transform.parent.gameObject) + "/" + o.name;

		/// <summary>Destroys the scene's objects, builds the named scene and wakes its scripts.</summary>
		public static void Load(string scene)
		{
			foreach (GameObject o in objects)
			{
				o.destroyed = true;
				o.components.ForEach(c => c.destroyed = true);
			}
			objects.Clear();
			routines.Clear();
			started.Clear();
			next = null;
			scenes[scene]();
			Call("Awake");
		}

		/// <summary>One frame: Start, the click, Update, coroutines, tweens, OnGUI, then a pending load.</summary>
		public static void Step()
		{
			frames++;
			time += frame;
			foreach (MonoBehaviour b in Behaviours().Where(b => b.gameObject.activeInHierarchy && started.Add(b)))
			{
				Call(b, "Start");
			}
			if (clicked)
			{
				clicked.components.OfType<MonoBehaviour>().ToList().ForEach(b => Call(b, "OnMouseUp"));
			}
			Call("Update");
			foreach (var r in routines.ToList().Where(r => r.frame < frames && r.resume <= time + 1e-6))
			{
				routines.Remove(r);
				if (r.owner.gameObject.activeInHierarchy)
				{
					Run(r.owner, r.routine);
				}
			}
			Holoville.HOTween.HOTween.Update(frame);
			drawn.Clear();
			Call("OnGUI");
			key = null;
			clicked = null;
			button = null;
			if (next != null)
			{
				Load(next);
			}
		}

		public static void Wait(float seconds)
		{
			for (int i = Math.Max(1, (int)Math.Round(seconds / frame)); i > 0 && !quit; i--)
			{
				Step();
			}
		}

		/// <summary>Runs a coroutine up to its next yield.</summary>
		internal static void Run(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine.MoveNext())
			{
				routines.Add((owner, routine, time + ((routine.Current as WaitForSeconds)?.seconds ?? 0), frames));
			}
		}

		static List<MonoBehaviour> Behaviours() => objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

		static void Call(string method) => Behaviours().ForEach(b => Call(b, method));

		static void Call(MonoBehaviour b, string method)
		{
			if (b.gameObject.activeInHierarchy && !b.destroyed)
			{
				b.GetType().GetMethod(method)?.Invoke(b, null);
			}
		}
	}
}
