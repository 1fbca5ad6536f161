using System.Collections.Generic;

using TelveVo.Create3D;

namespace UX.LanviTix.ProcessLayer.Shared.Interfaces
{
	/// <summary>
	/// Interface of the path color configurations
	/// </summary>
	public interface IPathColorConfiguration : INamed
	{
		/// <summary>
		/// Candidates for ColorDefinition; the matching definition with the highest Priority wins.
		/// </summary>
		IEnumerable<IPathColorDefinition> PathColorDefinitions { get; }
	}
}
