using System;
using System.Collections.Generic;

using TelveVo.Create3D;
using TelveVo.Create3D.Rrs.Landalia;

namespace UX.LanviTix.ProcessLayer.Shared.Utilities
{
	/// <summary> Interface for the <see cref="PathConfigFinder"/>. </summary>
	public interface IPathConfigFinder
	{
		/// <summary>Gets or sets the allowed initial values for configuration search.</summary>
		public IEnumerable<String> AllowedInitialConfigValues { get; set; }

		/// <summary>Set the AllowedInitialConfigValuesFromController</summary>
		public void SetAllowedInitialConfigValuesFromController(IRobotController controller);

		/// <summary>Try each allowed initial value to make path feasible.</summary>
		public void ApplyBestConfig(IEnumerable<IStatement> statements);

		/// <summary>Try each allowed initial value to make path feasible.</summary>
		public void ApplyBestConfig(IStatement statement);
	}

}
