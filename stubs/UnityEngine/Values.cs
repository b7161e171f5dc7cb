// Stand-in for Unity's UnityEngine (values).
using System;

namespace UnityEngine
{
public struct Vector3
{
	public static readonly Vector3 zero = new Vector3(), one = new Vector3(1f, 1f, 1f);
	public float x, y, z;
	public float magnitude { get { return Mathf.Sqrt(x * x + y * y + z * z); } }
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
	public override string ToString()
	{
		return string.Format("({0:F1}, {1:F1}, {2:F1})", x, y, z);
	}
}
public struct Color
{
	public float r, g, b, a;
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
	public static float Floor(float f)
	{
		return MathF.Floor(f);
	}
	public static float Sqrt(float f)
	{
		return MathF.Sqrt(f);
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
}
}
