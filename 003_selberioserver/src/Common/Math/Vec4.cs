/*
 * Four-float vector with public, writable fields; ZERO is one shared instance, so writing its
 * fields changes it for every caller.
 */
using System;

namespace MMO.Common.Mathv
{
	[Serializable()]
	public class Vec4
	{
		public Vec4()
		{
		}

		private static readonly Vec4 _zero = new Vec4(0.0f, 0.0f, 0.0f, 0.0f);

		public static Vec4 ZERO { get { return _zero; } }

		public float x;
		public float y;
		public float z;
		public float w;

		public Vec4(float _x, float _y, float _z, float _w)
		{
			x = _x;
			y = _y;
			z = _z;
			w = _w;
		}
	}
}
