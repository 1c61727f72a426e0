/*
 * Static ProGrids helpers. Two axis masks keep or zero one component of a Vector3, treating a
 * negative axis like its positive one, and a lookup turns a snap unit into a scale factor. Two
 * empty class attributes follow. Any unlisted enum value falls through to an unchanged vector or a
 * factor of 1.
 */
using UnityEngine;

namespace ProGrids
{
	public static class pg_Enum
	{
		/**
		 *	\brief Return a Vector3 value that masks axis. Ex. Vector3(1,0,0) REMOVE Axis.X => Vector(0,0,0)
		 */
		public static Vector3 InverseAxisMask(Vector3 v, Axis axis)
		{
			// Zeroes only the named component: (1,2,3) with Y or NegY gives (1,0,3).
			switch(axis)
			{
				case Axis.X:
				case Axis.NegX:
					return Vector3.Scale(v, new Vector3(0f, 1f, 1f));
				
				case Axis.Y:
				case Axis.NegY:
					return Vector3.Scale(v, new Vector3(1f, 0f, 1f));
				
				case Axis.Z:
				case Axis.NegZ:
					return Vector3.Scale(v, new Vector3(1f, 1f, 0f));
			}
			return v;
		}

		/**
		 *	\brief Given a Vector3 and an Axis, returns the values of that axis.  Ex. Vector3(1,2,3) PART Axis.X => Vector3(1,0,0)
		 */
		public static Vector3 AxisMask(Vector3 v, Axis axis)
		{
			// Keeps only the named component: (1,2,3) with NegZ gives (0,0,3).
			switch(axis)
			{
				case Axis.X:
				case Axis.NegX:
					return Vector3.Scale(v, new Vector3(1f, 0f, 0f));
				
				case Axis.Y:
				case Axis.NegY:
					return Vector3.Scale(v, new Vector3(0f, 1f, 0f));
				
				case Axis.Z:
				case Axis.NegZ:
					return Vector3.Scale(v, new Vector3(0f, 0f, 1f));
			}
			return v;
		}

		/**
		 *	\brief Returns the value in meters of a given snap unit.  Does not do any conversions!
		 */
		public static float SnapUnitValue(SnapUnit su)
		{
			switch(su)
			{
				case SnapUnit.Meter:
					return 1f;

				case SnapUnit.Centimeter:
					return .01f;

				case SnapUnit.Millimeter:
					return .001f;

				case SnapUnit.Inch:
					return 0.025399987f;

				case SnapUnit.Foot:
					return 0.3048f;

				case SnapUnit.Yard:
					return 0.9144f;

				case SnapUnit.Parsec:
					return 5f;
			}

			return 1f;
		}
	}

	/**
	 *	\brief When this attribute is marked on a MonoBehavior, snapping will not occur when any child of this object moves.
	 */
	[System.AttributeUsageAttribute(System.AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
	public class ProGridsNoSnapAttribute : System.Attribute {}

	/// <summary>
	/// A marker with no members; like ProGridsNoSnapAttribute, it can be placed once on a class and
	/// passes to subclasses.
	/// </summary>
	[System.AttributeUsageAttribute(System.AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
	public class ProGridsConditionalSnapAttribute : System.Attribute {}
}
