// Stand-in for the Unity engine (UnityEngine): value types and static services (time, random,
// saved preferences, logging) that the game's scripts call.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public static Vector3 back { get { return new Vector3(0, 0, -1); } }
		public static Vector3 right { get { return new Vector3(1, 0, 0); } }
		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "({0:0.0##}, {1:0.0##}, {2:0.0##})", x, y, z);
		}
	}

	public struct Quaternion
	{
		/// <summary>
		/// This stub's Quaternion holds no components, so identity is only a default value, unlike
		/// Unity, where identity is the rotation (0, 0, 0, 1).
		/// </summary>
		public static Quaternion identity { get { return new Quaternion(); } }
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a = 1f)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color white { get { return new Color(1, 1, 1); } }
		public static Color black { get { return new Color(0, 0, 0); } }
		public static Color yellow { get { return new Color(1, 0.92f, 0.016f); } }

		/// <summary>
		/// Compares every component exactly, unlike Unity, whose == treats colours within a tiny
		/// tolerance as equal.
		/// </summary>
		public static bool operator ==(Color x, Color y) { return x.r == y.r && x.g == y.g && x.b == y.b && x.a == y.a; }
		public static bool operator !=(Color x, Color y) { return !(x == y); }
		public override bool Equals(object other) { return other is Color && this == (Color)other; }
		public override int GetHashCode() { return (r, g, b, a).GetHashCode(); }

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "RGBA({0:0.000}, {1:0.000}, {2:0.000}, {3:0.000})", r, g, b, a);
		}
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}

	public static class Mathf
	{
		public static float Abs(float f) { return Math.Abs(f); }
		public static int Abs(int i) { return Math.Abs(i); }
		public static float Max(float a, float b) { return Math.Max(a, b); }
		public static int Max(int a, int b) { return Math.Max(a, b); }
		public static float Min(float a, float b) { return Math.Min(a, b); }
		public static int Min(int a, int b) { return Math.Min(a, b); }
		public static float Pow(float f, float p) { return (float)Math.Pow(f, p); }
	}

	/// <summary>One seeded generator: the same seed gives the same sequence.</summary>
	public static class Random
	{
		static int currentSeed = Environment.TickCount;
		static System.Random generator = new System.Random(currentSeed);

		public static int seed
		{
			get { return currentSeed; }
			set
			{
				currentSeed = value;
				generator = new System.Random(value);
			}
		}

		/// <summary>min to max, both included.</summary>
		public static float Range(float min, float max)
		{
			return min + (float)generator.NextDouble() * (max - min);
		}

		/// <summary>min included, max excluded.</summary>
		public static int Range(int min, int max)
		{
			return max <= min ? min : generator.Next(min, max);
		}
	}

	public static class Time
	{
		public static float timeSinceLevelLoad { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float timeScale = 1f;
		public static float fixedDeltaTime = 0.02f;
	}

	public static class Application
	{
		public static int targetFrameRate = -1;

		/// <summary>
		/// Only prints the address to the console, unlike Unity, which opens it with the system's
		/// handler.
		/// </summary>
		public static void OpenURL(string url)
		{
			Console.WriteLine("OpenURL: " + url);
		}
	}

	public static class SystemInfo
	{
		/// <summary>
		/// Always the fixed text PC here, unlike Unity, which reports the actual device's model.
		/// </summary>
		public static string deviceModel { get { return "PC"; } }
	}

	public static class Debug
	{
		/// <summary>
		/// Writes only to standard output, unlike Unity, which sends the message to its own console
		/// and log.
		/// </summary>
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}
	}

	/// <summary>Draws nothing; keeps the last label's text.</summary>
	public static class GUI
	{
		public static Color color = Color.white;
		public static string lastLabel { get; private set; }

		public static void Label(Rect position, string text)
		{
			lastLabel = text;
		}
	}

	/// <summary>Kept in PlayerPrefs.txt in the working folder: read at first use, written by Save().</summary>
	public static class PlayerPrefs
	{
		const string FileName = "PlayerPrefs.txt";
		static Dictionary<string, object> values;

		static Dictionary<string, object> Values
		{
			get
			{
				if (values == null)
				{
					values = new Dictionary<string, object>();
					if (File.Exists(FileName))
					{
						foreach (string line in File.ReadAllLines(FileName))
						{
							string[] parts = line.Split('\t', 3);
							if (parts.Length < 3) continue;
							if (parts[0] == "i") values[parts[1]] = int.Parse(parts[2], CultureInfo.InvariantCulture);
							else if (parts[0] == "f") values[parts[1]] = float.Parse(parts[2], CultureInfo.InvariantCulture);
							else values[parts[1]] = parts[2];
						}
					}
				}
				return values;
			}
		}

		static T Get<T>(string key, T defaultValue)
		{
			object value;
			return Values.TryGetValue(key, out value) && value is T ? (T)value : defaultValue;
		}

		public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
		public static float GetFloat(string key, float defaultValue = 0f) { return Get(key, defaultValue); }
		public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
		public static void SetInt(string key, int value) { Values[key] = value; }
		public static void SetFloat(string key, float value) { Values[key] = value; }
		public static void SetString(string key, string value) { Values[key] = value; }

		public static void Save()
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, object> pair in Values)
			{
				string type = pair.Value is int ? "i" : pair.Value is float ? "f" : "s";
				lines.Add(type + "\t" + pair.Key + "\t" + Convert.ToString(pair.Value, CultureInfo.InvariantCulture));
			}
			File.WriteAllLines(FileName, lines);
		}

		public static void DeleteAll()
		{
			values = new Dictionary<string, object>();
			File.Delete(FileName);
		}

		/// <summary>Forgets what was not saved, as a new start of the program would.</summary>
		internal static void Reload()
		{
			values = null;
		}
	}
}
