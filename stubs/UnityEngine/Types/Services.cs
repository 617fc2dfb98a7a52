// Stand-in for Unity's UnityEngine.Random, Debug, PlayerPrefs, Handheld, GL, Graphics and Screen-independent helpers:
// random numbers from a seedable generator, logging to standard output, preferences kept in a text file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class Random
	{
		private static int seedValue = Environment.TickCount;
		private static System.Random generator = new System.Random(seedValue);

		// Unity 4 spelling; setting it restarts the sequence.
		public static int seed
		{
			get { return seedValue; }
			set { InitState(value); }
		}

		public static void InitState(int seed)
		{
			seedValue = seed;
			generator = new System.Random(seed);
		}

		public static float value { get { return (float)generator.NextDouble(); } }

		// Both ends included.
		public static float Range(float min, float max) { return min + (max - min) * (float)generator.NextDouble(); }

		// max excluded; min when the range is empty.
		public static int Range(int min, int max) { return max <= min ? min : generator.Next(min, max); }

		public static Vector2 insideUnitCircle
		{
			get
			{
				double angle = generator.NextDouble() * Math.PI * 2, r = Math.Sqrt(generator.NextDouble());
				return new Vector2((float)(Math.Cos(angle) * r), (float)(Math.Sin(angle) * r));
			}
		}

		public static Vector3 insideUnitSphere
		{
			get
			{
				Vector3 v;
				do { v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f)); } while (v.sqrMagnitude > 1);
				return v;
			}
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(Text(message)); }
		/// <summary>
		/// The context is ignored here and in the warning and error overloads below; in Unity,
		/// clicking the entry in the Console highlights that object in the Hierarchy.
		/// </summary>
		public static void Log(object message, Object context) { Log(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + Text(message)); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + Text(message)); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogException(Exception exception) { Console.WriteLine("Exception: " + exception); }

		/// <summary>
		/// The line and ray overloads draw nothing in this stub; in Unity they draw the line or ray
		/// in the Scene view, for the given duration when one is passed.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
		public static void DrawRay(Vector3 start, Vector3 dir) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }

		private static string Text(object message) { return message == null ? "Null" : message.ToString(); }
	}

	// Preferences live in memory and in a text file (one "key<TAB>type<TAB>value" a line), read on first use; Save writes the file.
	public static class PlayerPrefs
	{
		private static string filePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "BikeGame", "playerprefs.txt");
		private static Dictionary<string, object> values;

		// Setting it switches to that file and reloads from it (a path with no file gives empty preferences).
		public static string FilePath
		{
			get { return filePath; }
			set { filePath = value; values = null; }
		}

		private static Dictionary<string, object> Values
		{
			get
			{
				if (values == null) Load();
				return values;
			}
		}

		public static int GetInt(string key, int defaultValue = 0) { return Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0) { return Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { return Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
		public static void SetInt(string key, int value) { Values[key] = value; }
		public static void SetFloat(string key, float value) { Values[key] = value; }
		public static void SetString(string key, string value) { Values[key] = value ?? ""; }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { Values.Remove(key); }
		public static void DeleteAll() { Values.Clear(); }

		/// <summary>
		/// Unity also writes preferences to disk when the application quits; in this stub nothing
		/// reaches the file unless Save is called.
		/// </summary>
		public static void Save()
		{
			StringBuilder text = new StringBuilder();
			foreach (KeyValuePair<string, object> pair in Values)
			{
				string type = pair.Value is int ? "int" : pair.Value is float ? "float" : "string";
				string value = pair.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(pair.Value, CultureInfo.InvariantCulture);
				text.Append(Escape(pair.Key)).Append('\t').Append(type).Append('\t').Append(Escape(value)).Append('\n');
			}
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(filePath)));
			File.WriteAllText(filePath, text.ToString());
		}

		private static void Load()
		{
			values = new Dictionary<string, object>();
			if (!File.Exists(filePath)) return;
			foreach (string line in File.ReadAllLines(filePath))
			{
				string[] parts = line.Split('\t');
				if (parts.Length != 3) continue;
				string key = Unescape(parts[0]), value = Unescape(parts[2]);
				if (parts[1] == "int") values[key] = int.Parse(value, CultureInfo.InvariantCulture);
				else if (parts[1] == "float") values[key] = float.Parse(value, CultureInfo.InvariantCulture);
				else values[key] = value;
			}
		}

		private static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }

		private static string Unescape(string s)
		{
			StringBuilder b = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] == '\\' && i + 1 < s.Length)
				{
					char c = s[++i];
					b.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
				}
				else b.Append(s[i]);
			}
			return b.ToString();
		}
	}

	public static class Handheld
	{
		/// <summary>
		/// Plays nothing: it prints the path and returns true, and the overloads below ignore the
		/// colour and modes; in Unity this plays the movie full screen on a handheld device.
		/// </summary>
		public static bool PlayFullScreenMovie(string path)
		{
			Console.WriteLine("PlayFullScreenMovie: " + path);
			return true;
		}

		public static bool PlayFullScreenMovie(string path, Color bgColor) { return PlayFullScreenMovie(path); }
		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode) { return PlayFullScreenMovie(path); }
		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode) { return PlayFullScreenMovie(path); }
	}

	public static class GL
	{
		/// <summary>
		/// Empty here; Unity clears the depth and/or colour buffer of the current render target.
		/// </summary>
		public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor) { }
	}

	public class Graphics
	{
		/// <summary>
		/// Empty here, so dest is left unchanged; in Unity, Blit copies source into dest, through
		/// the material's shader when one is given.
		/// </summary>
		public static void Blit(Texture source, RenderTexture dest) { }
		public static void Blit(Texture source, RenderTexture dest, Material mat) { }
	}

	public enum FullScreenMovieControlMode { Full = 0, Minimal = 1, CancelOnInput = 2, Hidden = 3 }
	public enum FullScreenMovieScalingMode { None = 0, AspectFit = 1, AspectFill = 2, Fill = 3 }
	public enum ThreadPriority { Low = 0, BelowNormal = 1, Normal = 2, High = 4 }
	public enum Space { World = 0, Self = 1 }

	public struct Resolution
	{
		public int width { get; set; }
		public int height { get; set; }
		public int refreshRate { get; set; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class RangeAttribute : Attribute
	{
		public readonly float min, max;
		public RangeAttribute(float min, float max) { this.min = min; this.max = max; }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0, m_Type1, m_Type2;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2) : this(requiredComponent) { m_Type1 = requiredComponent2; }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute { }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { componentMenu = menuName; }
		public string componentMenu { get; private set; }
	}
}
