// Stand-in for UnityEngine's physics, cameras, input and the components the scripts touch but that draw or
// sound nothing here (no renderer): box colliders for Physics.Raycast and trigger messages, Rigidbody,
// WheelCollider, Camera, Input and Touch, MeshRenderer, Material, textures, Light, AudioSource, ParticleSystem,
// RenderSettings, WWW and the attributes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;

namespace UnityEngine
{
	public class Collider : Behaviour
	{
		public bool isTrigger;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		// World-space bounds of the rotated box.
		internal void Bounds(out Vector3 min, out Vector3 max)
		{
			Quaternion r = transform.rotation;
			Vector3 c = transform.position + r * center, h = size * 0.5f;
			Vector3 ax = r * Vector3.right, ay = r * Vector3.up, az = r * Vector3.forward;
			Vector3 e = new Vector3(
				Math.Abs(ax.x) * h.x + Math.Abs(ay.x) * h.y + Math.Abs(az.x) * h.z,
				Math.Abs(ax.y) * h.x + Math.Abs(ay.y) * h.y + Math.Abs(az.y) * h.z,
				Math.Abs(ax.z) * h.x + Math.Abs(ay.z) * h.y + Math.Abs(az.z) * h.z);
			min = c - e;
			max = c + e;
		}
	}

	public class WheelCollider : Collider
	{
		/// <summary>
		/// Gives the collider's own transform pose, with no suspension travel or wheel spin. Unity
		/// returns the simulated wheel's pose.
		/// </summary>
		public void GetWorldPose(out Vector3 pos, out Quaternion quat) { pos = transform.position; quat = transform.rotation; }
	}

	public class Rigidbody : Component
	{
		public bool isKinematic;
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public float distance;
	}

	public static class Physics
	{
		static readonly HashSet<(BoxCollider, BoxCollider)> touching = new HashSet<(BoxCollider, BoxCollider)>();

		internal static void Clear() { touching.Clear(); }

		static List<BoxCollider> Live()
		{
			return Engine.Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<BoxCollider>()).Where(c => c.enabled && !c.destroyed).ToList();
		}

		public static bool Raycast(Ray ray, out RaycastHit hit) { return Raycast(ray, out hit, float.MaxValue); }

		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
		{
			hit = new RaycastHit();
			float best = maxDistance;
			bool found = false;
			foreach (BoxCollider c in Live())
			{
				// The ray is tested against the axis-aligned box that encloses the rotated
				// collider, so it can hit empty space near a rotated box's corners. Unity tests
				// the oriented box itself.
				c.Bounds(out Vector3 min, out Vector3 max);
				// Because near starts at 0, a ray that begins inside a box hits it at distance 0.
				// Unity's Raycast does not detect a collider that contains the ray's origin.
				float near = 0f, far = best;
				if (!Slab(ray.origin.x, ray.direction.x, min.x, max.x, ref near, ref far)) continue;
				if (!Slab(ray.origin.y, ray.direction.y, min.y, max.y, ref near, ref far)) continue;
				if (!Slab(ray.origin.z, ray.direction.z, min.z, max.z, ref near, ref far)) continue;
				best = near;
				found = true;
				hit = new RaycastHit { collider = c, distance = near, point = ray.origin + ray.direction * near };
			}
			return found;
		}

		static bool Slab(float o, float d, float min, float max, ref float near, ref float far)
		{
			if (Math.Abs(d) < 1e-7f) return o >= min && o <= max;
			float t1 = (min - o) / d, t2 = (max - o) / d;
			if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
			near = Math.Max(near, t1);
			far = Math.Min(far, t2);
			return near <= far;
		}

		static bool Overlap(BoxCollider a, BoxCollider b)
		{
			a.Bounds(out Vector3 amin, out Vector3 amax);
			b.Bounds(out Vector3 bmin, out Vector3 bmax);
			return amin.x <= bmax.x && amax.x >= bmin.x && amin.y <= bmax.y && amax.y >= bmin.y && amin.z <= bmax.z && amax.z >= bmin.z;
		}

		// After each fixed step: OnTriggerEnter and OnTriggerExit for every trigger box that starts or stops
		// overlapping another box, sent to the scripts of both objects.
		internal static void Step()
		{
			List<BoxCollider> live = Live();
			HashSet<(BoxCollider, BoxCollider)> now = new HashSet<(BoxCollider, BoxCollider)>();
			// Pairs form with no regard to Rigidbody components. Unity sends trigger messages only
			// when at least one of the two objects has a Rigidbody.
			foreach (BoxCollider t in live.Where(c => c.isTrigger))
				foreach (BoxCollider o in live.Where(c => !c.isTrigger && c.transform.root != t.transform.root))
					if (Overlap(t, o)) now.Add((t, o));
			foreach ((BoxCollider t, BoxCollider o) in now.Where(p => !touching.Contains(p)).ToList()) Send(t, o, "OnTriggerEnter");
			foreach ((BoxCollider t, BoxCollider o) in touching.Where(p => !now.Contains(p)).ToList())
				if (t.gameObject.activeInHierarchy && o.gameObject.activeInHierarchy && !t.destroyed && !o.destroyed) Send(t, o, "OnTriggerExit");
			touching.Clear();
			touching.UnionWith(now);
		}

