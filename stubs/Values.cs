// Stand-in for the engine (UnityEngine, 4.x scripting API), which can't run here: vectors,
// rotations, maths, and the static services that a host sets: time, screen, input, scenes and
// preferences.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		/// <summary>
		/// Prints two decimals per axis, where Unity prints one.
		/// </summary>
		public override string ToString() { return string.Format("({0:F2}, {1:F2}, {2:F2})", x, y, z); }
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

		// Degrees about z, then x, then y, as the engine applies them.
		public static Quaternion Euler(float x, float y, float z)
		{
			return Axis(new Vector3(0, 1, 0), y) * Axis(new Vector3(1, 0, 0), x) * Axis(new Vector3(0, 0, 1), z);
		}

		static Quaternion Axis(Vector3 axis, float degrees)
		{
			float half = degrees * Mathf.Deg2Rad / 2, sin = (float)Math.Sin(half);
			return new Quaternion(axis.x * sin, axis.y * sin, axis.z * sin, (float)Math.Cos(half));
		}

		public Vector3 eulerAngles
		{
			get
			{
				float pitch = (float)Math.Asin(Mathf.Clamp(2 * (w * x - y * z), -1, 1));
				float yaw = (float)Math.Atan2(2 * (w * y + x * z), 1 - 2 * (x * x + y * y));
				float roll = (float)Math.Atan2(2 * (w * z + x * y), 1 - 2 * (x * x + z * z));
				return new Vector3(Degrees(pitch), Degrees(yaw), Degrees(roll));
			}
		}

		static float Degrees(float radians) { return (radians * Mathf.Rad2Deg % 360 + 360) % 360; }

		public static Quaternion operator *(Quaternion a, Quaternion b)
		{
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			float tx = 2 * (q.y * v.z - q.z * v.y), ty = 2 * (q.z * v.x - q.x * v.z), tz = 2 * (q.x * v.y - q.y * v.x);
			return new Vector3(v.x + q.w * tx + q.y * tz - q.z * ty, v.y + q.w * ty + q.z * tx - q.x * tz, v.z + q.w * tz + q.x * ty - q.y * tx);
		}
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public bool Contains(Vector2 point) { return point.x >= x && point.x < x + width && point.y >= y && point.y < y + height; }
	}

	public static class Mathf
	{
		public const float PI = (float)Math.PI;
		public const float Deg2Rad = PI / 180, Rad2Deg = 180 / PI;
		public static float Abs(float value) { return Math.Abs(value); }
		public static float Round(float value) { return (float)Math.Round(value); }
		public static float Clamp(float value, float min, float max) { return Math.Min(Math.Max(value, min), max); }
		public static float Lerp(float from, float to, float t) { return from + (to - from) * Clamp(t, 0, 1); }

		// Lerps the short way round the circle.
		public static float LerpAngle(float from, float to, float t)
		{
			return Lerp(from, from + ((to - from) % 360 + 540) % 360 - 180, t);
		}
	}

	public static class Time
	{
		/// <summary>
		/// These are plain fields that the host advances, whereas in Unity time and deltaTime are
		/// read-only and the engine moves them.
		/// </summary>
		public static float time, deltaTime, timeScale = 1;
	}

	public static class Screen
	{
		public static int width = 1280, height = 800;
	}

	public struct Touch
	{
		public Vector2 position;
	}

	public static class Input
	{
		public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		public static Touch[] touches = new Touch[0];
		public static int touchCount { get { return touches.Length; } }
		/// <summary>
		/// An axis that was never set reads as 0 here, where Unity throws for an axis it has not
		/// set up.
		/// </summary>
		public static float GetAxis(string axisName) { float value; return axes.TryGetValue(axisName, out value) ? value : 0; }
	}

	public static class Application
	{
		// The scene last asked for, so a run shows where it went.
		public static string loadedLevelName;
		/// <summary>
		/// Only records the name and loads nothing, where Unity loads the scene.
		/// </summary>
		public static void LoadLevel(string name) { loadedLevelName = name; }
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Values are held in memory for the process only, unlike Unity, which keeps them between
		/// runs.
		/// </summary>
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		public static int GetInt(string key, int defaultValue) { object value; return values.TryGetValue(key, out value) && value is int ? (int)value : defaultValue; }
		public static float GetFloat(string key, float defaultValue) { object value; return values.TryGetValue(key, out value) && value is float ? (float)value : defaultValue; }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static void SetFloat(string key, float value) { values[key] = value; }
		public static void DeleteAll() { values.Clear(); }
	}
}
