using System.Collections.Generic;

using TelveVo.Create3D;

namespace UX.LanviTix.ProcessLayer.Shared.Extensions.SimNode
{
	/// <summary>
	/// Interface to extended standard methodes of a <see cref="ISimNode"/>.
	/// </summary>
	public interface ISimNodeExtensions
	{
		/// <summary>
		/// Clones the GeometrySets in a list.
		/// </summary>
		/// <param name="simNode">The simnode.</param>
		/// <returns>Simple sets of the ISimNode as list.</returns>
		IList<IGeometrySet> CopyGeometrySets(ISimNode simNode);
	}
}
