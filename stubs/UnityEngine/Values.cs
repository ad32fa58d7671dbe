// Stand-in for the engine's value types and static services (vectors, colours, maths, random,
// time, screen, input, stored settings, log): a simulated clock, in-memory settings, standard output.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
	}

	public struct Vector3
	{
		public float x, y, z;
		public static readonly Vector3 zero = new Vector3();
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color Lerp(Color x, Color y, float t)
		{
			t = Mathf.Clamp(t, 0, 1);
			return new Color(x.r + (y.r - x.r) * t, x.g + (y.g - x.g) * t, x.b + (y.b - x.b) * t, x.a + (y.a - x.a) * t);
		}
	}

	public static class Mathf
	{
		public static float Max(float a, float b)				{ return Math.Max(a, b); }
		public static float Min(float a, float b)				{ return Math.Min(a, b); }
		public static int	Min(int a, int b)					{ return Math.Min(a, b); }
		public static float Abs(float a)						{ return Math.Abs(a); }
		public static float Sign(float a)						{ return a >= 0 ? 1 : -1; }
		public static float Pow(float a, float p)				{ return (float)Math.Pow(a, p); }
		public static float Clamp(float v, float lo, float hi)	{ return Math.Max(lo, Math.Min(hi, v)); }
		public static float Lerp(float a, float b, float t)		{ return a + (b - a) * Clamp(t, 0, 1); }
	}

	public static class Random
	{
		/// <summary>
		/// The fixed seed, which Reset restores, makes every run repeat the same sequence; Unity
		/// seeds differently on each run.
		/// </summary>
		internal static System.Random rng = new System.Random(1);
		public static float value { get { return (float)rng.NextDouble(); } }
		public static float Range(float min, float max)	{ return min + (float)rng.NextDouble() * (max - min); }
		/// <summary>
		/// max is excluded.
		/// </summary>
		public static int	Range(int min, int max)		{ return max <= min ? min : rng.Next(min, max); }
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float fixedDeltaTime = 0.02f;
		public static float realtimeSinceStartup { get; internal set; }
	}

	public static class Screen
	{
		public static int width = 640, height = 1024;
	}

	public static class Input
	{
		internal static bool down;
		public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Only ints are stored, in memory, so settings are lost when the process ends; Unity keeps
		/// them on disk.
		/// </summary>
		internal static Dictionary<string, int> prefs = new Dictionary<string, int>();
		public static int	GetInt(string key, int defaultValue = 0)	{ int v; return prefs.TryGetValue(key, out v) ? v : defaultValue; }
		public static void	SetInt(string key, int value)				{ prefs[key] = value; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public static class Application
	{
		public static int targetFrameRate = -1;
	}

	public static class QualitySettings
	{
		public static int vSyncCount;
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
}
