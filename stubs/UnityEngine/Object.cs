// A stand-in for the Unity engine: objects, components, messages, coroutines and the player loop,
// doing the least that lets the scripts run and show what they do.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }
		internal bool destroyed;

		// As in Unity, a destroyed object is false and equals null.
		public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
		public static bool operator ==(Object a, Object b) => a ? ReferenceEquals(a, b) : !b;
		public static bool operator !=(Object a, Object b) => !(a == b);

		/// <summary>
		/// This marks only this object, and at once; Unity destroys at the end of the frame and
		/// takes the object's components with it.
		/// </summary>
		public static void DestroyObject(Object obj) => obj.destroyed = true;
	}

	public sealed class GameObject : Object
	{
		public readonly Transform transform;
		readonly List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			EngineLoop.objects.Add(this);
			transform = AddComponent<Transform>();
		}

		public static GameObject Find(string name) => EngineLoop.objects.FirstOrDefault(o => o && o.name == name);

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T { gameObject = this };
			components.Add(component);
			EngineLoop.components.Add(component);
			return component;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		/// <summary>Calls the method on every MonoBehaviour of the object; one that returns IEnumerator starts as a coroutine.</summary>
		public void SendMessage(string methodName, object value = null)
		{
			bool received = false;
			foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList())
			{
				MethodInfo method = behaviour.GetType().GetMethod(methodName, EngineLoop.Flags);
				if (method == null) continue;
				received = true;
				EngineLoop.Invoke(behaviour, method, method.GetParameters().Length == 0 ? null : new[] { value });
			}
			if (!received) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// This is never read: Update and OnGUI still run on a disabled script, unlike Unity, which
		/// stops calling them.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public Coroutine StartCoroutine(IEnumerator routine) => EngineLoop.Start(routine);
		public void StopCoroutine(Coroutine routine) => routine.done = true;
		public static void print(object message) => Debug.Log(message);
	}

	public class Transform : Component, IEnumerable
	{
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
		Transform parentTransform;
		readonly List<Transform> children = new List<Transform>();

		public Transform parent
		{
			get => parentTransform;
			set { parentTransform?.children.Remove(this); parentTransform = value; value?.children.Add(this); }
		}

		/// <summary>
		/// This matches a direct child's name only; Unity also takes a path such as "a/b".
		/// </summary>
		public Transform FindChild(string name) => children.FirstOrDefault(c => c.name == name);
		public void Rotate(float xAngle, float yAngle, float zAngle) => rotation = rotation * Quaternion.Euler(xAngle, yAngle, zAngle);
		public IEnumerator GetEnumerator() => children.GetEnumerator();
	}

	public sealed class Coroutine
	{
		internal IEnumerator routine;
		internal object wait;
		internal int frame;
		internal float resumeAt;
		internal bool done;
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) => this.seconds = seconds;
	}

	public sealed class WaitForEndOfFrame { }

	public static class Time
	{
		public static float time;
		/// <summary>
		/// This is a fixed step for every frame; Unity measures each frame's real duration.
		/// </summary>
		public static float deltaTime = 0.02f;
		public static int frameCount;
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
		public static void LogError(object message) => Console.WriteLine("Error: " + message);
	}

	/// <summary>
	/// The player loop: PlayFrame plays one frame, in simulated time. Reset empties the world for a new scene.
	/// </summary>
	public static class EngineLoop
	{
		internal const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Component> components = new List<Component>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();

		public static bool waiting => coroutines.Count > 0;

		public static void Reset()
		{
			objects.Clear();
			components.Clear();
			coroutines.Clear();
			Time.time = 0;
			Time.frameCount = 0;
			Animation.started = null;
		}

		public static void PlayFrame()
		{
			List<MonoBehaviour> live = components.OfType<MonoBehaviour>().Where(b => b.gameObject).ToList();
			// Awake waits for the next frame here; Unity calls it when the component is added.
			foreach (MonoBehaviour b in live.Where(b => !b.awoken).ToList()) { b.awoken = true; Call(b, "Awake"); }
			foreach (MonoBehaviour b in live.Where(b => !b.started).ToList()) { b.started = true; Call(b, "Start"); }
			foreach (MonoBehaviour b in live) Call(b, "Update");
			foreach (Animation a in components.OfType<Animation>()) a.Advance(Time.deltaTime);
			Resume(false);
			GUI.texts.Clear();
			foreach (MonoBehaviour b in live) Call(b, "OnGUI");
			Resume(true);
			Time.frameCount++;
			Time.time += Time.deltaTime;
		}

		static void Call(MonoBehaviour b, string method)
		{
			MethodInfo m = b.GetType().GetMethod(method, Flags, Type.EmptyTypes);
			if (m != null) Invoke(b, m, null);
		}

		internal static void Invoke(MonoBehaviour b, MethodInfo method, object[] args)
		{
			try
			{
				if (method.Invoke(b, args) is IEnumerator routine) b.StartCoroutine(routine);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogError(e.InnerException);
			}
		}

		internal static Coroutine Start(IEnumerator routine)
		{
			Coroutine c = new Coroutine { routine = routine };
			Step(c);
			if (!c.done) coroutines.Add(c);
			return c;
		}

		// Runs the coroutine to its next yield; an exception is logged and ends that coroutine alone.
		static void Step(Coroutine c)
		{
			try
			{
				c.done = !c.routine.MoveNext();
				c.wait = c.done ? null : c.routine.Current;
				c.frame = Time.frameCount;
				if (c.wait is WaitForSeconds w) c.resumeAt = Time.time + w.seconds;
			}
			catch (Exception e)
			{
				Debug.LogError(e);
				c.done = true;
			}
		}

		static void Resume(bool endOfFrame)
		{
			// Coroutines go on after their script's object is destroyed; Unity stops them with it.
			foreach (Coroutine c in coroutines.ToList())
			{
				if ((c.wait is WaitForEndOfFrame) != endOfFrame) continue;
				if (!c.done && (endOfFrame || c.frame < Time.frameCount && (c.wait is WaitForSeconds ? Time.time >= c.resumeAt : !(c.wait is Coroutine other) || other.done)))
					Step(c);
			}
			coroutines.RemoveAll(c => c.done);
		}
	}
}
