using System.Collections.Generic;

using TelveVo.Create3D;

namespace UX.LanviTix.ProcessLayer.Shared.Interfaces
{
	/// <summary>
	/// Interface of a path pathcolor configurationset
	/// </summary>
	public interface IPathColorConfigurationSet : INamed
	{
		string Description {get;}
		string Id { get; }
		/// <summary>
		/// The configuration is chosen by the name prefix "rcs" or "geo", falling back to the first
		/// entry.
		/// </summary>
		IEnumerable<IPathColorConfiguration> PathColorConfiguration { get; }
	}
}
