/*
 * Implements ICipSafetyData around a safety configuration source and an untyped identifier object.
 * The constructor rejects a null configuration source but accepts null for the second object.
 */
using System;
using BelneVel.SafetyConfig.Common;
using BelneVel.Interfaces.Safety;

namespace BelneVel.SafetyConfig.ViewModel
{
	public class CipSafetyData : ICipSafetyData
	{
		private readonly ISafetyConfigData safetyConfigData;

		private readonly object scidData;
		public CipSafetyData(
			ISafetyConfigData safetyConfigData,
			object scidData)
		{
			this.safetyConfigData = safetyConfigData ?? throw new ArgumentNullException(nameof(safetyConfigData));
			this.scidData = scidData;
		}

		public string Checksum => null;
		public DateTime LastChanged => DateTime.MinValue;
	}
}
