// Stand-in for the Unity engine's built-in components (Camera, Renderer, AudioSource, Animation,
// Light, GUIText, GUITexture, GUILayer, particles, MeshFilter, Projector, ...): plain data that the
// code sets and reads back. Play marks playing; an animation or sound ends after its clip's length.
// Nothing is rendered or heard.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
	public enum QueueMode { CompleteOthers = 0, PlayNow = 5 }
	public enum AnimationBlendMode { Blend, Additive }
	public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }
	public enum LightType { Spot, Directional, Point }
	public enum AudioRolloffMode { Logarithmic, Linear, Custom }

	public class Renderer : Component
	{
		public bool enabled = true;
		public bool castShadows = true;
		public bool receiveShadows = true;
		public int lightmapIndex = -1;
		public Vector4 lightmapTilingOffset;
		Material[] m_materials = new Material[] { new Material() };

		/// <summary>
		/// In this stub, material and sharedMaterial give the same stored object, while Unity's
		/// material gives the renderer its own copy of the shared material on first read.
		/// </summary>
		public Material material
		{
			get { return m_materials.Length > 0 ? m_materials[0] : null; }
			set { if (m_materials.Length == 0) m_materials = new Material[1]; m_materials[0] = value; }
		}

		public Material sharedMaterial
		{
			get { return material; }
			set { material = value; }
		}

		public Material[] materials
		{
			get { return m_materials; }
			set { m_materials = value ?? new Material[0]; }
		}

		public Material[] sharedMaterials
		{
			get { return m_materials; }
			set { materials = value; }
		}

		/// <summary>
		/// Bounds here are the transform's position and lossy scale, while Unity gives the
		/// world-space box around the rendered mesh.
		/// </summary>
		public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
		/// <summary>
		/// Visible here means enabled on an active object, while Unity's isVisible is true only
		/// while some camera sees the renderer.
		/// </summary>
		public bool isVisible { get { return enabled && gameObject.active; } }
	}

	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { public Mesh sharedMesh; }
	public class ParticleRenderer : Renderer
	{
		public float maxParticleSize = 0.25f;
	}
	public class LineRenderer : Renderer
	{
		public bool useWorldSpace = true;
		/// <summary>
		/// These setters store nothing in this stub, while Unity keeps the count, positions, widths
		/// and colours to draw the line.
		/// </summary>
		public void SetVertexCount(int count) { }
		public void SetPosition(int index, Vector3 position) { }
		public void SetWidth(float start, float end) { }
		public void SetColors(Color start, Color end) { }
	}
	public class TrailRenderer : Renderer { public float time; public float startWidth; public float endWidth; }

	public class MeshFilter : Component, IScreenItem
	{
		Mesh m_shared = new Mesh();
		[System.NonSerialized] bool m_own;

		/// <summary>As in Unity, the first read gives the filter its own copy of the shared mesh.</summary>
		public Mesh mesh
		{
			get
			{
				if (!m_own) { m_shared = m_shared.Copy(); m_own = true; }
				return m_shared;
			}
			set { m_shared = value; m_own = true; }
		}

		public Mesh sharedMesh { get { return m_shared; } set { m_shared = value; m_own = false; } }

		/// <summary>A mesh that shows a cell of its texture (a digit of a HUD counter) prints the
		/// texture coordinate of its first corner, while its renderer draws.</summary>
		public string ScreenText()
		{
			Vector2[] uv = m_shared.uv;
			Renderer r = GetComponent<Renderer>();
			if (uv.Length == 0 || (r != null && !r.enabled)) return null;
			Vector3 p = transform.position;
			return ScreenItem.Format("Mesh " + name, new Rect(p.x, p.y, 0f, 0f), null, null)
				+ string.Format(System.Globalization.CultureInfo.InvariantCulture, " uv {0:0.##},{1:0.##}", uv[0].x, uv[0].y);
		}
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;
		public float orthographicSize = 5f;
		public bool orthographic;
		public float depth;
		public int cullingMask = -1;
		public Rect rect = new Rect(0f, 0f, 1f, 1f);
		public Color backgroundColor = Color.black;
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public RenderTexture targetTexture;
		public float[] layerCullDistances = new float[32];

		public float aspect
		{
			get { return pixelWidth / Mathf.Max(1f, pixelHeight); }
			// A set aspect is dropped, so the ratio always follows the pixel rect, while Unity
			// keeps a set value until ResetAspect.
			set { }
		}

		public void ResetAspect() { }

		public Rect pixelRect { get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, pixelWidth, pixelHeight); } }
		public float pixelWidth { get { return rect.width * Screen.width; } }
		public float pixelHeight { get { return rect.height * Screen.height; } }

		/// <summary>The first enabled camera tagged MainCamera.</summary>
		public static Camera main
		{
			get
			{
				foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
				{
					Camera c = go.GetComponent<Camera>();
					if (c != null && c.enabled) return c;
				}
				return null;
			}
		}

		public static Camera mainCamera { get { return main; } }

		public static Camera[] allCameras
		{
			get
			{
				List<Camera> list = new List<Camera>();
				foreach (Object o in FindObjectsOfType(typeof(Camera)))
					if (((Camera)o).enabled) list.Add((Camera)o);
				return list.ToArray();
			}
		}

		public void CopyFrom(Camera other)
		{
			fieldOfView = other.fieldOfView; nearClipPlane = other.nearClipPlane; farClipPlane = other.farClipPlane;
			orthographicSize = other.orthographicSize; orthographic = other.orthographic; depth = other.depth;
			cullingMask = other.cullingMask; rect = other.rect; backgroundColor = other.backgroundColor; clearFlags = other.clearFlags;
			transform.position = other.transform.position;
			transform.rotation = other.transform.rotation;
		}

		Matrix4x4 Projection()
		{
			float aspectRatio = pixelWidth / Mathf.Max(1f, pixelHeight);
			if (orthographic)
				return Matrix4x4.Scale(new Vector3(1f / (orthographicSize * aspectRatio), 1f / orthographicSize, 1f));
			float f = 1f / Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			Matrix4x4 m = Matrix4x4.zero;
			m[0, 0] = f / aspectRatio;
			m[1, 1] = f;
			m[2, 2] = 1f;
			m[3, 2] = 1f;
			return m;
		}

		// Camera space here looks down +z (the transform's forward), as the world does.
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			if (orthographic)
			{
				float aspectRatio = pixelWidth / Mathf.Max(1f, pixelHeight);
				return new Vector3(0.5f + local.x / (2f * orthographicSize * aspectRatio), 0.5f + local.y / (2f * orthographicSize), local.z);
			}
			float f = 1f / Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			float z = Mathf.Abs(local.z) < 1e-6f ? 1e-6f : local.z;
			float ar = pixelWidth / Mathf.Max(1f, pixelHeight);
			return new Vector3(0.5f + 0.5f * local.x * f / ar / z, 0.5f + 0.5f * local.y * f / z, local.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = WorldToViewportPoint(position);
			return new Vector3(pixelRect.x + v.x * pixelWidth, pixelRect.y + v.y * pixelHeight, v.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float ar = pixelWidth / Mathf.Max(1f, pixelHeight);
			Vector3 local;
			if (orthographic)
				local = new Vector3((position.x - 0.5f) * 2f * orthographicSize * ar, (position.y - 0.5f) * 2f * orthographicSize, position.z);
			else
			{
				float f = 1f / Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
				local = new Vector3((position.x - 0.5f) * 2f * ar * position.z / f, (position.y - 0.5f) * 2f * position.z / f, position.z);
			}
			return transform.position + transform.rotation * local;
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return ViewportToWorldPoint(new Vector3((position.x - pixelRect.x) / Mathf.Max(1f, pixelWidth), (position.y - pixelRect.y) / Mathf.Max(1f, pixelHeight), position.z));
		}

		public Vector3 ScreenToViewportPoint(Vector3 position)
		{
			return new Vector3((position.x - pixelRect.x) / Mathf.Max(1f, pixelWidth), (position.y - pixelRect.y) / Mathf.Max(1f, pixelHeight), position.z);
		}

		public Vector3 ViewportToScreenPoint(Vector3 position)
		{
			return new Vector3(pixelRect.x + position.x * pixelWidth, pixelRect.y + position.y * pixelHeight, position.z);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 near = ScreenToWorldPoint(new Vector3(position.x, position.y, orthographic ? 0f : 1f));
			Vector3 origin = orthographic ? near : transform.position;
			Vector3 dir = orthographic ? transform.forward : (near - transform.position);
			return new Ray(origin, dir);
		}

		public Ray ViewportPointToRay(Vector3 position)
		{
			return ScreenPointToRay(ViewportToScreenPoint(position));
		}

		public void Render() { }
	}

	public class AudioListener : Behaviour
	{
		public static float volume = 1f;
		public static bool pause;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public bool mute;
		public bool playOnAwake = true;
		public float minDistance = 1f;
		public float maxDistance = 500f;
		public float panLevel = 1f;
		public float pan;
		public int priority = 128;
		public bool ignoreListenerVolume;
		public AudioRolloffMode rolloffMode;
		public float time;
		bool m_playing;
		bool m_paused;

		public bool isPlaying { get { return m_playing && !m_paused; } }

		public void Play() { m_playing = true; m_paused = false; time = 0f; }
		/// <summary>
		/// The delay is ignored and the sound starts at once, while Unity starts it after that
		/// delay.
		/// </summary>
		public void Play(ulong delay) { Play(); }
		public void Stop() { m_playing = false; m_paused = false; time = 0f; }
		public void Pause() { m_paused = true; }
		/// <summary>
		/// Both PlayOneShot forms do nothing here, while Unity plays the clip once on this source,
		/// alongside what it already plays.
		/// </summary>
		public void PlayOneShot(AudioClip clip) { }
		public void PlayOneShot(AudioClip clip, float volumeScale) { }

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { PlayClipAtPoint(clip, position, 1f); }

		/// <summary>As in Unity: a "One shot audio" object at the point plays the clip, then goes.</summary>
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
		{
			GameObject go = new GameObject("One shot audio");
			go.transform.position = position;
			AudioSource source = (AudioSource)go.AddComponent(typeof(AudioSource));
			source.clip = clip;
			source.volume = volume;
			source.Play();
			Object.Destroy(go, clip == null ? 0f : clip.length);
		}

		internal override void Tick(float dt)
		{
			if (!m_playing || m_paused) return;
			time += dt * pitch;
			if (clip == null || clip.length <= 0f) return;
			if (time >= clip.length)
			{
				if (loop) time %= clip.length;
				else Stop();
			}
		}

		internal override void Awoken()
		{
			if (playOnAwake && clip != null) Play();
		}
	}

	public sealed class AnimationState
	{
		public string name;
		public AnimationClip clip;
		public float time;
		public float speed = 1f;
		public float weight;
		public bool enabled;
		public WrapMode wrapMode;
		public int layer;
		public AnimationBlendMode blendMode;

		public float length { get { return clip == null ? 0f : clip.length; } }

		public float normalizedTime
		{
			get { return length <= 0f ? 0f : time / length; }
			set { time = value * length; }
		}

		public float normalizedSpeed
		{
			get { return length <= 0f ? 0f : speed / length; }
			set { speed = value * length; }
		}

		public void AddMixingTransform(Transform mix) { }
	}

	/// <summary>Legacy animation: clips by name, each with a length; a playing clip's time runs on
	/// and a non-looping one stops at its end. A name that no clip has gets a blank one-second clip.</summary>
	public class Animation : Behaviour, IEnumerable
	{
		public AnimationClip clip;
		public bool playAutomatically = true;
		public WrapMode wrapMode;
		public bool animatePhysics;
		readonly List<AnimationState> m_states = new List<AnimationState>();

		public AnimationState this[string name]
		{
			get
			{
				foreach (AnimationState s in m_states)
					if (s.name == name) return s;
				// Unity gives null for a name with no clip, while here a new state is stored, so
				// every name asked for can be played, counted and enumerated.
				AnimationState blank = new AnimationState { name = name, clip = new AnimationClip { name = name }, wrapMode = wrapMode };
				m_states.Add(blank);
				return blank;
			}
		}

		public IEnumerator GetEnumerator() { return m_states.GetEnumerator(); }

		public int GetClipCount() { return m_states.Count; }

		public void AddClip(AnimationClip clip, string newName)
		{
			AnimationState s = this[newName];
			s.clip = clip;
		}

		public void RemoveClip(string clipName) { m_states.RemoveAll(s => s.name == clipName); }

		public AnimationClip GetClip(string name)
		{
			foreach (AnimationState s in m_states)
				if (s.name == name) return s.clip;
			return null;
		}

		public bool isPlaying
		{
			get
			{
				foreach (AnimationState s in m_states)
					if (s.enabled) return true;
				return false;
			}
		}

		public bool IsPlaying(string name)
		{
			foreach (AnimationState s in m_states)
				if (s.name == name) return s.enabled;
			return false;
		}

		string DefaultName() { return clip != null ? clip.name : (m_states.Count > 0 ? m_states[0].name : "default"); }

		public bool Play() { return Play(DefaultName(), PlayMode.StopSameLayer); }
		public bool Play(PlayMode mode) { return Play(DefaultName(), mode); }
		public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }

		public bool Play(string animation, PlayMode mode)
		{
			AnimationState target = this[animation];
			foreach (AnimationState s in m_states)
				if (s != target && (mode == PlayMode.StopAll || s.layer == target.layer)) { s.enabled = false; s.time = 0f; }
			target.enabled = true;
			target.weight = 1f;
			// This stub always gives true, while Unity gives false when the animation cannot be
			// played.
			return true;
		}

		/// <summary>
		/// CrossFade plays at once and ignores fadeLength, while Unity fades this clip in and the
		/// others out over that time.
		/// </summary>
		public void CrossFade(string animation) { Play(animation); }
		public void CrossFade(string animation, float fadeLength) { Play(animation); }
		public void CrossFade(string animation, float fadeLength, PlayMode mode) { Play(animation, mode); }
		public void Blend(string animation) { this[animation].enabled = true; }
		public void Blend(string animation, float targetWeight) { this[animation].enabled = true; this[animation].weight = targetWeight; }
		/// <summary>
		/// fadeLength is ignored and the weight is set at once, while Unity moves the weight there
		/// over that time.
		/// </summary>
		public void Blend(string animation, float targetWeight, float fadeLength) { Blend(animation, targetWeight); }
		/// <summary>
		/// PlayQueued plays at once and returns the same state, while Unity waits for the others to
		/// finish and returns a new copy.
		/// </summary>
		public AnimationState PlayQueued(string animation) { Play(animation); return this[animation]; }
		public AnimationState PlayQueued(string animation, QueueMode queue) { Play(animation); return this[animation]; }

		public void Stop()
		{
			foreach (AnimationState s in m_states) { s.enabled = false; s.time = 0f; }
		}

		public void Stop(string name)
		{
			AnimationState s = this[name];
			s.enabled = false;
			s.time = 0f;
		}

		public void Rewind()
		{
			foreach (AnimationState s in m_states) s.time = 0f;
		}

		public void Rewind(string name) { this[name].time = 0f; }

		/// <summary>
		/// The body is empty here, while Unity applies the current states to the animated object at
		/// once.
		/// </summary>
		public void Sample() { }

		internal override void Tick(float dt)
		{
			foreach (AnimationState s in m_states)
			{
				if (!s.enabled) continue;
				s.time += dt * s.speed;
				WrapMode mode = s.wrapMode != WrapMode.Default ? s.wrapMode : wrapMode;
				if (s.length > 0f && (s.time >= s.length || s.time < 0f) && mode != WrapMode.Loop && mode != WrapMode.PingPong && mode != WrapMode.ClampForever)
				{
					s.enabled = false;
					s.time = 0f;
				}
			}
		}

		internal override void Awoken()
		{
			if (playAutomatically && clip != null) Play(clip.name);
		}
	}

	public class Light : Behaviour
	{
		public LightType type = LightType.Point;
		public Color color = Color.white;
		public float intensity = 1f;
		public float range = 10f;
		public float spotAngle = 30f;
		public int cullingMask = -1;
	}

	public class GUIElement : Behaviour
	{
		public bool HitTest(Vector3 screenPosition) { return GetScreenRect().Contains(screenPosition); }
		public bool HitTest(Vector3 screenPosition, Camera camera) { return HitTest(screenPosition); }

		/// <summary>Screen rect with Unity's GUIElement origin (bottom left), from the transform's
		/// viewport position and scale plus the pixel inset.</summary>
		public virtual Rect GetScreenRect()
		{
			Vector3 p = transform.position;
			Vector3 s = transform.localScale;
			return new Rect(p.x * Screen.width - s.x * Screen.width * 0.5f, p.y * Screen.height - s.y * Screen.height * 0.5f, s.x * Screen.width, s.y * Screen.height);
		}

		public Rect GetScreenRect(Camera camera) { return GetScreenRect(); }
	}

	public class GUITexture : GUIElement, IScreenItem
	{
		public string ScreenText() { return ScreenItem.Format("GUITexture " + name, ScreenItem.FromBottom(GetScreenRect()), null, texture); }

		public Texture texture;
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Rect pixelInset;
		public RectOffset border = new RectOffset();

		public override Rect GetScreenRect()
		{
			Rect b = base.GetScreenRect();
			return new Rect(b.x + pixelInset.x, b.y + pixelInset.y, b.width + pixelInset.width, b.height + pixelInset.height);
		}
	}

	public class GUIText : GUIElement, IScreenItem
	{
		public string ScreenText() { return ScreenItem.Format("GUIText " + name, ScreenItem.FromBottom(GetScreenRect()), text, null); }

		public string text = "";
		public Material material = new Material();
		public Font font;
		public int fontSize;
		public FontStyle fontStyle;
		public Vector2 pixelOffset;
		public TextAnchor anchor;
		public TextAlignment alignment;
		public float lineSpacing = 1f;
		public float tabSize = 4f;
		public bool richText = true;
		public Color color = Color.white;

		public override Rect GetScreenRect()
		{
			Vector3 p = transform.position;
			int size = fontSize > 0 ? fontSize : 16;
			// The width is a guess of half the font size per character, with 16 as the size when
			// none is set, while Unity measures the text with its font. For example, "SCORE" at
			// size 20 gives 5 × 20 × 0.5 = 50 pixels.
			return new Rect(p.x * Screen.width + pixelOffset.x, p.y * Screen.height + pixelOffset.y - size, (text ?? "").Length * size * 0.5f, size);
		}
	}

	public enum TextAlignment { Left, Center, Right }

	public class GUILayer : Behaviour
	{
		public GUIElement HitTest(Vector3 screenPosition)
		{
			foreach (Object o in FindObjectsOfType(typeof(GUIElement)))
			{
				GUIElement e = (GUIElement)o;
				if (e.enabled && e.HitTest(screenPosition)) return e;
			}
			return null;
		}
	}

	public class Flare : Object { }
	public class LensFlare : Behaviour { public float brightness = 1f; public Color color = Color.white; public Flare flare; }
	public class Skybox : Behaviour { public Material material; }

	public class Projector : Behaviour
	{
		public Material material;
		public float nearClipPlane = 0.1f;
		public float farClipPlane = 100f;
		public float fieldOfView = 60f;
		public float aspectRatio = 1f;
		public bool orthographic;
		public float orthographicSize = 10f;
		public int ignoreLayers;
	}

	public struct Particle
	{
		public Vector3 position;
		public Vector3 velocity;
		public float energy;
		public float startEnergy;
		public float size;
		public float rotation;
		public float angularVelocity;
		public Color color;
	}

	/// <summary>Legacy particles: while emit is on, particles are made at the emission rate; each
	/// ages out after its energy. Nothing is drawn.</summary>
	public class ParticleEmitter : Component
	{
		public bool enabled = true;
		public bool emit = true;
		public float minSize = 0.1f;
		public float maxSize = 0.1f;
		public float minEnergy = 3f;
		public float maxEnergy = 3f;
		public float minEmission = 50f;
		public float maxEmission = 50f;
		public float emitterVelocityScale = 0.05f;
		public Vector3 worldVelocity;
		public Vector3 localVelocity;
		public Vector3 rndVelocity;
		public bool useWorldSpace = true;
		public bool rndRotation;
		public float angularVelocity;
		public float rndAngularVelocity;
		Particle[] m_particles = new Particle[0];

		public int particleCount { get { return m_particles.Length; } }

		public Particle[] particles
		{
			get { return (Particle[])m_particles.Clone(); }
			set { m_particles = value ?? new Particle[0]; }
		}

		public void Emit() { Emit((int)Mathf.Round(Random.Range(minEmission, maxEmission))); }

		public void Emit(int count)
		{
			Vector3 velocity = worldVelocity + transform.rotation * localVelocity;
			// Only worldVelocity and localVelocity make the velocity here, while Unity also adds
			// rndVelocity and the emitter's own motion scaled by emitterVelocityScale.
			for (int i = 0; i < count; i++) Emit(transform.position, velocity, Random.Range(minSize, maxSize), Random.Range(minEnergy, maxEnergy), Color.white);
		}

		public void Emit(Vector3 pos, Vector3 velocity, float size, float energy, Color color)
		{
			List<Particle> list = new List<Particle>(m_particles);
			list.Add(new Particle { position = pos, velocity = velocity, size = size, energy = energy, startEnergy = energy, color = color });
			m_particles = list.ToArray();
		}

		public void Emit(Vector3 pos, Vector3 velocity, float size, float energy, Color color, float rotation, float angularVelocity)
		{
			// rotation and angularVelocity are dropped here, while Unity stores them on the new
			// particle.
			Emit(pos, velocity, size, energy, color);
		}

		public void ClearParticles() { m_particles = new Particle[0]; }

		public void Simulate(float deltaTime) { Tick(deltaTime); }

		float m_emitDebt;

		internal override void Tick(float dt)
		{
			if (enabled && emit)
			{
				m_emitDebt += Random.Range(minEmission, maxEmission) * dt;
				int n = (int)m_emitDebt;
				m_emitDebt -= n;
				if (n > 0) Emit(n);
			}
			if (m_particles.Length == 0) return;
			List<Particle> alive = new List<Particle>();
			foreach (Particle p in m_particles)
			{
				Particle q = p;
				q.energy -= dt;
				q.position += q.velocity * dt;
				if (q.energy > 0f) alive.Add(q);
			}
			m_particles = alive.ToArray();
		}
	}

	/// <summary>Legacy particle collisions: a particle of the emitter on this object that enters a
	/// (non-trigger) collider on a collidesWith layer stops there, and with sendCollisionMessage the
	/// emitter's object gets OnParticleCollision with the collider's object.</summary>
	public class WorldParticleCollider : Component
	{
		public bool sendCollisionMessage;
		public LayerMask collidesWith = -1;
		public float bounceFactor = 0.5f;
		public float collisionEnergyLoss;
		public float minKillVelocity;

		internal override void Tick(float dt)
		{
			ParticleEmitter emitter = GetComponent<ParticleEmitter>();
			if (emitter == null || emitter.particleCount == 0) return;
			List<Particle> alive = new List<Particle>();
			bool hit = false;
			foreach (Particle p in emitter.particles)
			{
				Collider other = null;
				foreach (Collider c in Physics.OverlapSphere(p.position, p.size * 0.5f))
					if (!c.isTrigger && (collidesWith.value & (1 << c.gameObject.layer)) != 0) { other = c; break; }
				if (other == null)
				{
					alive.Add(p);
					continue;
				}
				// A particle that hits is removed here, and bounceFactor, collisionEnergyLoss and
				// minKillVelocity are not read, while Unity bounces it off the collider with those
				// settings.
				hit = true;
				if (sendCollisionMessage) Engine.Deliver(gameObject, "OnParticleCollision", other.gameObject);
			}
			if (hit) emitter.particles = alive.ToArray();
		}
	}

	/// <summary>
	/// This class holds fields only, so nothing here changes colour, size or motion or destroys the
	/// object, while Unity's animator applies them to the emitter's particles each frame.
	/// </summary>
	public class ParticleAnimator : Component
	{
		public bool autodestruct;
		public bool doesAnimateColor = true;
		public Color[] colorAnimation = new Color[5];
		public Vector3 force;
		public float sizeGrow;
		public float damping = 1f;
	}

	public class TextMesh : Component
	{
		public string text = "";
		public Font font;
		public float characterSize = 1f;
		public TextAnchor anchor;
	}
}
