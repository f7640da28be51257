// Stand-in for the rest of the game engine (namespace UnityEngine): time, screen, camera, touch input, textures and
// materials, meshes, animation, audio, player prefs, web requests, application, resources, and the phone's vibrator
// and Java bridge. The engine and the phone are hosts and are not rebuilt: this is a plain stand-in.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float realtimeSinceStartup => time;
	}

	public static class Screen
	{
		public static int width { get; internal set; } = 1280;
		public static int height { get; internal set; } = 720;
	}

	public class Camera : Component
	{
		public Rect rect = new Rect(0, 0, 1, 1);

		public static Camera main => GameObject.FindWithTag("MainCamera")?.GetComponent<Camera>();
		public static Camera mainCamera => main;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		public static int touchCount => Engine.touches.Length;
		public static Touch GetTouch(int index) => Engine.touches[index];
	}

	public class Texture : Object
	{
		public int width, height;
	}

	public enum TextureFormat { RGB24 }

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height, TextureFormat format = TextureFormat.RGB24, bool mipmap = false)
		{
			this.width = width;
			this.height = height;
		}

		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps) { }
		public void SetPixel(int x, int y, Color color) { }
		public void Apply() { }
	}

	public class Material : Object
	{
		readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

		public Texture GetTexture(string property) => textures[property];
		public void SetTexture(string property, Texture texture) => textures[property] = texture;
		public Vector2 GetTextureOffset(string property) => offsets.GetValueOrDefault(property);
		public void SetTextureOffset(string property, Vector2 offset) => offsets[property] = offset;
	}

	public class Renderer : Component
	{
		public Material[] materials = new Material[1];

		public Material material { get => materials[0]; set => materials[0] = value; }
	}

	public class SkinnedMeshRenderer : Renderer { }

	public class Mesh : Object
	{
		public Vector3[] vertices;
		public int[] triangles;
		public Vector2[] uv;

		public void Clear() { vertices = null; triangles = null; uv = null; }
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
	}

	public class AnimationState
	{
		public float speed = 1, length;
		internal float time, eventTime;
		internal bool loop, playing;
		internal string eventName;

		internal AnimationState Copy() => (AnimationState)MemberwiseClone();
	}

	// Clips are named, with a length, a loop flag and an event (a message sent when its time is passed).
	public class Animation : Component
	{
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		bool begun;
		/// <summary>The clip played when the object starts, if any.</summary>
		public string clip;

		public AnimationState this[string name] => states[name];
		public bool isPlaying => states.Values.Any(s => s.playing);

		public void AddClip(string name, float length, bool loop = false, string eventName = null, float eventTime = 0) =>
			states[name] = new AnimationState { length = length, loop = loop, eventName = eventName, eventTime = eventTime };

		public void Play(string name)
		{
			Stop();
			states[name].time = 0;
			states[name].playing = true;
		}

		public void CrossFade(string name) => Play(name);
		public void Stop() { foreach (var s in states.Values) s.playing = false; }
		public bool IsPlaying(string name) => states[name].playing;

		internal void Tick()
		{
			if (!begun && clip != null) Play(clip);
			begun = true;
			foreach (var s in states.Values.Where(s => s.playing).ToList())
			{
				float before = s.time;
				s.time += Time.deltaTime * s.speed;
				if (s.eventName != null && before < s.eventTime && s.time >= s.eventTime) Engine.SendMessage(gameObject, s.eventName);
				if (s.time < s.length) continue;
				if (s.loop) s.time %= s.length;
				else s.playing = false;
			}
		}

		internal override Component Clone()
		{
			var copy = (Animation)base.Clone();
			copy.states = states.ToDictionary(p => p.Key, p => p.Value.Copy());
			return copy;
		}
	}

	public class AudioClip : Object { }

	public class AudioSource : Component
	{
		public void PlayOneShot(AudioClip clip, float volumeScale = 1) => Engine.Print("sound " + clip?.name);
		public void Stop() => Engine.Print("sound stop");
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) => Engine.Print("sound " + clip?.name);
	}

	// Kept in memory for the life of the program.
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();

		public static string GetString(string key) => prefs.GetValueOrDefault(key) as string ?? "";
		public static void SetString(string key, string value) => prefs[key] = value;
		public static int GetInt(string key) => prefs.GetValueOrDefault(key) as int? ?? 0;
		public static void SetInt(string key, int value) => prefs[key] = value;
		public static void DeleteAll() => prefs.Clear();
	}

	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value));
	}

	// A real HTTP request (a form POST when there is a form); HttpClient follows the standard http_proxy setting.
	public class WWW
	{
		static HttpClient client;
		readonly Task<HttpResponseMessage> response;
		public string error, text;

		public WWW(string url) : this(url, null) { }

		public WWW(string url, WWWForm form)
		{
			client ??= new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
			response = form == null ? client.GetAsync(url) : client.PostAsync(url, new FormUrlEncodedContent(form.fields));
		}

		internal void Wait()
		{
			try
			{
				var r = response.Result;
				text = r.Content.ReadAsStringAsync().Result;
				if (!r.IsSuccessStatusCode) error = (int)r.StatusCode + " " + r.ReasonPhrase;
			}
			catch (Exception e)
			{
				error = e.GetBaseException().Message;
			}
		}
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }

	public static class Application
	{
		public static int targetFrameRate = -1;
		public static string loadedLevelName { get; internal set; }

		public static void LoadLevel(string name) => Engine.nextLevel = name;
		public static void OpenURL(string url) => Engine.Print("open " + url);
	}

	public static class Debug
	{
		public static void Log(object message) => Engine.Print("log " + message);
	}

	public static class Resources
	{
		public static Object Load(string path) => Engine.resources.GetValueOrDefault(path);
	}

	// The phone's vibrator is a device: these print what they are asked.
	public static class Handheld
	{
		public static void Vibrate() => Engine.Print("vibrate");
	}

	public class AndroidJavaObject : IDisposable
	{
		public T Call<T>(string method, params object[] args) => (T)(object)new AndroidJavaObject();
		public void Call(string method, params object[] args) => Engine.Print(method + " " + string.Join(" ", args));
		public T GetStatic<T>(string field) => (T)(object)new AndroidJavaObject();
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) { }
	}
}
