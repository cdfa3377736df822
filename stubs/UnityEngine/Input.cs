// A stand-in for the Unity engine's input, screen, platform and math: plain values that the start sets
// for each frame, and the little geometry that the scripts ask for.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;

namespace UnityEngine
{
	public enum KeyCode { Space, UpArrow, DownArrow, RightArrow, LeftArrow }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer, LinuxEditor, WebGLPlayer }
	public enum DeviceType { Unknown, Handheld, Console, Desktop }

	public struct Touch
	{
		public Vector2 position, deltaPosition;
		public int tapCount;
		public TouchPhase phase;
	}

	public static class Input
	{
		public static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		public static readonly List<Touch> touches = new List<Touch>();
		public static string inputString = string.Empty;

		public static bool GetKey(KeyCode key) => keys.Contains(key);
		public static int touchCount => touches.Count;
		public static Touch GetTouch(int index) => touches[index];
	}

	public static class Screen
	{
		/// <summary>
		/// The screen stays 1280 by 720 unless a caller assigns it; Unity reports the real window's
		/// size.
		/// </summary>
		public static int width = 1280, height = 720;
		public static bool fullScreen;
	}

	public static class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.WindowsPlayer;
		public static string absoluteURL = string.Empty;
		public static bool isEditor => platform is RuntimePlatform.WindowsEditor or RuntimePlatform.OSXEditor or RuntimePlatform.LinuxEditor;

		/// <summary>Stands for the page that hosts the player: the call is logged.</summary>
		public static void ExternalCall(string functionName, params object[] args) =>
			Debug.Log("page: " + functionName + "(" + string.Join(", ", args).Replace("\n", "\\n") + ")");
	}

	public static class SystemInfo
	{
		/// <summary>
		/// Always Desktop in this stub, whatever platform is set to; Unity reports the running
		/// device, such as Handheld on a phone.
		/// </summary>
		public static DeviceType deviceType => DeviceType.Desktop;
		public static string deviceName => Environment.MachineName;
		public static string deviceModel => RuntimeInformation.OSDescription;
	}

	public static class Mathf
	{
		public static float Round(float f) => (float)Math.Round(f);
	}

	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 forward => new Vector3(0, 0, 1);
		public float this[int index] => index == 0 ? x : index == 1 ? y : z;
		public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity => new Quaternion(0, 0, 0, 1);

		// Degrees; as in Unity, z turns first, then x, then y.
		public static Quaternion Euler(float x, float y, float z) => Axis(y, 0, 1, 0) * Axis(x, 1, 0, 0) * Axis(z, 0, 0, 1);

		static Quaternion Axis(float degrees, float ax, float ay, float az)
		{
			float s = (float)Math.Sin(degrees * Math.PI / 360);
			return new Quaternion(ax * s, ay * s, az * s, (float)Math.Cos(degrees * Math.PI / 360));
		}

		public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
			a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
			a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
			a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
	}

	public struct RaycastHit
	{
		public Collider collider;
		public float distance;
	}

	public class Collider : Component { }

	public class BoxCollider : Collider
	{
		public Vector3 center, size = new Vector3(1, 1, 1);
	}

	public class Camera : Behaviour
	{
		/// <summary>
		/// The first Camera on a live object, with no tag checked; Unity's main is the enabled
		/// camera tagged MainCamera.
		/// </summary>
		public static Camera main => EngineLoop.components.OfType<Camera>().FirstOrDefault(c => c.gameObject);

		// A plain ray straight ahead, from the camera moved by the point's offset from the screen's centre (100 pixels a unit).
		public Ray ScreenPointToRay(Vector2 position)
		{
			Vector3 p = transform.position;
			return new Ray(new Vector3(p.x + (position.x - Screen.width / 2f) / 100, p.y + (position.y - Screen.height / 2f) / 100, p.z), Vector3.forward);
		}
	}

	public static class Physics
	{
		/// <summary>The nearest box collider that the ray crosses (boxes taken as unturned).</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit();
			foreach (BoxCollider box in EngineLoop.components.OfType<BoxCollider>().Where(b => b.gameObject))
			{
				// Because enter starts at 0, a ray that begins inside a box hits it at distance 0;
				// Unity's Raycast misses a collider its ray starts inside.
				float enter = 0, exit = float.MaxValue;
				for (int i = 0; i < 3; i++)
				{
					float from = ray.origin[i], step = ray.direction[i];
					float low = box.transform.position[i] + box.center[i] - box.size[i] / 2, high = low + box.size[i];
					if (step == 0)
					{
						if (from < low || from > high) exit = -1;
						continue;
					}
					enter = Math.Max(enter, Math.Min((low - from) / step, (high - from) / step));
					exit = Math.Min(exit, Math.Max((low - from) / step, (high - from) / step));
				}
				if (enter <= exit && (!hitInfo.collider || enter < hitInfo.distance)) hitInfo = new RaycastHit { collider = box, distance = enter };
			}
			return hitInfo.collider;
		}
	}
}
