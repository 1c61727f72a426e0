/*
 * Small extension methods: a linear search of a Transform array by equality, the sum of a vector's
 * three components, and a viewport test for whether a point lies on screen in front of the camera.
 */
using UnityEngine;

namespace ProGrids
{
	/**
	 *	\brief ProGrids container class.
	 */
	public static class PGExtensions
	{
		public static bool Contains(this Transform[] t_arr, Transform t)
		{
			for(var i = 0; i < t_arr.Length; i++)
				if(t_arr[i] == t) return true;
			return false;
		}

		public static float Sum(this Vector3 v)
		{
			return v[0] + v[1] + v[2];
		}

		public static bool InFrustum(this Camera cam, Vector3 point)
		{
			var vp = cam.WorldToViewportPoint(point);
			return vp.x >= 0.0f && vp.x <= 1.0f && vp.y >= 0.0f && vp.y <= 1.0f && vp.z >= 0.0f;
		}
	}
}
