using System.Collections.Generic;
using TelveVo.Create3D;

namespace UX.LanviTix.ProcessLayer.Shared.Extensions.GeometrySet
{
	/// <summary>
	/// Represents the static main class for managing GeometrySets  (like mearging e.g.)
	/// Contains an implementation of an <see cref="IGeometrySetExtensions"/> acceesing the implementation.
	/// </summary>
	public static class GeometrySetExtensions
	{
		/// <summary>The actual implementation.</summary>
		public static IGeometrySetExtensions Implementation { get; set; } = new GeometrySetExtensionsImplementation();

		/// <summary>
		/// Methode to merge a list of geometry sets.
		/// </summary>
		/// <param name="sets">The sets to merge.</param>
		public static IList<ITriangleSet> MergeTriangles(this IList<IGeometrySet> sets)
		{
			// The input sets themselves go into the result, and later sets may be merged into
			// earlier ones.
			return Implementation.MergeTriangles(sets);
		}
	}
}
