/*
 * Reports PROFINET details for the active device controller. Both public methods get the
 * controller from the UI framework context and keep only options whose identifier starts with the
 * prefix, ignoring case. From those options they derive either the access level or the highest
 * minimum version. A missing framework or controller gives null options instead of an exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syritia.UIFramework;
using BelneVel.Atoms.Device;

namespace BelneVel.AtomsServices.FeatureAccess
{
	public class ProfinetInformationService : IProfinetInformationService
	{
		public static string ProfinetOptionPackageNameFilter = "LANDALIA.PROFINET";

		private readonly IServiceProvider serviceProvider;

		public ProfinetInformationService(IServiceProvider serviceProvider)
		{
			this.serviceProvider = serviceProvider;
		}
		
		public ProfinetLimitedAccess GetLimitedAccess()
		{
			var ctx = serviceProvider.GetService(typeof(IUIFramework2)) as IUIFramework2;
			var dCtrl = ctx?.GetContext("BelneVel.ActiveDeviceController").Value as IDeviceController;
			// Lazy filter: it is evaluated only when the helper enumerates it.
			var options = dCtrl?.Options.Where(x => x.Identifier.ToLower().StartsWith(ProfinetOptionPackageNameFilter.ToLower()));
			return GetProfinetLimitedAccessFromOptions(options);
		}

		public Version GetVersion()
		{
			var ctx = serviceProvider.GetService(typeof(IUIFramework2)) as IUIFramework2;
			var dCtrl = ctx?.GetContext("BelneVel.ActiveDeviceController").Value as IDeviceController;
			var options = dCtrl?.Options.Where(x => x.Identifier.ToLower().StartsWith(ProfinetOptionPackageNameFilter.ToLower()));
			return GetProfinetVersionsFromOptions(options);
		}

		private static Version GetProfinetVersionsFromOptions(IEnumerable<IOptionDescription> options)
		{
			if (options == null)
			{
				return null;
			}
			// For an empty filtered set Max returns null, the same as for null options. Versions
			// compare component by component.
			return options.Max(x => x.MinVersion);
		}
		private static ProfinetLimitedAccess GetProfinetLimitedAccessFromOptions(IEnumerable<IOptionDescription> options)
		{
			// The leading space matters: "x.profinet MS" gives MS. Null or no match falls back to
			// S.
			if (options != null && options.Any(x => x.Identifier.ToLower().Contains(" ms")))
			{
				return ProfinetLimitedAccess.MS;
			}
			return ProfinetLimitedAccess.S;
		}

	}
}
