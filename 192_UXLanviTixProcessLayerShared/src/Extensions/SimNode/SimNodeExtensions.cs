using System.Collections.Generic;

using TelveVo.Create3D;

namespace UX.LanviTix.ProcessLayer.Shared.Extensions.SimNode
{
	/// <summary>
	/// Represents the static main class for managing SimNodes  (like geometrySets e.g.)
	/// Contains an implementation of an <see cref="ISimNodeExtensions"/> acceesing the implementation.
	/// </summary>
	public static class SimNodeExtensions
	{
		/// <summary>The actual implementation.</summary>
		public static ISimNodeExtensions Implementation { get; set; } = new SimNodeExtensionsImplementation();

		/// <summary>
		/// Clones the GeometrySets to list.
		/// </summary>
		/// <param name="simNode">The simNode.</param>
		/// <returns>simpleSets of the ISimNode as list</returns>
		public static IList<IGeometrySet> CopyGeometrySets(this ISimNode simNode)
		{
			// Goes through the replaceable Implementation; the default one returns an empty list
			// for a null node rather than throwing.
			return Implementation.CopyGeometrySets(simNode);
		}
	}
}
