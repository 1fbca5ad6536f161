using System;
using System.Collections.Generic;

using TelveVo.Create3D;

namespace UX.LanviTix.ProcessLayer.Shared.Utilities
{
	/// <summary>
	/// Lets a caller evaluate a candidate configuration before applying it. TryConfigOnPositions
	/// leaves the statements unchanged, while ApplyConfigOnPositions writes the configuration to
	/// them.
	/// </summary>
	public interface IPositionConfigFinder
	{
		/// <summary>
		/// Tries the <paramref name="initialConfig"/> on <paramref name="statements"/> and gives back the number of valid positions and how much results were positive.
		/// Doesn't apply the configuration.
		/// </summary>
		/// <param name="statements">The <see cref="IPositionStatement"/>s.</param>
		/// <param name="initialConfig">The config value.</param>
		/// <param name="numberOfValidReturnConfigs">The number of valid positions.</param>
		/// <returns>The reachabiliy after applying the addition config.s</returns>
		IEnumerable<System.Tuple<string, PositionStatus>> TryConfigOnPositions(IEnumerable<IPositionStatement> statements, string initialConfig, out int numberOfValidReturnConfigs);

		/// <summary>
		/// Applies the configuration <paramref name="initialConfig"/> on the <paramref name="statements"/>.
		/// </summary>
		/// <param name="statements">The <see cref="IPositionStatement"/>.</param>
		/// <param name="initialConfig">The config to be applied.</param>
		void ApplyConfigOnPositions(IEnumerable<IPositionStatement> statements, string initialConfig);
	}
}
