// Plain stand-in for the Unity engine: the vector and math values the scripts use.
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}
	}

	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public float magnitude { get { return MathF.Sqrt (x * x + y * y + z * z); } }

		public static Vector3 operator -(Vector3 a, Vector3 b)
		{
			return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
		}
	}

	public static class Mathf
	{
		/// <summary>1 for zero or more, else -1.</summary>
		public static float Sign(float f)
		{
			return f >= 0 ? 1 : -1;
		}
	}
}
