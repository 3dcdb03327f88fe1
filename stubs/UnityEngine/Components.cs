// Stand-in for Unity's built-in components and assets (renderers, audio, animation, particles,
// 2D physics bodies and colliders, UI), attributes and empty namespaces: not the real engine; a
// plain stand-in for running the game's scripts off the engine. No rendering or audio output:
// each component keeps the state its members are given; Physics2D.cs moves the bodies.
using System;

namespace UnityEngine
{
	public class Texture : Object { }
	public class Texture2D : Texture
	{
		public Texture2D() { }
		public Texture2D(int width, int height) { }
	}
	public class Sprite : Object { }
	public class AudioClip : Object { }
	public class Material : Object
	{
		public Color color = Color.white;
	}

	public enum TextAnchor { LowerCenter }

	public class Renderer : Component
	{
		public bool enabled = true;
		public int sortingOrder;
		public Material material = new Material();
	}
	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		bool playing, paused;
		public bool isPlaying { get { return playing && !paused; } }
		public void Play() { playing = true; paused = false; }
		public void Stop() { playing = false; paused = false; }
		public void Pause() { paused = playing; }
		public void UnPause() { paused = false; }
		public void PlayOneShot(AudioClip clip) { }
	}

	public class Animator : Behaviour
	{
		readonly System.Collections.Generic.Dictionary<string, int> ints = new System.Collections.Generic.Dictionary<string, int>();
		public void SetInteger(string name, int value) { ints[name] = value; }
		public int GetInteger(string name) { int v; return ints.TryGetValue(name, out v) ? v : 0; }
	}

	public class ParticleSystem : Component
	{
		public bool loop = true;
		public void Play() { }
		public void Stop() { }
	}

	public enum CollisionDetectionMode2D { Continuous = 1 }

	public class Rigidbody2D : Component
	{
		public bool isKinematic;
		public float gravityScale = 1f;
		public float mass = 1f;
		public bool freezeRotation;
		public Vector2 velocity;
		public CollisionDetectionMode2D collisionDetectionMode;
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger;
	}
	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
	}
	public class HingeJoint2D : Behaviour
	{
		public Rigidbody2D connectedBody;
	}

	public class Collision2D
	{
		public Collision2D(GameObject other) { gameObject = other; }
		public GameObject gameObject { get; private set; }
		public Transform transform { get { return gameObject.transform; } }
	}

	// 3D colliders, only for Physics.Raycast.
	public class Collider : Component
	{
		public bool enabled = true;
	}
	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
	}

	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspectorAttribute : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text;
	}
	public class Image : Behaviour
	{
		public bool IsActive() { return isActiveAndEnabled; }
	}
	public class ScrollRect : Behaviour
	{
		public void StopMovement() { }
	}
}

// Imported by the game's files, nothing in them used: a namespace needs one type to exist.
namespace UnityEngine.SocialPlatforms { public interface ISocialPlatform { } }
namespace Boo.Lang.Runtime { public static class RuntimeServices { } }
