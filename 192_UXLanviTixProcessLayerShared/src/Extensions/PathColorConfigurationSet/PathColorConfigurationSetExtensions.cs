using System;
using System.Globalization;
using System.Linq;

using UX.LanviTix.ProcessLayer.Shared.Interfaces;

using TelveVo.Create3D;
using UX.LanviTix.ProcessLayer.Shared.Extensions.PathColorConfiguration;

namespace UX.LanviTix.ProcessLayer.Shared.Extensions.PathColorConfigurationSet
{
	/// <summary>
	/// Represents the static main class for managing PathColorConfigurations  (like fingind the correct colorconfiguration  e.g.)
	/// </summary>
	public static class PathColorConfigurationSetExtensions
	{
		/// <summary>
		/// Methode to find <see cref="IPathColorConfiguration"/> of <see cref="IPathColorConfigurationSet"/>.
		/// </summary>
		/// <param name="activeConfigurationSet">The active PathColorConfigurationSet.</param>
		/// <param name="isRcs">Flag whether the RCS configuration is sought.</param>
		public static IPathColorConfiguration PathColorConfiguration(this IPathColorConfigurationSet activeConfigurationSet, bool isRcs)
		{
			IPathColorConfiguration config = null;
			if (activeConfigurationSet != null)
			{
				if (isRcs)
				{
					// Only the lower-cased name prefix is tested, so "RCS_Main" and "rcsFoo" both
					// match and the first hit in set order is taken.
					var configRcs = activeConfigurationSet.PathColorConfiguration.FirstOrDefault(x => x.Name.ToLower(CultureInfo.CurrentCulture).StartsWith("rcs", StringComparison.Ordinal));
					if (configRcs != null)
					{
						return configRcs;
					}
				}

				// When the preferred prefix finds nothing, control falls through to the first
				// configuration of the set whatever its name is.
				if (!isRcs)
				{
					var configGeo = activeConfigurationSet.PathColorConfiguration.FirstOrDefault(x => x.Name.ToLower(CultureInfo.CurrentCulture).StartsWith("geo", StringComparison.Ordinal));
					if (configGeo != null)
					{
						return configGeo;
					}
				}

				// Also reached for an empty set, which gives null.
				config = activeConfigurationSet.PathColorConfiguration.FirstOrDefault();
			}

			return config;
		}

		/// <summary>
		/// Methode to find <see cref="IPathColorDefinition"/> via the correct <see cref="IPathColorConfiguration"/> of the given <see cref="IPathColorConfigurationSet"/>.
		/// </summary>
		/// <param name="activeConfigurationSet">The active PathColorConfigurationSet.</param>
		/// <param name="currentScope">The current visualized <see cref="IStatementScope"/>.</param>
		/// <param name="statement">The actual inspected <see cref="IPositionStatement"/>.</param>
		public static IPathColorDefinition PathColorDefinition(this IPathColorConfigurationSet activeConfigurationSet, IStatementScope currentScope, IPositionStatement statement, bool isRcs)
		{
			// The extension on a possibly null configuration returns null instead of throwing, so
			// a missing set or configuration yields a null definition.
			return PathColorConfiguration(activeConfigurationSet, isRcs).ColorDefinition(currentScope, statement);
		}
	}
}
