using System.Collections.Generic;

namespace UX.LanviTix.ProcessLayer.Shared.Interfaces
{
	/// <summary>
	/// Interface to handle the PathVisualizationConfiguration
	/// </summary>
	public interface IPathColorConfigurationManager
	{
		/// <summary>
		/// The set whose configurations are used when colouring paths.
		/// </summary>
		IPathColorConfigurationSet ActiveConfigurationSet { get; set; }
		IEnumerable<IPathColorConfigurationSet> ColorConfigurationSets { get; }
	}
}
