// Stand-in for the engine (Unity): vectors, rotations, colours and the math helpers that the scripts call.
using System;
using System.Globalization;

namespace UnityEngine
{
	/// <summary>
	/// Vector, colour and math helpers that compute as their Unity namesakes do for the members
	/// shown. Results part from the engine in two places: the rotation here turns vectors by its
	/// Euler z angle only, and Random.Range draws from the seeded Host.random.
	/// </summary>
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 zero => new Vector2(0, 0);
		public float magnitude => (float)Math.Sqrt(x * x + y * y);
		public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
		public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);

		// The unsigned angle in degrees between the two directions.
		public static float Angle(Vector2 from, Vector2 to)
		{
			var d = from.magnitude * to.magnitude;
			return d == 0 ? 0 : (float)(Math.Acos(Math.Clamp((from.x * to.x + from.y * to.y) / d, -1, 1)) * 180 / Math.PI);
		}
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero => new Vector3(0, 0, 0);
		internal static Vector3 up => new Vector3(0, 1, 0);
		public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
		public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
	}

	// Plain: kept as Euler angles; only the turn about z rotates vectors, as the 2D scripts need.
	public struct Quaternion
	{
		public Vector3 eulerAngles;
		public static Quaternion identity => new Quaternion();
		public static Quaternion Euler(float x, float y, float z) => Euler(new Vector3(x, y, z));
		/// <summary>
		/// Angles keep their sign here, so Euler(0, 0, -30) reads back as -30, where Unity's
		/// eulerAngles would give 330.
		/// </summary>
		public static Quaternion Euler(Vector3 euler) => new Quaternion { eulerAngles = new Vector3(euler.x % 360, euler.y % 360, euler.z % 360) };

		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			var a = q.eulerAngles.z * Math.PI / 180;
			return new Vector3((float)(v.x * Math.Cos(a) - v.y * Math.Sin(a)), (float)(v.x * Math.Sin(a) + v.y * Math.Cos(a)), v.z);
		}
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color white => new Color(1, 1, 1, 1);
		public static bool operator ==(Color x, Color y) => x.r == y.r && x.g == y.g && x.b == y.b && x.a == y.a;
		public static bool operator !=(Color x, Color y) => !(x == y);
		public override bool Equals(object o) => o is Color c && this == c;
		public override int GetHashCode() => (r, g, b, a).GetHashCode();
	}

	public struct Color32
	{
		public byte r, g, b, a;
		public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static implicit operator Color(Color32 c) => new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
		public static implicit operator Color32(Color c) => new Color32(Byte(c.r), Byte(c.g), Byte(c.b), Byte(c.a));
		static byte Byte(float x) => (byte)Math.Round(Mathf.Clamp01(x) * 255);
		public override string ToString() => $"RGBA({r}, {g}, {b}, {a})";
	}

	public static class ColorUtility
	{
		public static string ToHtmlStringRGB(Color color)
		{
			Color32 c = color;
			return $"{c.r:X2}{c.g:X2}{c.b:X2}";
		}
	}

	public static class Mathf
	{
		public static float Floor(float f) => (float)Math.Floor(f);
		public static float Ceil(float f) => (float)Math.Ceiling(f);
		public static float Round(float f) => (float)Math.Round(f);
		public static float Abs(float f) => Math.Abs(f);
		public static float Sqrt(float f) => (float)Math.Sqrt(f);
		public static float Clamp01(float value) => Math.Clamp(value, 0, 1);
	}

	public static class Random
	{
		// The int overload excludes max; the float one includes it.
		public static int Range(int min, int max) => max <= min ? min : Host.random.Next(min, max);
		public static float Range(float min, float max) => min + (max - min) * (Host.random.Next(0, (1 << 24) + 1) / (float)(1 << 24));
	}
}
