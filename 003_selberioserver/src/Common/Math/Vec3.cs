/*
 * Mutable 3D float vector held by reference: x, y and z are public fields marked as XML
 * attributes, the operators return new instances, and Normalize changes the vector in place while
 * normalized returns a copy. ZERO and ONE are single shared instances built once by the static
 * constructor, so callers must not modify them.
 */
using System;
using System.Xml.Serialization;

namespace MMO.Common.Mathv
{
	[Serializable()]
	public class Vec3
	{
        /// <summary>
        /// Copies the components so the new vector changes independently; other must not be null.
        /// </summary>
        public Vec3(Vec3 other)
        {
            x = other.x;
            y = other.y;
            z = other.z;
        }

        public Vec3()
		{
		}

		private static readonly Vec3 _zero;
		private static readonly Vec3 _one;

        public static Vec3 ZERO { get { return _zero; } }
        public static Vec3 ONE { get { return _one; } }

        [System.Xml.Serialization.XmlAttribute()]
		public float x;

		[System.Xml.Serialization.XmlAttribute()]
		public float y;

		[System.Xml.Serialization.XmlAttribute()]
		public float z;

		static Vec3()
		{
			_zero = new Vec3(0.0f, 0.0f, 0.0f);
			_one = new Vec3(1.0f, 1.0f, 1.0f);
		}

		public Vec3(float _x, float _y, float _z)
		{
			x = _x;
			y = _y;
			z = _z;
		}

		public float Len()
		{
			return (float)Math.Sqrt(x * x + y * y + z * z);
		}

        /// <summary>
        /// Returns the length from before the division; a zero vector gives l = 0, and each
        /// component becomes NaN.
        /// </summary>
        public float Normalize()
        {
            float l = Len();

            x /= l;
            y /= l;
            z /= l;

            return l;
        }

        public Vec3 normalized
        {
            get
            {
                float l = Len();
                return new Vec3(x / l, y / l, z / l);
            }
        }

		public static Vec3 operator+ (Vec3 v0, Vec3 v1)
		{
			return new Vec3(v0.x + v1.x, v0.y + v1.y, v0.z + v1.z);
		}

		public static Vec3 operator* (Vec3 v0, float val)
		{
			return new Vec3(v0.x * val, v0.y * val, v0.z * val);
		}

        /// <summary>
        /// Component-wise product, not a dot or cross product: (1,2,3)*(4,5,6) = (4,10,18).
        /// </summary>
        public static Vec3 operator*(Vec3 v0, Vec3 v1)
        {
            return new Vec3(v0.x * v1.x, v0.y * v1.y, v0.z * v1.z);
        }

        public static Vec3 operator-(Vec3 v0, Vec3 v1)
        {
            return new Vec3(v0.x - v1.x, v0.y - v1.y, v0.z - v1.z);
        }

        /// <summary>
        /// Progress is not clamped, so values outside [0, 1] extrapolate past v0 or v1.
        /// </summary>
        public static Vec3 Lerp(Vec3 v0, Vec3 v1, float progress)
        {
            return new Vec3(
                v0.x + (v1.x - v0.x) * progress,
                v0.y + (v1.y - v0.y) * progress,
                v0.z + (v1.z - v0.z) * progress
                );
        }

        public static float Distance(Vec3 v0, Vec3 v1)
        {
            return (v0 - v1).Len();
        }

        /// <summary>
        /// Zeroing y gives the horizontal distance in the x-z plane: (0,5,0) to (3,0,4) gives 5.
        /// </summary>
        public static float Distance2D(Vec3 v0, Vec3 v1)
        {
            return new Vec3(v0.x - v1.x, 0.0f, v0.z - v1.z).Len();
        }

        /// <summary>
        /// Heading in radians measured from +z toward +x, in the range -pi to pi: (1,0,0) gives
        /// pi/2 and (0,0,1) gives 0.
        /// </summary>
        public float ToRotation()
        {
            return (float)Math.Atan2(x, z);
        }
    }
}
