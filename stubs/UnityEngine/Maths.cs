// Stand-in for the Unity engine, which can't run here: its maths types, with only the members that
// the game, the host example and the tests use. The vector and quaternion maths is handed on to
// System.Numerics; angles are in degrees, +z is forward and Euler angles apply z, then x, then y.
using Num = System.Numerics;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;

		public Vector2 (float x, float y)
		{
			this.x = x;
			this.y = y;
		}
	}

	public struct Vector3
	{
		public float x, y, z;
		public static readonly Vector3 zero = new Vector3 (), one = new Vector3 (1, 1, 1);
		public static readonly Vector3 right = new Vector3 (1, 0, 0), up = new Vector3 (0, 1, 0), forward = new Vector3 (0, 0, 1);

		public Vector3 (float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public Vector3 (float x, float y) : this (x, y, 0) { }

		internal Vector3 (Num.Vector3 v) : this (v.X, v.Y, v.Z) { }

		internal Num.Vector3 num => new Num.Vector3 (x, y, z);
		public float magnitude => num.Length ();
		/// <summary>
		/// A zero-length vector gives zero here. Only an exact zero gets that answer in this stub,
		/// whereas Unity also gives zero for lengths below 1e-5.
		/// </summary>
		public Vector3 normalized => magnitude == 0 ? zero : this / magnitude;

		public static float Dot (Vector3 a, Vector3 b) => Num.Vector3.Dot (a.num, b.num);
		public static float Distance (Vector3 a, Vector3 b) => (a - b).magnitude;
		public static Vector3 Lerp (Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp01 (t);

		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3 (a.num + b.num);
		public static Vector3 operator - (Vector3 a, Vector3 b) => new Vector3 (a.num - b.num);
		public static Vector3 operator - (Vector3 a) => new Vector3 (-a.num);
		public static Vector3 operator * (Vector3 a, float d) => new Vector3 (a.num * d);
		public static Vector3 operator * (float d, Vector3 a) => a * d;
		public static Vector3 operator / (Vector3 a, float d) => new Vector3 (a.num / d);

		public override string ToString () => string.Format (System.Globalization.CultureInfo.InvariantCulture, "({0:0.00}, {1:0.00}, {2:0.00})", x, y, z);
	}

	public struct Quaternion
	{
		internal Num.Quaternion q;
		public static readonly Quaternion identity = new Quaternion (Num.Quaternion.Identity);

		internal Quaternion (Num.Quaternion q)
		{
			this.q = q;
		}

		public static Quaternion Euler (float x, float y, float z) => new Quaternion (Num.Quaternion.CreateFromYawPitchRoll (y * Mathf.Deg2Rad, x * Mathf.Deg2Rad, z * Mathf.Deg2Rad));
		public static Quaternion Euler (Vector3 euler) => Euler (euler.x, euler.y, euler.z);
		public static Quaternion AngleAxis (float angle, Vector3 axis) => new Quaternion (Num.Quaternion.CreateFromAxisAngle (axis.normalized.num, angle * Mathf.Deg2Rad));
		public static Quaternion Inverse (Quaternion rotation) => new Quaternion (Num.Quaternion.Inverse (rotation.q));

		// Read back from where the rotation takes forward, right and up; each angle in 0 to 360.
		public Vector3 eulerAngles {
			get {
				Vector3 f = this * Vector3.forward;
				Vector3 e = new Vector3 (Mathf.Asin (-Mathf.Clamp (f.y, -1, 1)), Mathf.Atan2 (f.x, f.z), Mathf.Atan2 ((this * Vector3.right).y, (this * Vector3.up).y)) * Mathf.Rad2Deg;
				return new Vector3 (Mathf.Repeat (e.x, 360), Mathf.Repeat (e.y, 360), Mathf.Repeat (e.z, 360));
			}
		}

		public static Quaternion operator * (Quaternion a, Quaternion b) => new Quaternion (a.q * b.q);
		public static Vector3 operator * (Quaternion rotation, Vector3 point) => new Vector3 (Num.Vector3.Transform (point.num, rotation.q));
	}

	public struct Matrix4x4
	{
		// System.Numerics multiplies row vectors, so Unity's a * b is b * a here.
		internal Num.Matrix4x4 m;
		public static readonly Matrix4x4 identity = new Matrix4x4 { m = Num.Matrix4x4.Identity };

		public static Matrix4x4 TRS (Vector3 position, Quaternion rotation, Vector3 scale) => new Matrix4x4 {
			m = Num.Matrix4x4.CreateScale (scale.num) * Num.Matrix4x4.CreateFromQuaternion (rotation.q) * Num.Matrix4x4.CreateTranslation (position.num)
		};

		public Matrix4x4 inverse {
			get {
				Num.Matrix4x4.Invert (m, out Num.Matrix4x4 result);
				return new Matrix4x4 { m = result };
			}
		}

		public Vector3 MultiplyPoint (Vector3 point) => new Vector3 (Num.Vector3.Transform (point.num, m));
		public static Matrix4x4 operator * (Matrix4x4 a, Matrix4x4 b) => new Matrix4x4 { m = b.m * a.m };
	}

	public struct Color
	{
		public float r, g, b, a;
		public static readonly Color yellow = new Color (1, 0.92f, 0.016f, 1), cyan = new Color (0, 1, 1, 1);

		public Color (float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect (float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}

		public bool Contains (Vector2 point) => point.x >= x && point.x < x + width && point.y >= y && point.y < y + height;
	}

	public struct Ray
	{
		public Vector3 origin, direction;

		public Ray (Vector3 origin, Vector3 direction)
		{
			this.origin = origin;
			this.direction = direction.normalized;
		}
	}

	public static class Mathf
	{
		public const float Deg2Rad = System.MathF.PI / 180, Rad2Deg = 180 / System.MathF.PI;

		public static float Abs (float f) => System.Math.Abs (f);
		public static int Abs (int value) => System.Math.Abs (value);
		public static float Sqrt (float f) => System.MathF.Sqrt (f);
		public static float Tan (float f) => System.MathF.Tan (f);
		public static float Asin (float f) => System.MathF.Asin (f);
		public static float Atan2 (float y, float x) => System.MathF.Atan2 (y, x);
		public static int RoundToInt (float f) => (int)System.Math.Round (f);
		public static float Clamp (float value, float min, float max) => System.Math.Clamp (value, min, max);
		public static int Clamp (int value, int min, int max) => System.Math.Clamp (value, min, max);
		public static float Clamp01 (float value) => Clamp (value, 0, 1);
		/// <summary>
		/// Unlike Unity, which clamps the result to 0 through length, this stub does no clamping,
		/// so floating-point rounding can leave the result a hair outside that range.
		/// </summary>
		public static float Repeat (float t, float length) => t - System.MathF.Floor (t / length) * length;
		public static float Lerp (float a, float b, float t) => a + (b - a) * Clamp01 (t);

		public static float LerpAngle (float a, float b, float t)
		{
			float delta = Repeat (b - a, 360);
			return a + (delta > 180 ? delta - 360 : delta) * Clamp01 (t);
		}
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random ();

		public static int Range (int min, int max) => random.Next (min, max);
	}
}
