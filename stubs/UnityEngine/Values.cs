// Stand-in for Unity's UnityEngine (values).
using System;

namespace UnityEngine
{
public struct Vector3
{
	public static readonly Vector3 zero = new Vector3(), one = new Vector3(1f, 1f, 1f);
	public float x, y, z;
	public float magnitude { get { return Mathf.Sqrt(x * x + y * y + z * z); } }
	public Vector3 normalized { get { return magnitude > 1e-5f ? this / magnitude : zero; } }
	public Vector3(float a, float b, float c = 0f)
	{
		x = a; y = b; z = c;
	}
	public static Vector3 operator +(Vector3 a, Vector3 b)
	{
		return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
	}
	public static Vector3 operator -(Vector3 a, Vector3 b)
	{
		return a + -b;
	}
	public static Vector3 operator -(Vector3 a)
	{
		return a * -1f;
	}
	public static Vector3 operator *(Vector3 a, float d)
	{
		return Scale(a, new Vector3(d, d, d));
	}
	public static Vector3 operator *(float d, Vector3 a)
	{
		return a * d;
	}
	public static Vector3 operator /(Vector3 a, float d)
	{
		return new Vector3(a.x / d, a.y / d, a.z / d);
	}
	public static bool operator ==(Vector3 a, Vector3 b)
	{
		return (a - b).magnitude < 1e-5f;
	}
	public static bool operator !=(Vector3 a, Vector3 b)
	{
		return !(a == b);
	}
	public static Vector3 Scale(Vector3 a, Vector3 b)
	{
		return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
	}
	public static float Distance(Vector3 a, Vector3 b)
	{
		return (a - b).magnitude;
	}
	public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
	{
		return a + (b - a) * Mathf.Clamp01(t);
	}
	public override string ToString()
	{
		return string.Format("({0:F1}, {1:F1}, {2:F1})", x, y, z);
	}
}
public struct Color
{
	public static readonly Color white = new Color(1f, 1f, 1f, 1f);
	public float r, g, b, a;
	public Color(float cr, float cg, float cb, float ca)
	{
		r = cr; g = cg; b = cb; a = ca;
	}
}
public struct Resolution
{
	public int width, height, refreshRate;
	internal Resolution(int w, int h)
	{
		width = w; height = h; refreshRate = 60;
	}
}
public static class Mathf
{
	public const float PI = MathF.PI;
	public static int Max(int a, int b)
	{
		return a > b ? a : b;
	}
	public static float Max(float a, float b)
	{
		return a > b ? a : b;
	}
	public static int Min(int a, int b)
	{
		return a < b ? a : b;
	}
	public static float Min(float a, float b)
	{
		return a < b ? a : b;
	}
	public static int Abs(int v)
	{
		return Math.Abs(v);
	}
	public static float Abs(float v)
	{
		return Math.Abs(v);
	}
	public static float Clamp(float v, float a, float b)
	{
		return v < a ? a : v > b ? b : v;
	}
	public static float Clamp01(float v)
	{
		return Clamp(v, 0f, 1f);
	}
	public static float Floor(float f)
	{
		return MathF.Floor(f);
	}
	public static int FloorToInt(float f)
	{
		return (int)Floor(f);
	}
	public static int RoundToInt(float f)
	{
		return (int)Math.Round(f);
	}
	public static float Sqrt(float f)
	{
		return MathF.Sqrt(f);
	}
	public static float Sin(float f)
	{
		return MathF.Sin(f);
	}
	public static float Lerp(float a, float b, float t)
	{
		return a + (b - a) * Clamp01(t);
	}
}
public static class Random
{
	static System.Random r;
	static int s;
	public static int seed
	{
		get { return s; }
		set { s = value; r = new System.Random(value); }
	}
	public static int Range(int a, int b)
	{
		return r.Next(a, b);
	}
	public static float Range(float a, float b)
	{
		return a + (float)r.NextDouble() * (b - a);
	}
}
}