		static void Send(BoxCollider t, BoxCollider o, string message)
		{
			foreach ((Collider self, Collider other) in new[] { ((Collider)t, (Collider)o), (o, t) })
				foreach (MonoBehaviour mb in self.gameObject.components.OfType<MonoBehaviour>().ToList())
					if (self.gameObject.activeInHierarchy && other.gameObject.activeInHierarchy && mb.enabled && Engine.FindMethod(mb.GetType(), message, true) != null)
						Engine.Message(mb, message, other);
		}
	}

	public class Camera : Behaviour
	{
		public Color backgroundColor;
		public RenderTexture targetTexture;
		// Half the screen's height in world units, as for an orthographic camera.
		public float orthographicSize = 2.4f;

		public static Camera main
		{
			get { return Engine.Objects.Where(o => o.activeInHierarchy && o.tag == "MainCamera").Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled); }
		}

		float UnitsPerPixel { get { return orthographicSize * 2f / Screen.height; } }

		public Ray ScreenPointToRay(Vector3 pos)
		{
			// Each ray leaves parallel to the camera's forward from an offset point, as for an
			// orthographic camera. Unity casts a perspective camera's rays from its position
			// through the pixel.
			Vector3 origin = transform.position + transform.right * ((pos.x - Screen.width / 2f) * UnitsPerPixel) + transform.up * ((pos.y - Screen.height / 2f) * UnitsPerPixel);
			return new Ray(origin, transform.forward);
		}
		public Ray ScreenPointToRay(Vector2 pos) { return ScreenPointToRay(new Vector3(pos.x, pos.y, 0)); }

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 d = p - transform.position;
			return new Vector3(Screen.width / 2f + Vector3.Dot(d, transform.right) / UnitsPerPixel, Screen.height / 2f + Vector3.Dot(d, transform.up) / UnitsPerPixel, Vector3.Dot(d, transform.forward));
		}

		public void Render() { }
	}

	public enum KeyCode { None, Escape }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public Vector2 deltaPosition;
	}

	public static class Input
	{
		static readonly List<Touch> held = new List<Touch>();
		static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
		public static bool simulateMouseWithTouches;

		internal static void Clear() { held.Clear(); down.Clear(); }

		// What the player's fingers and keys do.
		public static void SetTouch(Vector2 position, Vector2 delta)
		{
			held.Clear();
			held.Add(new Touch { fingerId = 0, position = position, deltaPosition = delta });
		}
		public static void ReleaseTouch() { held.Clear(); }
		public static void PressKey(KeyCode key) { down.Add(key); }

		internal static void EndFrame()
		{
			down.Clear();
			for (int i = 0; i < held.Count; i++) held[i] = new Touch { fingerId = held[i].fingerId, position = held[i].position };
		}

		public static int touchCount { get { return held.Count; } }
		public static Touch[] touches { get { return held.ToArray(); } }
		public static Touch GetTouch(int index) { return held[index]; }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		/// <summary>
		/// True only in the frame the key was pressed, since EndFrame empties the set. Unity's
		/// GetKey stays true every frame the key is held.
		/// </summary>
		public static bool GetKey(KeyCode key) { return down.Contains(key); }
		public static bool GetMouseButton(int button) { return held.Count > 0; }
		public static Vector3 mousePosition { get { return held.Count > 0 ? new Vector3(held[0].position.x, held[0].position.y, 0) : Vector3.zero; } }
	}

	public class Texture : Object { }

	public enum TextureFormat { RGB24 }

	public class Texture2D : Texture
	{
		public int width, height;
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
		public void ReadPixels(Rect source, int destX, int destY) { }
		public void Apply(bool updateMipmaps) { }
	}

	public class RenderTexture : Texture
	{
		public static RenderTexture active;
		public RenderTexture(int width, int height, int depth) { }
	}

	public class Material : Object
	{
		public Texture mainTexture;
	}

	public class MeshRenderer : Component
	{
		public Material material = new Material();
	}

	public class Light : Behaviour { }

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop, mute;
		public float volume = 1f;
		public void Play() { }
		public void Stop() { }
		public void PlayOneShot(AudioClip clip) { }
		public void PlayOneShot(AudioClip clip, float volumeScale) { }
	}

	public class ParticleSystem : Component
	{
		public struct CollisionModule
		{
			public void SetPlane(int index, Transform transform) { }
		}
		public CollisionModule collision { get { return new CollisionModule(); } }
	}

	public enum FogMode { Linear }

	public static class RenderSettings
	{
		public static float ambientIntensity = 1f;
		public static Color ambientSkyColor, fogColor;
		public static bool fog;
		public static FogMode fogMode;
		public static float fogStartDistance, fogEndDistance;
	}

	// A web request. The player's frames run faster than real time, so it is fetched at once, and a coroutine
	// that yields it goes on in the next frame.
	public class WWW : CustomYieldInstruction
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };
		readonly byte[] body;
		public string error { get; private set; }

		public WWW(string url)
		{
			try { body = client.GetByteArrayAsync(url).GetAwaiter().GetResult(); }
			catch (Exception e) { error = e.GetBaseException().Message; }
		}

		public override bool keepWaiting { get { return false; } }
		public string text { get { return System.Text.Encoding.UTF8.GetString(body); } }
		/// <summary>
		/// Always a blank 1 by 1 texture, whatever was fetched. Unity decodes the downloaded image.
		/// </summary>
		public Texture2D texture { get { return new Texture2D(1, 1); } }
	}

	public class SpaceAttribute : Attribute { public SpaceAttribute(int height) { } }
	public class HideInInspector : Attribute { }
}

// CameraTouchOrbit imports this namespace; nothing in it is called.
namespace UnityEngine.UI { internal class Imported { } }
