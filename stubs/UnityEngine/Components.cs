// Stand-in for the engine (Unity): the built-in components that the scripts use. Nothing is drawn or heard;
// each keeps what it is told.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public Color backgroundColor;
		public static Camera main => Host.objects.Where(o => o.tag == "MainCamera" && o.activeInHierarchy)
			.Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
	}

	public class Animator : Behaviour
	{
		public readonly List<string> triggers = new List<string>();
		public readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		// Host side: what the scene's animation clips do to the objects when a trigger fires.
		public readonly Dictionary<string, Action> clips = new Dictionary<string, Action>();

		public void SetTrigger(string name)
		{
			triggers.Add(name);
			if (clips.TryGetValue(name, out var clip)) clip();
		}

		public void SetBool(string name, bool value) => bools[name] = value;
	}

	public class AudioClip : Object { }
	public class Sprite : Object { }
	public class Font : Object { }
	public class SpriteRenderer : Behaviour { }
	public enum FontStyle { Normal, Bold }
	public enum TextAnchor { UpperLeft, MiddleCenter }

	// A disabled source plays nothing, as in the engine.
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public float time;
		public readonly List<AudioClip> played = new List<AudioClip>();
		public void Play() { if (enabled) played.Add(clip); }
		public void PlayOneShot(AudioClip clip) { if (enabled) played.Add(clip); }
	}

	public class Texture2D : Object
	{
		Color32[] pixels;
		public Texture2D(int width, int height) { pixels = new Color32[width * height]; }

		public Color[] GetPixels() => pixels.Select(p => (Color)p).ToArray();
		public void SetPixels(Color[] colors) => pixels = colors.Select(c => (Color32)c).ToArray();
		public Color32[] GetPixels32() => (Color32[])pixels.Clone();
		public void SetPixels32(Color32[] colors) => pixels = (Color32[])colors.Clone();
		public void Apply() { } // no renderer to upload to: the pixels are read from memory
	}

	public enum RigidbodyConstraints2D { None = 0, FreezeRotation = 4 }

	// Its velocity moves its object each frame; there is no collision solving.
	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float angularVelocity;
		public RigidbodyConstraints2D constraints;

		internal void Move(float seconds)
		{
			transform.position = transform.position + (Vector3)(velocity * seconds);
			if (constraints != RigidbodyConstraints2D.FreezeRotation) transform.Rotate(0, 0, angularVelocity * seconds);
		}
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger;
	}

	public class BoxCollider2D : Collider2D { }
	public class CircleCollider2D : Collider2D { }

	public class Collision2D
	{
		internal Collision2D(GameObject other) { gameObject = other; }
		public GameObject gameObject { get; }
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
		public Vector2 point;
		public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
	}

	public static class Physics2D
	{
		// Plain: the first active, enabled collider whose object lies within the swept circle.
		public static RaycastHit2D CircleCast(Vector2 origin, float radius, Vector2 direction, float distance)
		{
			var hit = Host.Active<Collider2D>().FirstOrDefault(c => c.enabled && ((Vector2)(c.transform.position - origin)).magnitude <= radius + distance * direction.magnitude);
			return new RaycastHit2D { collider = hit, point = hit == null ? Vector2.zero : (Vector2)hit.transform.position };
		}
	}
}
