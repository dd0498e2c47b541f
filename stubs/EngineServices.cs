// Engine stand-in (not Unity): the engine's static services and the plain components the scripts use.
// Nothing is rendered, simulated or played: these members only hold what is set on them.
namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float timeScale { get; set; } = 1;
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();

		/// <summary>max is excluded.</summary>
		public static int Range(int min, int max) => max <= min ? min : random.Next(min, max);

		/// <summary>max is included.</summary>
		public static float Range(float min, float max) => min + (max - min) * (random.Next(0, (1 << 24) + 1) / (float)(1 << 24));
	}

	public enum KeyCode { N, P }

	public static class Input
	{
		public static bool GetKeyDown(KeyCode key) => Host.key == key;
		public static bool GetButtonDown(string buttonName) => Host.button == buttonName;
	}

	public static class PlayerPrefs
	{
		public static string GetString(string key) => Host.prefs.TryGetValue(key, out string value) ? value : "";
		public static void SetString(string key, string value) => Host.prefs[key] = value;
	}

	public static class AudioListener
	{
		public static float volume { get; set; } = 1;
	}

	public static class Application
	{
		public static int loadedLevel { get; internal set; }
		public static string loadedLevelName { get; internal set; }

		/// <summary>The load takes effect at the end of the frame.</summary>
		public static void LoadLevel(string name) => Host.sceneToLoad = name;
		public static void Quit() => Host.quitAsked = true;
	}

	public static class Screen
	{
		public static int width { get; set; } = 2208;
		public static int height { get; set; } = 1242;
	}

	public static class GUI
	{
		public static Matrix4x4 matrix { get; set; } = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, Vector3.one);

		/// <summary>True in the frame whose click, mapped through matrix, falls in position.</summary>
		public static bool Button(Rect position, string text, GUIStyle style) =>
			Host.click is Vector3 click && position.Contains(matrix.InversePoint(click));
	}

	public class GUIStyle { }

	public class GUISkin : Object
	{
		public GUIStyle[] customStyles = { new GUIStyle() };
	}

	public class GUIText : Behaviour { }

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float pitch = 1, volume = 1;

		public void Play() { }
		public void PlayOneShot(AudioClip clip, float volumeScale) { }
	}

	public class Animation : Behaviour
	{
		public void CrossFade(string animation) { }
	}

	public class Material
	{
		public Color color = Color.white;
	}

	public class Renderer : Component
	{
		Material own;
		public bool enabled { get; set; } = true;
		public Material sharedMaterial = new Material();

		/// <summary>This renderer's own copy of its shared material, made on first use.</summary>
		public Material material => own ??= new Material { color = sharedMaterial.color };

		internal override Component Copy()
		{
			Renderer copy = (Renderer)base.Copy();
			copy.own = null;
			return copy;
		}
	}

	public class MeshRenderer : Renderer { }

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class SphereCollider : Collider { }

	public class BoxCollider : Collider { }

	/// <summary>Made by the host (here, the test playing physics) for OnCollisionEnter.</summary>
	public class Collision
	{
		public Collider collider;
		public GameObject gameObject => collider.gameObject;
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;

		/// <summary>Taken as an impulse on a unit mass: the velocity changes by force.</summary>
		public void AddForce(Vector3 force) => velocity += force;
	}

	public static class Physics
	{
		public static void IgnoreCollision(Collider a, Collider b) { }
	}

	public class ParticleEmitter : Component
	{
		public bool emit = true;
		public int particleCount { get; private set; }

		public void Emit() => particleCount++;
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
	}
}

namespace UnityEngine.AI
{
	public class NavMeshAgent : Behaviour
	{
		public Vector3 destination;
		public float speed, acceleration;
		public bool isStopped;

		public void Stop() => isStopped = true;
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(string sceneName) => Application.LoadLevel(sceneName);
	}
}
