// Stand-in for the Unity engine (not rebuilt here): Application, Input and touches, PlayerPrefs,
// WWW, and the particle and audio components, which the start program has no device for.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public static class Application
	{
		public static int targetFrameRate;
		public static bool isQuitting;

		// Where saved data goes: the PERSISTENT_DATA_PATH setting, else a folder under the user's
		// local data. Tests point it at a temporary folder.
		public static string persistentDataPath =
			Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH") ??
			Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "jewels");

		public static void LoadLevel(int level)
		{
			Debug.Log("[engine] LoadLevel " + level);
			Engine.pendingLevel = level;
		}

		public static void OpenURL(string url)
		{
			Debug.Log("[engine] OpenURL " + url);
		}

		public static void Quit()
		{
			Debug.Log("[engine] Quit");
			isQuitting = true;
		}
	}

	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 position;

		public Touch(TouchPhase phase, Vector2 position)
		{
			this.phase = phase;
			this.position = position;
		}
	}

	public enum KeyCode
	{
		None,
		Escape
	}

	// The start program sets the touches and keys that the device would report this frame.
	public static class Input
	{
		private static readonly List<Touch> touches = new List<Touch>();
		private static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		private static readonly Dictionary<KeyCode, int> downFrame = new Dictionary<KeyCode, int>();

		public static int touchCount
		{
			get { return touches.Count; }
		}

		public static Touch GetTouch(int index)
		{
			return touches[index];
		}

		// True only in the frame in which the key went down, however long it is held.
		public static bool GetKeyDown(KeyCode key)
		{
			return keys.Contains(key) && downFrame[key] == Engine.frameCount;
		}

		public static void SetTouches(params Touch[] now)
		{
			touches.Clear();
			touches.AddRange(now);
		}

		public static void SetKey(KeyCode key, bool down)
		{
			if (down && keys.Add(key)) downFrame[key] = Engine.frameCount + 1;
			else if (!down) keys.Remove(key);
		}

		internal static void Clear()
		{
			touches.Clear();
			keys.Clear();
		}
	}

	// Integers kept in a file under persistentDataPath, one "key=value" a line.
	public static class PlayerPrefs
	{
		private static Dictionary<string, int> values;
		private static string loadedFrom;

		private static string FilePath
		{
			get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); }
		}

		private static Dictionary<string, int> Values()
		{
			if (values != null && loadedFrom == FilePath) return values;
			values = new Dictionary<string, int>();
			loadedFrom = FilePath;
			if (File.Exists(FilePath))
			{
				foreach (string line in File.ReadAllLines(FilePath))
				{
					int eq = line.LastIndexOf('=');
					if (eq > 0 && int.TryParse(line.Substring(eq + 1), out int v)) values[line.Substring(0, eq)] = v;
				}
			}
			return values;
		}

		public static int GetInt(string key)
		{
			return GetInt(key, 0);
		}

		public static int GetInt(string key, int defaultValue)
		{
			return Values().TryGetValue(key, out int v) ? v : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			Values()[key] = value;
		}

		public static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, int> pair in Values()) lines.Add(pair.Key + "=" + pair.Value);
			File.WriteAllLines(FilePath, lines);
		}
	}

	// An HTTP GET, sent only to the host that the WWW_HOST setting names (host[:port]); the
	// address in the URL is replaced by it. With no such setting it ends at once with an error.
	public class WWW
	{
		private readonly Task<string> request;
		private string _error;

		public WWW(string url)
		{
			string host = Environment.GetEnvironmentVariable("WWW_HOST");
			if (string.IsNullOrEmpty(host))
			{
				_error = "no network: WWW_HOST is not set";
				return;
			}
			Uri target = new Uri(url);
			UriBuilder local = new UriBuilder(target);
			string[] parts = host.Split(':');
			local.Host = parts[0];
			local.Port = parts.Length > 1 ? int.Parse(parts[1]) : 80;
			HttpClient client = new HttpClient();
			client.Timeout = TimeSpan.FromSeconds(10);
			request = client.GetStringAsync(local.Uri);
		}

		public bool isDone
		{
			get { return request == null || request.IsCompleted; }
		}

		public string error
		{
			get
			{
				if (_error != null) return _error;
				if (request.IsFaulted) return request.Exception.InnerException.Message;
				return null;
			}
		}

		public string text
		{
			get { return request != null && request.IsCompletedSuccessfully ? request.Result : ""; }
		}
	}

	// No particles are drawn; Play and Stop are recorded.
	public class ParticleSystem : Component
	{
		public bool enableEmission = true;
		public float startSpeed;
		public float startSize;
	}

	public class ParticleEmitter : Component
	{
	}

	// Art and sound are blank: a clip is only a name.
	public class AudioClip : Object
	{
		public AudioClip(string name)
		{
			this.name = name;
		}
	}

	// A device: it records what plays and logs it.
	public class AudioSource : Component
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public bool isPlaying;

		public static readonly List<string> Played = new List<string>();

		public void Play()
		{
			isPlaying = true;
			string what = (clip == null ? "(no clip)" : clip.name) + " volume " + volume.ToString("0.00") + (loop ? " loop" : "");
			Played.Add(what);
			Debug.Log("[audio] " + gameObject.name + " plays " + what);
		}

		public void Stop()
		{
			isPlaying = false;
		}
	}
}
