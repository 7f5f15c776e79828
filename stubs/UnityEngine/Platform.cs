// Stand-in for the Unity engine's services: time, screen, camera, application, saved preferences,
// web requests, the social platform hook and the video ad network.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public static class Time
	{
		internal static double now;
		public static float deltaTime { get; internal set; }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float time { get { return (float)now; } }
	}

	/// <summary>The screen's size in pixels and its density; the host sets them.</summary>
	public static class Screen
	{
		public static int width { get; set; } = 1080;
		public static int height { get; set; } = 1920;
		public static float dpi { get; set; } = 420;
	}

	public static class Debug
	{
		/// <summary>
		/// Messages go to standard error here, whereas Unity sends them to its console and log
		/// file.
		/// </summary>
		public static void Log(object message) { Console.Error.WriteLine(message); }
	}

	public static class Physics
	{
		public static Vector3 gravity { get; set; } = new Vector3(0, -9.81f, 0);
	}

	/// <summary>An orthographic camera looking at the world from its position.</summary>
	public class Camera : Behaviour
	{
		static Camera made;
		public static Camera main { get { return made; } internal set { made = value; } }

		public bool orthographic { get; set; } = true;
		public float orthographicSize { get; set; } = 5;

		/// <summary>
		/// The first camera attached becomes main whatever its tag, whereas Unity's Camera.main is
		/// the first enabled camera tagged MainCamera.
		/// </summary>
		internal override void Attach(GameObject go) { base.Attach(go); if (made == null) made = this; }

		/// <summary>
		/// Both conversions assume an unrotated orthographic view even when orthographic is false,
		/// while Unity then projects in perspective and uses the camera's rotation.
		/// </summary>
		float UnitsPerPixel { get { return 2 * orthographicSize / Screen.height; } }

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector3 at = transform.position;
			return new Vector3(at.x + (position.x - Screen.width / 2f) * UnitsPerPixel, at.y + (position.y - Screen.height / 2f) * UnitsPerPixel, at.z + position.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 at = transform.position;
			return new Vector3(Screen.width / 2f + (position.x - at.x) / UnitsPerPixel, Screen.height / 2f + (position.y - at.y) / UnitsPerPixel, position.z - at.z);
		}
	}

	public enum RuntimePlatform { Android, IPhonePlayer }

	public enum SystemLanguage
	{
		Arabic, Chinese, ChineseSimplified, ChineseTraditional, English, French, German, Indonesian, Italian,
		Japanese, Korean, Portuguese, Russian, Spanish, Thai, Turkish, Vietnamese, Unknown
	}

	public static class Application
	{
		/// <summary>Setting PYRAMID_DATA_PATH, by default ~/.pyramid/data.</summary>
		public static string persistentDataPath { get { return Folder("PYRAMID_DATA_PATH", "data"); } }
		/// <summary>Setting PYRAMID_CACHE_PATH, by default ~/.pyramid/cache.</summary>
		public static string temporaryCachePath { get { return Folder("PYRAMID_CACHE_PATH", "cache"); } }
		/// <summary>
		/// Always Android here, while Unity reports the device the game runs on.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static int targetFrameRate { get; set; } = -1;
		/// <summary>The last URL that OpenURL opened.</summary>
		public static string openedURL { get; private set; }

		static string Folder(string setting, string name)
		{
			string path = Environment.GetEnvironmentVariable(setting);
			if (string.IsNullOrEmpty(path))
				path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".pyramid", name);
			Directory.CreateDirectory(path);
			return path;
		}

		/// <summary>The language of the current culture, Unknown when the engine has no name for it.</summary>
		public static SystemLanguage systemLanguage
		{
			get
			{
				CultureInfo culture = CultureInfo.CurrentCulture;
				if (culture.Name == "zh-TW" || culture.Name.StartsWith("zh-Hant")) return SystemLanguage.ChineseTraditional;
				while (!culture.Parent.Equals(CultureInfo.InvariantCulture)) culture = culture.Parent;
				return Enum.TryParse(culture.EnglishName, out SystemLanguage language) ? language : SystemLanguage.Unknown;
			}
		}

		public static void OpenURL(string url)
		{
			openedURL = url;
			Console.WriteLine("OpenURL: " + url);
		}
	}

	/// <summary>Preferences kept in playerprefs.json under persistentDataPath, written at each change.</summary>
	public static class PlayerPrefs
	{
		static string file;
		static Dictionary<string, JsonElement> values;

		static Dictionary<string, JsonElement> Values
		{
			get
			{
				string path = Path.Combine(Application.persistentDataPath, "playerprefs.json");
				if (values == null || path != file)
				{
					file = path;
					values = File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(path)) : new Dictionary<string, JsonElement>();
				}
				return values;
			}
		}

		internal static void Forget() { values = null; }

		static void Set(string key, object value)
		{
			Values[key] = JsonSerializer.SerializeToElement(value);
			// The file is written on every change, while Unity writes preferences to disk only on
			// Save or when the application quits.
			Save();
		}

		public static void SetString(string key, string value) { Set(key, value); }
		public static void SetInt(string key, int value) { Set(key, value); }

		public static string GetString(string key, string defaultValue)
		{
			return Values.TryGetValue(key, out JsonElement v) && v.ValueKind == JsonValueKind.String ? v.GetString() : defaultValue;
		}

		public static int GetInt(string key, int defaultValue)
		{
			return Values.TryGetValue(key, out JsonElement v) && v.ValueKind == JsonValueKind.Number ? v.GetInt32() : defaultValue;
		}

		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { Values.Remove(key); Save(); }
		public static void Save() { File.WriteAllText(file ?? Path.Combine(Application.persistentDataPath, "playerprefs.json"), JsonSerializer.Serialize(Values)); }
	}

	/// <summary>
	/// An HTTP GET. Setting WWW_HOSTS, e.g. "cross.example=127.0.0.1:8080", sends the requests for a
	/// named host over plain HTTP to that address instead.
	/// </summary>
	public class WWW
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		readonly Task<byte[]> request;

		public WWW(string url)
		{
			this.url = Route(url);
			request = client.GetByteArrayAsync(this.url);
		}

		public string url { get; }
		public bool isDone { get { return request.IsCompleted; } }
		public byte[] bytes { get { Finish(); return request.IsCompletedSuccessfully ? request.Result : new byte[0]; } }
		public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
		public string error { get { Finish(); return request.IsCompletedSuccessfully ? null : request.Exception?.GetBaseException().Message; } }

		public Texture2D texture
		{
			get
			{
				Texture2D texture = new Texture2D(2, 2);
				texture.LoadImage(bytes);
				return texture;
			}
		}

		internal void Finish()
		{
			try { request.Wait(); } catch (AggregateException) { }
		}

		static string Route(string url)
		{
			UriBuilder uri = new UriBuilder(url);
			foreach (string pair in (Environment.GetEnvironmentVariable("WWW_HOSTS") ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries))
			{
				string[] parts = pair.Split('=');
				if (parts.Length != 2 || !string.Equals(parts[0].Trim(), uri.Host, StringComparison.OrdinalIgnoreCase)) continue;
				string[] address = parts[1].Trim().Split(':');
				uri.Scheme = "http";
				uri.Host = address[0];
				uri.Port = address.Length > 1 ? int.Parse(address[1]) : 80;
			}
			return uri.Uri.ToString();
		}
	}

	public static class Social
	{
		public static ISocialPlatform Active { get; set; }
		/// <summary>
		/// Active stays null until something assigns it, so this throws before a platform is set,
		/// whereas Unity's Social.Active starts with a default platform.
		/// </summary>
		public static ILocalUser localUser { get { return Active.localUser; } }
		public static void ShowAchievementsUI() { Active.ShowAchievementsUI(); }
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportScore(long score, string board, Action<bool> callback);
		void ShowAchievementsUI();
	}
}

namespace UnityEngine.Audio
{
	public class AudioMixer : Object { }
}

namespace UnityEngine.Advertisements
{
	/// <summary>The video ad network: always ready; Show prints the placement and counts it.</summary>
	public static class Advertisement
	{
		public static int shown { get; private set; }
		/// <summary>
		/// Always true here, while the real network is ready only once an ad for the placement has
		/// loaded.
		/// </summary>
		public static bool IsReady(string placementId) { return true; }

		public static void Show(string placementId)
		{
			shown++;
			Console.WriteLine("Video ad: " + placementId);
		}
	}
}
