using LanviTix.SafetyConfiguration.Contracts;
using LanviTix.SafetyConfiguration.Contracts.SafetyConfigMetaData;
using BelneVel.Interfaces.Safety;
using System;
using System.ComponentModel.Composition;

namespace LanviTix.SafetyConfiguration.ModelAccess
{
	/// <summary>
	/// Defines a data provider for the project meta data.
	/// </summary>
	[Export(typeof(ISafetyConfigMetaDataProv))]
	public class SafetyConfigMetaDataProv : ISafetyConfigMetaDataProv
	{
		private readonly ISyritiaFrameworkDataAccess syritiaFrameworkAccess;

		/// <summary>
		/// Initializes a new instance of the <see cref="SafetyConfigMetaDataProv" /> class.
		/// </summary>
		/// <param name="componentFramework">The componentFramework.</param>
		/// <exception cref="ArgumentNullException">syritiaFrameworkAccess.</exception>
		[ImportingConstructor]
		public SafetyConfigMetaDataProv([Import(typeof(ISyritiaFrameworkDataAccess))] ISyritiaFrameworkDataAccess componentFramework)
		{
			syritiaFrameworkAccess = componentFramework ?? throw new ArgumentNullException(nameof(componentFramework));
		}

		/// <inheritdoc />
		public IProjectMetaData GetProjectMetaData(string controllerId)
		{
			// Throws rather than returning null, so callers need not check for missing
			// configuration, only for a null metadata object.
			var safetyConfigDataAccess = syritiaFrameworkAccess.GetSafetyConfigDataAccess(controllerId);
			if (safetyConfigDataAccess == null)
			{
				throw new InvalidOperationException("No safety configuration data available for the given controllerId.");
			}
			return safetyConfigDataAccess.SafetyProjectMetaData;
		}
	}
}
