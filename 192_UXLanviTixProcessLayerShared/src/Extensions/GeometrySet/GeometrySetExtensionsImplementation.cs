using System.Collections.Generic;

using TelveVo.Create3D;

namespace UX.LanviTix.ProcessLayer.Shared.Extensions.GeometrySet
{
	/// <summary>The implementation for the <see cref="GeometrySetExtensions"/>.</summary>
	public class GeometrySetExtensionsImplementation : IGeometrySetExtensions
	{
		/// <summary>
		/// Implementation of <see cref="GeometrySetExtensions.MergeTriangles"/>.
		/// </summary>
		/// <inheritdoc cref="GeometrySetExtensions.MergeTriangles"/>
		public IList<ITriangleSet> MergeTriangles(IList<IGeometrySet> sets)
		{
			var result = new List<ITriangleSet>();
			if (sets == null)
			{
				return result;
			}

			for (var i = 0; i < sets.Count; i++)
			{
				if (sets[i] is ITriangleSet mergeGeometrySet)
				{
					var merged = false;
					//Using 200 Triangleset Blocks instead of 900 Geometryset length to be able to swap Set appearance without remeshing all sets (Gizmo like behavior)
					if (i > 0 && i % 200 != 0 && result.Count > 0 && result[result.Count - 1].MergeSetBase(mergeGeometrySet))
					{
						merged = true;
					}

					if (!merged)
					{
						result.Add(mergeGeometrySet);
					}
				}
			}

			return result;
		}
	}
}
