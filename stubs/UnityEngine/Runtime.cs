// Stand-in for the engine (Unity): time, input, preferences, resources, logging and scenes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Frame-driven clock, one-frame key presses, in-memory preferences, file-backed text resources
	/// and scene loads deferred to the end of the frame.
	/// </summary>
	public static class Time
	{
		internal static double gameTime, realTime;
		public static float time => (float)gameTime;
		public static float deltaTime { get; internal set; }
		public static float timeScale = 1;
		internal static int frameCount;
	}

	public enum KeyCode { None, Return, Escape, Space, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z }

	// A key that the host presses is down for one frame and up the next.
	public static class Input
	{
		internal static readonly Dictionary<KeyCode, int> down = new Dictionary<KeyCode, int>();
		public static bool GetKeyDown(KeyCode key) => down.TryGetValue(key, out var frame) && frame == Time.frameCount;
		public static bool GetKeyUp(KeyCode key) => down.TryGetValue(key, out var frame) && frame + 1 == Time.frameCount;
	}

	// Kept in memory.
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		static T Get<T>(string key, T defaultValue) => values.TryGetValue(key, out var v) && v is T t ? t : defaultValue;
		public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
		public static float GetFloat(string key, float defaultValue = 0) => Get(key, defaultValue);
		public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);
		public static void SetInt(string key, int value) => values[key] = value;
		public static void SetFloat(string key, float value) => values[key] = value;
		public static void SetString(string key, string value) => values[key] = value;
		public static void DeleteAll() => values.Clear();
	}

	public class TextAsset : Object
	{
		public string text;
	}

	// Loads the file under the program's Resources/ folder, its extension left out of the path.
	public static class Resources
	{
		public static Object Load(string path) => Load<TextAsset>(path);

		public static T Load<T>(string path) where T : Object
		{
			var dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
			var file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
			return file == null ? null : new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) } as T;
		}
	}

	public static class Debug
	{
		public static void Log(object message) => Host.output(message?.ToString());
		public static void LogWarning(object message) => Host.output(message?.ToString());
	}

	public enum RuntimePlatform { OSXPlayer, IPhonePlayer, Android }

	public static class Application
	{
		public static int targetFrameRate;
		/// <summary>
		/// Always Android here, whatever machine runs the tests; Unity reports the platform it
		/// actually runs on.
		/// </summary>
		public static RuntimePlatform platform => RuntimePlatform.Android;
		public static void OpenURL(string url) => Host.output("OpenURL " + url);
		public static void Quit() => Host.quit = true;
	}

	public class AsyncOperation
	{
		internal int index;
		public bool allowSceneActivation = true;
	}
}

namespace UnityEngine.SceneManagement
{
	// A scene is built at the end of the frame by the builder that the host registered.
	public static class SceneManager
	{
		public static void LoadScene(int sceneBuildIndex) => Host.nextScene = sceneBuildIndex;

		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
		{
			var operation = new AsyncOperation { index = sceneBuildIndex };
			Host.loads.Add(operation);
			return operation;
		}
	}
}
