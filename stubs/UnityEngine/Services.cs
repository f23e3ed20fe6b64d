// Stand-in for the Unity engine's services: Time, Input, Screen, Camera, Debug,
// Application, Resources (files of a Resources folder beside the program), PlayerPrefs
// (kept in a file), WWW (a real HTTP GET) and the asset types they hand out.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static int frameCount { get; internal set; }
	}

	public static class Input
	{
		public static Vector3 mousePosition { get; internal set; }
	}

	public static class Screen
	{
		public static int width { get; private set; } = 1920;
		public static int height { get; private set; } = 1080;

		/// <summary>
		/// fullscreen is ignored, unlike Unity, which also switches full-screen mode.
		/// </summary>
		public static void SetResolution(int w, int h, bool fullscreen)
		{
			width = w;
			height = h;
		}
	}

	// An orthographic camera: orthographicSize is half the height of the view in world units.
	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		public bool orthographic = true;

		public static Camera main =>
			Host.AllGameObjects().Where(g => g.activeInHierarchy && g.tag == "MainCamera")
				.Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

		/// <summary>
		/// Treats every camera as orthographic and unrotated, unlike Unity, which uses the
		/// orthographic flag and the camera's rotation.
		/// </summary>
		float PixelsPerUnit => Screen.height / (2f * orthographicSize);

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x - Screen.width / 2f) / PixelsPerUnit, c.y + (p.y - Screen.height / 2f) / PixelsPerUnit, c.z + p.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(Screen.width / 2f + (p.x - c.x) * PixelsPerUnit, Screen.height / 2f + (p.y - c.y) * PixelsPerUnit, p.z - c.z);
		}
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
		public static void LogException(Exception e) => Console.Error.WriteLine("Exception: " + e);
	}

	public static class Application
	{
		public static readonly List<string> openedUrls = new List<string>();
		public static string persistentDataPath = Path.Combine(Path.GetTempPath(), "StrangerCases");

		public static void OpenURL(string url)
		{
			openedUrls.Add(url);
			Debug.Log("OpenURL " + url);
		}

		/// <summary>
		/// Only logs, unlike Unity, which closes the built player.
		/// </summary>
		public static void Quit() => Debug.Log("Application.Quit");
	}

	// Loads files of the "Resources" folder beside the program: "Promo/config" finds
	// Resources/Promo/config with any extension. Null when there is no such file, as in Unity.
	public static class Resources
	{
		public static string root = Path.Combine(AppContext.BaseDirectory, "Resources");

		static string FindFile(string path)
		{
			string dir = Path.Combine(root, Path.GetDirectoryName(path) ?? "");
			if (!Directory.Exists(dir)) return null;
			string name = Path.GetFileName(path);
			return Directory.GetFiles(dir).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == name);
		}

		public static Object Load(string path) => Load<Object>(path);

		public static T Load<T>(string path) where T : Object
		{
			string file = FindFile(path);
			if (file == null) return null;
			Object asset = null;
			Type type = typeof(T);
			// Loading as Object always gives a TextAsset, whereas Unity gives the asset's real
			// type.
			if (type == typeof(Object) || type == typeof(TextAsset)) asset = new TextAsset(File.ReadAllText(file));
			else if (type == typeof(Texture2D) || type == typeof(Texture)) asset = new Texture2D(file);
			else if (type == typeof(Sprite)) asset = new Sprite(new Texture2D(file));
			else if (type == typeof(AudioClip)) asset = new AudioClip();
			else if (type == typeof(Font)) asset = new Font();
			if (asset != null) asset.name = Path.GetFileNameWithoutExtension(file);
			return asset as T;
		}
	}

	public class TextAsset : Object
	{
		public string text { get; }
		public TextAsset(string text) { this.text = text; }
	}

	public class Font : Object { }

	public class Texture : Object { }

	public class Texture2D : Texture
	{
		public string file;
		public Texture2D(string file = null) { this.file = file; }
	}

	public class Sprite : Object
	{
		public Texture2D texture;
		public Sprite(Texture2D texture = null) { this.texture = texture; }
	}

	public class AudioClip : Object { }

	// Plays nothing aloud: it keeps what it was told to play, for the game and tests to read.
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public bool mute;
		public bool isPlaying { get; private set; }
		public static readonly List<string> played = new List<string>();

		public void Play()
		{
			if (clip == null) return;
			isPlaying = true;
			played.Add(clip.name);
		}

		/// <summary>
		/// volumeScale is ignored here; Unity scales the clip's volume by it.
		/// </summary>
		public void PlayOneShot(AudioClip c, float volumeScale = 1f)
		{
			if (c != null) played.Add(c.name);
		}

		public void Stop() { isPlaying = false; }
	}

	// Kept in a file of key=value lines in Application.persistentDataPath.
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;
		static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

		static Dictionary<string, string> Values
		{
			get
			{
				if (values != null) return values;
				values = new Dictionary<string, string>();
				if (File.Exists(FilePath))
					foreach (string line in File.ReadAllLines(FilePath))
					{
						int eq = line.IndexOf('=');
						if (eq > 0) values[Uri.UnescapeDataString(line.Substring(0, eq))] = Uri.UnescapeDataString(line.Substring(eq + 1));
					}
				return values;
			}
		}

		public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : defaultValue;

		public static void SetInt(string key, int value) => Values[key] = value.ToString();

		public static void DeleteAll()
		{
			Values.Clear();
			Save();
		}

		// Forgets what is in memory, so the next read comes from the file (as a new run of the program).
		public static void Reload() { values = null; }

		public static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllLines(FilePath, Values.Select(p => Uri.EscapeDataString(p.Key) + "=" + Uri.EscapeDataString(p.Value)));
		}
	}

	// A real HTTP GET, done in the background; a coroutine waits on it with "yield return www".
	public class WWW : CustomYieldInstruction
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		readonly Task<byte[]> task;

		public WWW(string url)
		{
			this.url = url;
			task = client.GetByteArrayAsync(url);
		}

		public string url { get; }
		public bool isDone => task.IsCompleted;
		public override bool keepWaiting => !isDone;
		public string error => !isDone ? null : task.IsFaulted || task.IsCanceled ? (task.Exception?.GetBaseException().Message ?? "canceled") : null;
		public string text => isDone && error == null ? System.Text.Encoding.UTF8.GetString(task.Result) : "";
		public Texture2D texture => isDone && error == null ? new Texture2D(url) : null;
	}
}
