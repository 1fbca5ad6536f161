/*
 * Copies every triangle set of a node's geometry into new, hidden mesh sets created on the same
 * geometry, and returns the copies as a list.
 */
using System.Collections.Generic;
using System.Linq;

using TelveVo.Create3D;

namespace UX.LanviTix.ProcessLayer.Shared.Extensions.SimNode
{
	/// <summary>The implementation for the <see cref="SimNodeExtensions"/>.</summary>
	public class SimNodeExtensionsImplementation : ISimNodeExtensions
	{
		/// <summary>
		/// Implementation of <see cref="SimNodeExtensions.CopyGeometrySets"/>.
		/// </summary>
		/// <inheritdoc cref="SimNodeExtensions.CopyGeometrySets"/>
		public IList<IGeometrySet> CopyGeometrySets(ISimNode? simNode)
		{
			var geometrySets = simNode?.Geometry?.GeometrySets;
			var simpleSets = new List<IGeometrySet>();
			// A null node, geometry or set list gives an empty list.
			if (geometrySets == null)
			{
				return simpleSets;
			}

			foreach (var set in geometrySets)
			{
				// Sets that are not triangle sets are skipped.
				if (set is ITriangleSet mergeGeometrySet)
				{
					var newSet = (ITriangleSet)simNode?.Geometry?.CreateGeometrySet(GeometrySetType.Mesh);
					if (newSet == null)
					{
						// If mesh creation fails, the copies made so far are returned and the
						// remaining sets are skipped.
						return simpleSets;
					}

					newSet.IsVisible = false;
					newSet.AddPoints(mergeGeometrySet.Points?.ToArray());
					newSet.AddTriangles(mergeGeometrySet.Triangles?.ToArray());

					simpleSets.Add(newSet);
				}
			}

			return simpleSets;
		}
	}
}
