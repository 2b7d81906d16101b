// Stands in for the PlayStation Mobile runtime: the math types of Sce.PlayStation.Core.
using System;

namespace Sce.PlayStation.Core
{
	public struct Vector2
	{
		public float X;
		public float Y;

		public Vector2(float x, float y)
		{
			X = x;
			Y = y;
		}

		public float Length()
		{
			return (float)Math.Sqrt(X * X + Y * Y);
		}
	}

	public struct Vector3
	{
		public float X;
		public float Y;
		public float Z;

		public Vector3(float x, float y, float z)
		{
			X = x;
			Y = y;
			Z = z;
		}
	}

	public struct Rectangle
	{
		public float X;
		public float Y;
		public float Width;
		public float Height;

		public Rectangle(float x, float y, float width, float height)
		{
			X = x;
			Y = y;
			Width = width;
			Height = height;
		}
	}

	// A 4x4 matrix that transforms column vectors: (A * B) applied to p is A(B(p)).
	public struct Matrix4
	{
		/// <summary>
		/// The entries live in an array, so a default Matrix4 in this stub has none and throws in
		/// any product or transform, unlike the platform's, whose entries are plain fields.
		/// </summary>
		public float[] M;

		Matrix4(float m00, float m01, float m03, float m10, float m11, float m13, float m22)
		{
			M = new float[16];
			M[0] = m00; M[1] = m01; M[3] = m03;
			M[4] = m10; M[5] = m11; M[7] = m13;
			M[10] = m22; M[15] = 1;
		}

		public static readonly Matrix4 Identity = new Matrix4(1, 0, 0, 0, 1, 0, 1);

		public static Matrix4 Translation(Vector3 t)
		{
			Matrix4 m = new Matrix4(1, 0, t.X, 0, 1, t.Y, 1);
			m.M[11] = t.Z;
			return m;
		}

		public static Matrix4 RotationZ(float radians)
		{
			float c = (float)Math.Cos(radians);
			float s = (float)Math.Sin(radians);
			return new Matrix4(c, -s, 0, s, c, 0, 1);
		}

		public static Matrix4 Scale(Vector3 s)
		{
			return new Matrix4(s.X, 0, 0, 0, s.Y, 0, s.Z);
		}

		public static Matrix4 operator *(Matrix4 a, Matrix4 b)
		{
			Matrix4 r = new Matrix4();
			r.M = new float[16];
			for (int row = 0; row < 4; row++)
				for (int col = 0; col < 4; col++)
					for (int k = 0; k < 4; k++)
						r.M[row * 4 + col] += a.M[row * 4 + k] * b.M[k * 4 + col];
			return r;
		}

		public static Vector2 TransformPoint(Matrix4 m, Vector2 p)
		{
			return new Vector2(m.M[0] * p.X + m.M[1] * p.Y + m.M[3], m.M[4] * p.X + m.M[5] * p.Y + m.M[7]);
		}
	}
}
