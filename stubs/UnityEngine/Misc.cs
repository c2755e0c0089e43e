// Stand-in for the Unity engine (UnityEngine): Debug, Camera, Renderer, colliders, Physics (overlaps and trigger enters), LayerMask, Animation, ParticleEmitter, GUI, textures, Android Java calls and attributes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Debug
	{
		public static bool isDebugBuild
		{
			get { return false; }
		}

		public static void Log(object message)
		{
			Console.Out.WriteLine("Debug.Log: " + Text(message));
		}

		public static void LogError(object message)
		{
			Console.Out.WriteLine("Debug.LogError: " + Text(message));
		}

		public static void LogException(Exception exception)
		{
			Console.Out.WriteLine("Debug.LogException: " + exception);
		}

		static string Text(object message)
		{
			return message == null ? "Null" : message.ToString();
		}
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;

		// The first enabled camera tagged "MainCamera".
		public static Camera main
		{
			get
			{
				foreach (GameObject go in World.objects)
				{
					if (go.tag != "MainCamera" || !go.activeInHierarchy)
						continue;
					Camera camera = go.GetComponent<Camera>();
					if (camera != null && camera.enabled)
						return camera;
				}
				return null;
			}
		}

		// Unity 3/4 API.
		public static Camera mainCamera
		{
			get { return main; }
		}

		// Unity 3/4 API.
		public float fov
		{
			get { return fieldOfView; }
			set { fieldOfView = value; }
		}

		// Perspective projection onto the 800x480 screen: pixels from the bottom left, z the depth in world units.
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float aspect = (float)Screen.width / Screen.height;
			float f = 1f / (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			float depth = local.z != 0f ? local.z : 1e-6f;
			float nx = local.x * f / aspect / depth;
			float ny = local.y * f / depth;
			return new Vector3((nx + 1f) * 0.5f * Screen.width, (ny + 1f) * 0.5f * Screen.height, local.z);
		}

		// The ray from the camera through the screen point (WorldToScreenPoint backwards).
		public Ray ScreenPointToRay(Vector3 position)
		{
			float aspect = (float)Screen.width / Screen.height;
			float f = 1f / (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			float nx = position.x / Screen.width * 2f - 1f;
			float ny = position.y / Screen.height * 2f - 1f;
			return new Ray(transform.position, transform.rotation * new Vector3(nx * aspect / f, ny / f, 1f));
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public bool useLightProbes;
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		// The stand-in's physics sees every collider as a sphere around its object's position.
		internal virtual float Radius
		{
			get { return 0.5f; }
		}

		internal float WorldRadius
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return Radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
			}
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;

		internal override float Radius
		{
			get { return Math.Max(size.x, Math.Max(size.y, size.z)) * 0.5f; }
		}
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;

		internal override float Radius
		{
			get { return radius; }
		}
	}

	public static class Physics
	{
		// The pairs of colliders (by instance id) that overlapped at the last physics step.
		internal static readonly HashSet<long> touching = new HashSet<long>();

		// One physics step: when two enabled colliders of different objects, one of them a trigger, come to overlap,
		// each object gets OnTriggerEnter with the other's collider.
		internal static void Simulate()
		{
			List<Collider> live = new List<Collider>();
			foreach (GameObject go in World.objects)
			{
				if (!go.activeInHierarchy)
					continue;
				foreach (Component c in go.components)
				{
					Collider collider = c as Collider;
					if (collider != null && collider.enabled && !collider.destroyed)
						live.Add(collider);
				}
			}
			HashSet<long> now = new HashSet<long>();
			for (int i = 0; i < live.Count; i++)
			{
				for (int j = i + 1; j < live.Count; j++)
				{
					Collider a = live[i], b = live[j];
					if (ReferenceEquals(a.go, b.go) || (!a.isTrigger && !b.isTrigger))
						continue;
					if (Vector3.Distance(a.transform.position, b.transform.position) > a.WorldRadius + b.WorldRadius)
						continue;
					long pair = ((long)Math.Min(a.GetInstanceID(), b.GetInstanceID()) << 32) | (uint)Math.Max(a.GetInstanceID(), b.GetInstanceID());
					now.Add(pair);
					if (touching.Contains(pair))
						continue;
					World.SendMessage(a.go, "OnTriggerEnter", b, SendMessageOptions.DontRequireReceiver);
					World.SendMessage(b.go, "OnTriggerEnter", a, SendMessageOptions.DontRequireReceiver);
				}
			}
			touching.Clear();
			touching.UnionWith(now);
		}

		// No physics world: an enabled collider counts as inside when its object's position is within the radius.
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
		{
			List<Collider> found = new List<Collider>();
			foreach (GameObject go in World.objects)
			{
				if (!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0)
					continue;
				foreach (Component c in go.components)
				{
					Collider collider = c as Collider;
					if (collider != null && collider.enabled && Vector3.Distance(go.transform.position, position) <= radius)
						found.Add(collider);
				}
			}
			return found.ToArray();
		}
	}

	public static class LayerMask
	{
		static readonly List<string> layers = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "", "", "" };

		// Built-in layers keep Unity's numbers; the game's own layer names get 8, 9, ... in the order first asked.
		public static int NameToLayer(string layerName)
		{
			int index = layers.IndexOf(layerName);
			if (index >= 0 && layerName != "")
				return index;
			if (layers.Count >= 32)
				return -1;
			layers.Add(layerName);
			return layers.Count - 1;
		}
	}

	public class AnimationClip : Object
	{
	}

	public class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();

		public AnimationClip clip;

		// The art is not there: a clip asked by name is a blank clip of that name.
		public AnimationClip GetClip(string name)
		{
			AnimationClip found;
			if (!clips.TryGetValue(name, out found))
			{
				found = new AnimationClip();
				found.name = name;
				clips[name] = found;
			}
			return found;
		}

		// Nothing is animated: playing succeeds when there is a clip.
		public bool Play()
		{
			return clip != null;
		}
	}

	// Unity 3/4 legacy particles.
	public class ParticleEmitter : Component
	{
		public bool emit = true;

		public void Emit()
		{
		}
	}

	public class Texture : Object
	{
	}

	public class Texture2D : Texture
	{
		readonly Color[] pixels;

		public readonly int width;
		public readonly int height;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, true)
		{
		}

		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width;
			this.height = height;
			pixels = new Color[Math.Max(0, width * height)];
		}

		public void SetPixel(int x, int y, Color color)
		{
			if (x >= 0 && y >= 0 && x < width && y < height)
				pixels[y * width + x] = color;
		}

		public void Apply()
		{
		}
	}

	public enum TextureFormat
	{
		ARGB32 = 5
	}

	// Immediate-mode GUI: nothing is drawn and nothing is clicked.
	public static class GUI
	{
		public static bool Button(Rect position, string text)
		{
			return false;
		}

		public static string TextField(Rect position, string text)
		{
			return text;
		}

		public static string TextField(Rect position, string text, int maxLength)
		{
			return text;
		}

		public static string TextArea(Rect position, string text)
		{
			return text;
		}

		public static bool Toggle(Rect position, bool value, string text)
		{
			return value;
		}

		public static void DrawTexture(Rect position, Texture image)
		{
		}
	}

	// The device's Java side: a call is accepted and does nothing.
	public class AndroidJavaObject
	{
		public AndroidJavaObject(string className, params object[] args)
		{
		}

		public void CallStatic(string methodName, params object[] args)
		{
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className)
		{
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute
	{
	}
}
