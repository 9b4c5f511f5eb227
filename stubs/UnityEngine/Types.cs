// Stand-in for the Unity engine (not Unity itself): values and services the game's scripts call, done
// plainly with the framework: PlayerPrefs in a file beside the program, JsonUtility through
// System.Text.Json, WWW as an HTTP GET through HttpClient (which honours http_proxy).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine {

	public struct Vector2 {
		public float x;
		public float y;

		public Vector2(float x, float y){
			this.x = x;
			this.y = y;
		}
	}

	public struct Color {
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float r, float g, float b, float a = 1f){
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color gray {
			get { return new Color(0.5f, 0.5f, 0.5f); }
		}

		public override string ToString(){
			return string.Format(CultureInfo.InvariantCulture, "RGBA({0:F2}, {1:F2}, {2:F2}, {3:F2})", r, g, b, a);
		}
	}

	public static class Random {
		private static readonly System.Random source = new System.Random();

		/// <summary>
		/// From min to max - 1; equal bounds give min.
		/// </summary>
		public static int Range(int min, int max){
			return source.Next(min, max);
		}
	}

	public static class Time {
		/// <summary>
		/// Real seconds since the last frame, set by Engine.Frame.
		/// </summary>
		public static float deltaTime { get; internal set; }
	}

	public static class Debug {
		public static void Log(object message){
			Console.WriteLine(message);
		}
	}

	public enum NetworkReachability {
		NotReachable,
		ReachableViaLocalAreaNetwork
	}

	public static class Application {

		public static NetworkReachability internetReachability {
			get { return NetworkInterface.GetIsNetworkAvailable()? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable; }
		}

		public static void OpenURL(string url){
			Console.WriteLine("OpenURL: " + url);
		}
	}

	/// <summary>
	/// Saved to PlayerPrefs.json beside the program on each change and read back on the next run.
	/// </summary>
	public static class PlayerPrefs {
		private static readonly string path = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.json");
		private static readonly Dictionary<string, string> values = File.Exists(path)? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) : new Dictionary<string, string>();

		public static string GetString(string key){
			return values.TryGetValue(key, out string value)? value : string.Empty;
		}

		public static void SetString(string key, string value){
			values[key] = value;
			File.WriteAllText(path, JsonSerializer.Serialize(values));
		}
	}

	public static class JsonUtility {
		private static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

		public static T FromJson<T>(string json){
			return JsonSerializer.Deserialize<T>(json, options);
		}
	}

	/// <summary>
	/// Starts the GET at once; error stays null on success and text holds the body.
	/// </summary>
	public class WWW : IDisposable {
		private static readonly HttpClient client = new HttpClient();
		private readonly Task download;

		public string error { get; private set; }
		public string text { get; private set; } = string.Empty;

		public bool isDone {
			get { return download.IsCompleted; }
		}

		public WWW(string url){
			download = Get(url);
		}

		private async Task Get(string url){
			try {
				HttpResponseMessage response = await client.GetAsync(url);
				text = await response.Content.ReadAsStringAsync();
				if(!response.IsSuccessStatusCode){
					error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			} catch(Exception e){
				error = e.Message;
			}
		}

		/// <summary>
		/// Nothing to release: Get reads the response whole and drops it.
		/// </summary>
		public void Dispose(){
		}
	}

	/// <summary>
	/// Keeps the state last played, which the host shows.
	/// </summary>
	public class Animator : Component {
		public string state { get; private set; }

		public void Play(string stateName, int layer, float normalizedTime){
			state = stateName;
		}
	}
}
