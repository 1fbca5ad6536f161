using System.Collections.Generic;

using TelveVo.Create3D;

namespace UX.LanviTix.ProcessLayer.Shared.Extensions.GeometrySet
{
	/// <summary>
	/// Interface to extended standard methodes of a <see cref="IGeometrySet"/>.
	/// </summary>
	public interface IGeometrySetExtensions
	{
		/// <summary>
		/// Methode to merge a list of geometry sets.
		/// </summary>
		/// <param name="sets">The sets to merge.</param>
		IList<ITriangleSet> MergeTriangles(IList<IGeometrySet> sets);
	}
}
