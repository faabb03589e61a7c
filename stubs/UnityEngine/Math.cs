// Stand-in for the Unity engine's math types; rotations are handed on to System.Numerics.
using System;
using Numerics = System.Numerics;

namespace UnityEngine {

	public struct Vector3 {
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3 (0, 0, 0); } }

		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator * (Vector3 a, float d) { return new Vector3 (a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator * (float d, Vector3 a) { return a * d; }
		public static Vector3 operator / (Vector3 a, float d) { return new Vector3 (a.x / d, a.y / d, a.z / d); }
		public static bool operator == (Vector3 a, Vector3 b) { return Distance (a, b) < 1e-5f; }
		public static bool operator != (Vector3 a, Vector3 b) { return !(a == b); }
		public override bool Equals (object other) { return other is Vector3 v && this == v; }
		/// <summary>
		/// Every vector hashes to 0 here, unlike Unity, which hashes the components; hashed
		/// collections still work, only slower.
		/// </summary>
		public override int GetHashCode () { return 0; }
		public override string ToString () { return $"({x:0.00}, {y:0.00}, {z:0.00})"; }

		public float magnitude { get { return MathF.Sqrt (x * x + y * y + z * z); } }
		public Vector3 normalized { get { return magnitude > 1e-5f ? this / magnitude : zero; } }
		public static float Distance (Vector3 a, Vector3 b) { return (a - b).magnitude; }
	}

	public struct Quaternion {
		internal Numerics.Quaternion value;
		public static Quaternion identity { get { return new Quaternion { value = Numerics.Quaternion.Identity }; } }

		public static Quaternion LookRotation (Vector3 forward) {
			if (forward.magnitude < 1e-5f)
				return identity;
			forward = forward.normalized;
			return new Quaternion { value = Numerics.Quaternion.CreateFromYawPitchRoll (MathF.Atan2 (forward.x, forward.z), -MathF.Asin (forward.y), 0) };
		}

		public static Quaternion Slerp (Quaternion a, Quaternion b, float t) {
			return new Quaternion { value = Numerics.Quaternion.Slerp (a.value, b.value, Mathf.Clamp (t, 0, 1)) };
		}
	}

	public static class Mathf {
		public static float Clamp (float value, float min, float max) { return Math.Clamp (value, min, max); }
		public static float Lerp (float a, float b, float t) { return a + (b - a) * Clamp (t, 0, 1); }
		public static int Min (int a, int b) { return Math.Min (a, b); }
		public static float MoveTowards (float current, float target, float maxDelta) {
			return Math.Abs (target - current) <= maxDelta ? target : current + Math.Sign (target - current) * maxDelta;
		}
	}

	public static class Random {
		static System.Random generator = new System.Random ();
		public static void InitState (int seed) { generator = new System.Random (seed); }
		/// <summary>
		/// The float range excludes max here, as NextDouble is below 1; Unity's float Range can
		/// return max.
		/// </summary>
		public static float Range (float min, float max) { return min + (float)generator.NextDouble () * (max - min); }
		public static int Range (int min, int max) { return generator.Next (min, max); }

		public static Vector3 insideUnitSphere {
			get {
				Vector3 point;
				do
					point = new Vector3 (Range (-1f, 1f), Range (-1f, 1f), Range (-1f, 1f));
				while (point.magnitude > 1);
				return point;
			}
		}
	}

	public readonly record struct Color (float r, float g, float b, float a) {
		public static Color red { get { return new Color (1, 0, 0, 1); } }
		public static Color white { get { return new Color (1, 1, 1, 1); } }
		public static Color grey { get { return new Color (0.5f, 0.5f, 0.5f, 1); } }
	}
}
