/*
 * Small vector helpers: a y-flattening extension, a slerp wrapper, a planar angle and an average
 * of points.
 */
using UnityEngine;
using System.Collections.Generic;

namespace VectorUtility
{
	public static class VectorEx {
		/// <summary>
		/// vec is a struct copy, so the caller's vector is unchanged; only y is zeroed.
		/// </summary>
		public static Vector3 SetY0W0( this Vector3 vec ){
			vec.y = 0.0f;
			return vec;
		}

		public static Quaternion LerpTo( this Quaternion from, Quaternion to, float t ){
			return Quaternion.Slerp( from, to, t );
		}

		/// <summary>
		/// Angle in degrees from the x axis, from -180 to 180: from (0,0) to (0,1) gives 90.
		/// </summary>
		public static float GetAngle( Vector2 from, Vector2 to )
		{
			float dx = to.x - from.x;
			float dy = to.y - from.y;
			float rad = Mathf.Atan2(dy, dx);
			return rad * Mathf.Rad2Deg;
		}
		/// <summary>
		/// Uses only x and y; z is ignored.
		/// </summary>
		public static float GetAngle( Vector3 from, Vector3 to )
		{
			float dx = to.x - from.x;
			float dy = to.y - from.y;
			float rad = Mathf.Atan2(dy, dx);
			return rad * Mathf.Rad2Deg;
		}
		public static Vector2 Average( List<Vector2> array )
		{
			float sumX = 0.0f;
			float sumY = 0.0f;

			int len = array.Count;

			foreach( Vector2 vec in array ){
				sumX += vec.x;
				sumY += vec.y;
			}

			// An empty list makes len 0, so both components come out NaN.
			return new Vector2( sumX / len, sumY / len );
		}
	}
}
