// Stand-ins for the Unity engine's built-in components and assets: they hold state only (nothing
// is drawn, simulated or heard). Camera maps screen points to the world orthographically.
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		public int pixelWidth = 1080;
		public int pixelHeight = 1920;

		public static Camera main
		{
			get { return FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera"); }
		}

		public Vector3 ScreenToWorldPoint(Vector3 point)
		{
			float unit = orthographicSize * 2f / pixelHeight;
			Vector3 p = transform.position;
			return new Vector3(p.x + (point.x - pixelWidth / 2f) * unit, p.y + (point.y - pixelHeight / 2f) * unit, p.z + point.z);
		}
	}

	public class SpriteRenderer : Component
	{
		public Sprite sprite;
		public int sortingOrder;
		public Color color = Color.white;
	}

	public class Collider2D : Behaviour
	{
		public Vector2 offset;
		public virtual Bounds bounds { get { return new Bounds(transform.position + (Vector3)offset, Vector3.zero); } }
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;
		public override Bounds bounds { get { return new Bounds(transform.position + (Vector3)offset, size); } }
	}

	public class AudioClip : Object
	{
		public int samples;
		public int frequency;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float pitch = 1f;
		public bool loop;
		bool paused;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; paused = false; }
		public void Stop() { isPlaying = false; paused = false; }
		public void Pause() { if (isPlaying) { isPlaying = false; paused = true; } }
		public void UnPause() { if (paused) { isPlaying = true; paused = false; } }
	}

	public class Animator : Behaviour
	{
		public string lastStatePlayed;
		public void Play(string stateName) { lastStatePlayed = stateName; }
	}

	public class ParticleSystem : Component
	{
		public float duration = 1f;
		public float time;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Simulate(float t, bool withChildren, bool restart) { time = restart ? t : time + t; }
	}

	public class Texture : Object
	{
		public int width, height;
	}

	public class Texture2D : Texture { }

	public class Sprite : Object
	{
		public Texture2D texture;
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}
}
