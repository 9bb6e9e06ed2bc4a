// Stand-in for the Unity engine (UnityEngine): cameras, renderers, lights, textures, GUI
// textures, animators, audio and particles, as state only. Nothing is drawn or heard; a
// perspective camera maps between the world and the screen.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60;

		/// <summary>The first enabled camera tagged MainCamera.</summary>
		public static Camera main => Host.Active ().Where (g => g.tag == "MainCamera").Select (g => g.GetComponent<Camera> ()).FirstOrDefault (c => c && c.enabled);

		float Focal => Screen.height / 2f / (float)Math.Tan (fieldOfView * Mathf.Deg2Rad / 2);

		public Vector3 WorldToScreenPoint (Vector3 position)
		{
			Vector3 local = Quaternion.Inverse (transform.rotation) * (position - transform.position);
			return new Vector3 (Screen.width / 2f + local.x * Focal / local.z, Screen.height / 2f + local.y * Focal / local.z, local.z);
		}

		public Vector3 ScreenToWorldPoint (Vector3 position)
		{
			Vector3 local = new Vector3 ((position.x - Screen.width / 2f) * position.z / Focal, (position.y - Screen.height / 2f) * position.z / Focal, position.z);
			return transform.position + transform.rotation * local;
		}

		public Ray ScreenPointToRay (Vector3 position) => new Ray (transform.position, ScreenToWorldPoint (new Vector3 (position.x, position.y, 1)) - transform.position);
	}

	public class Shader : Object { }

	public class Material : Object
	{
		internal readonly Dictionary<string, object> values = new Dictionary<string, object> ();
		public Material () { }
		public Material (Material source)
		{
			name = source.name;
			foreach (var v in source.values) values [v.Key] = v.Value;
		}
		public void SetColor (string property, Color color) => values [property] = color;
		public void SetFloat (string property, float value) => values [property] = value;
		public float GetFloat (string property) => values.TryGetValue (property, out object v) ? (float)v : 0;
	}

	public class Renderer : Component
	{
		Material own;
		public bool enabled { get; set; } = true;
		public int sortingOrder;
		public Material sharedMaterial { get; set; }
		/// <summary>The renderer's own copy of its material, made on first use.</summary>
		public Material material {
			get {
				if (own == null) own = sharedMaterial = sharedMaterial == null ? new Material () : new Material (sharedMaterial);
				return own;
			}
			set => own = sharedMaterial = value;
		}
		internal override void Cloned () => own = null;
	}

	public class MeshRenderer : Renderer { }

	public class TrailRenderer : Renderer
	{
		public float startWidth = 1, endWidth = 1;
	}

	public class Light : Behaviour { }

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D (int width, int height) { this.width = width; this.height = height; }

		/// <summary>Reads the size from a PNG header; anything else gives the engine's 8 x 8 stand-in picture.</summary>
		internal static Texture2D FromPng (byte[] data)
		{
			bool png = data.Length >= 24 && data [1] == 'P' && data [2] == 'N' && data [3] == 'G';
			int Read (int at) => data [at] << 24 | data [at + 1] << 16 | data [at + 2] << 8 | data [at + 3];
			return png ? new Texture2D (Read (16), Read (20)) : new Texture2D (8, 8);
		}
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		/// <summary>
		/// The rect and pivot are ignored here; Unity keeps them as the sprite's rect and pivot.
		/// </summary>
		public static Sprite Create (Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, name = texture.name };
	}

	/// <summary>A picture placed in viewport coordinates by its transform, offset by pixelInset.</summary>
	public class GUITexture : Behaviour
	{
		public Texture texture;
		public Rect pixelInset;
		public Rect GetScreenRect ()
		{
			Vector3 p = transform.position;
			return new Rect (p.x * Screen.width + pixelInset.x, p.y * Screen.height + pixelInset.y, pixelInset.width, pixelInset.height);
		}
	}

	public class GUIText : Behaviour
	{
		public string text = "";
	}

	public class TextMesh : Component
	{
		public string text = "";
	}

	/// <summary>Keeps its integer parameters; plays nothing.</summary>
	public class Animator : Behaviour
	{
		Dictionary<string, int> ints = new Dictionary<string, int> ();
		public void SetInteger (string name, int value) => ints [name] = value;
		public int GetInteger (string name) => ints.TryGetValue (name, out int v) ? v : 0;
		internal override void Cloned () => ints = new Dictionary<string, int> (ints);
	}

	public enum AudioRolloffMode { Logarithmic }

	public class AudioClip : Object
	{
		public float length = 1;
	}

	/// <summary>Play marks the source playing for its clip's length.</summary>
	public class AudioSource : Behaviour
	{
		float endsAt = -1;
		public AudioClip clip;
		public float volume = 1, pitch = 1, minDistance = 1, maxDistance = 500;
		public bool loop, ignoreListenerVolume;
		public AudioRolloffMode rolloffMode;
		public bool isPlaying => clip != null && (loop ? endsAt >= 0 : Time.time < endsAt);
		/// <summary>
		/// Pitch plays no part here; in Unity a pitch of 2 ends a clip of length 1 after about 0.5
		/// seconds.
		/// </summary>
		public void Play () => endsAt = Time.time + (clip != null ? clip.length : 0);
		internal override void Cloned () => endsAt = -1;

		/// <summary>
		/// Only logs; Unity creates a temporary object with an AudioSource at the point and plays
		/// the clip there.
		/// </summary>
		public static void PlayClipAtPoint (AudioClip clip, Vector3 position) => Debug.Log ("PlayClipAtPoint " + (clip ? clip.name : "null") + " at " + position);
	}

	/// <summary>Particles are emitted at the system's position, then age and move each frame.</summary>
	public class ParticleSystem : Component
	{
		public struct Particle
		{
			public Vector3 position, velocity;
			public float startLifetime, lifetime, size;
			public Color color;
		}

		List<Particle> particles = new List<Particle> ();
		float lastFrame;
		public float startLifetime = 5;

		public int particleCount { get { Age (); return particles.Count; } }

		public void Emit (int count)
		{
			Age ();
			// Each new particle starts white, with zero velocity and size 1, so it stays where it
			// was emitted; Unity sets these from the system's start settings and shape.
			for (int i = 0; i < count; i++)
				particles.Add (new Particle { position = transform.position, startLifetime = startLifetime, lifetime = startLifetime, size = 1, color = Color.white });
		}

		public int GetParticles (Particle[] into)
		{
			Age ();
			int n = Math.Min (into.Length, particles.Count);
			particles.CopyTo (0, into, 0, n);
			return n;
		}

		public void SetParticles (Particle[] from, int size) => particles = from.Take (size).ToList ();

		void Age ()
		{
			float dt = Time.time - lastFrame;
			lastFrame = Time.time;
			if (dt <= 0) return;
			particles = particles.Select (p => { p.lifetime -= dt; p.position += p.velocity * dt; return p; }).Where (p => p.lifetime > 0).ToList ();
		}

		internal override void Cloned ()
		{
			particles = new List<Particle> ();
			lastFrame = Time.time;
		}
	}
}
