/*
 * Resolves the local component file for a device controller display name by trying a chain of
 * catalog lookups, each less specific than the last, and logging a warning after each one that
 * fails. The instance holds the ECat handler used for the lookups and the logger. The static
 * version properties are constants that the lookup never reads.
 */
using Landalia.Logging;
using LanviTix.ObjectStoreMagic.Contracts;
using LanviTix.ObjectStoreMagic.ECatHandling;
using System;
using System.IO;

namespace LanviTix.ObjectStoreMagic.SimObjectsHelpers
{
	public class DeviceControllerHelper
	{
		/// <summary>
		/// Search name for the last attempt, and the name whose failure ends the recursion in
		/// GetSimComponentLocalPathForDeviceController.
		/// </summary>
		internal const string DefaultControllerType = "KRC4";

		private readonly IECatHandler eCatHandler;
		private readonly ILogger logger;

		internal DeviceControllerHelper(
			IECatHandler eCatHandler,
			ILogger logger)
		{
			this.eCatHandler = eCatHandler;
			this.logger = logger;
		}

		public static Version DefaultKrc4Version { get; } = Version.Parse("8.6.6");

		public static string TwoDigitsDefaultKrc4Version { get; } = DefaultKrc4Version.ToString(2);

		public static Version FirstKrc5Version { get; } = Version.Parse("8.7.0");

		/// <summary>
		/// Returns the first path that is non-null and exists on disk. The candidates are tried in
		/// this order: the normalized display name, that name mapped with preferOldKrc5Name false,
		/// then the result of that mapping mapped again with true. A blank mapped name skips its
		/// lookup. If every candidate fails, the method retries once with DefaultControllerType. On
		/// that call the name equals the constant, so it falls through to the fixed VCID path and
		/// recursion is at most one level deep.
		/// </summary>
		public string GetSimComponentLocalPathForDeviceController(string deviceControllerDisplayName)
		{
			string searchName = ECatHandler.NormalizeNameForSearch(deviceControllerDisplayName);

			string vcmxPath = eCatHandler.GetLocalVcmxPath(searchName);
			if (vcmxPath != null && File.Exists(vcmxPath))
			{
				return vcmxPath;
			}
			logger.Warn($"No controller ecat element could be found for controller '{deviceControllerDisplayName}' using search with '{searchName}'.");

			searchName = ECatHandler.NormalizeNameForSearch(GetComponentNameForControllerName(searchName, false));
			if (!string.IsNullOrWhiteSpace(searchName))
			{
				vcmxPath = eCatHandler.GetLocalVcmxPath(searchName);
				if (vcmxPath != null && File.Exists(vcmxPath))
				{
					return vcmxPath;
				}
			}
			logger.Warn($"No controller ecat element could be found for controller '{deviceControllerDisplayName}' using search with '{searchName}'.");

			// Maps the name produced by the previous step, not the original display name.
			searchName = ECatHandler.NormalizeNameForSearch(GetComponentNameForControllerName(searchName, true));
			if (!string.IsNullOrWhiteSpace(searchName))
			{
				vcmxPath = eCatHandler.GetLocalVcmxPath(searchName);
				if (vcmxPath != null && File.Exists(vcmxPath))
				{
					return vcmxPath;
				}
			}
			logger.Warn($"No controller ecat element could be found for controller '{deviceControllerDisplayName}' using search with '{searchName}'.");

			if (deviceControllerDisplayName != DefaultControllerType)
			{
				logger.Warn($"No controller ecat element could be found for controller '{deviceControllerDisplayName}'. Search ecat item for 'KRC4'");
				return GetSimComponentLocalPathForDeviceController(DefaultControllerType);
			}

			logger.Warn("Return default VCID:'08AC44A9-D445-487A-89B2-CFF3A81FCC3B'");
			return eCatHandler.GetLocalVcidPath("08AC44A9-D445-487A-89B2-CFF3A81FCC3B");
		}

		/// <summary>
		/// Maps a name to a catalog component name with case-sensitive StartsWith, checked in
		/// order. For example, a name beginning with KRC5 gives "KR C5", or the cabinet name when
		/// preferOldKrc5Name is true. Unmatched names give empty, which makes the caller skip that
		/// attempt.
		/// </summary>
		private static string GetComponentNameForControllerName(string searchString, bool preferOldKrc5Name)
		{
			if (searchString.StartsWith("KRC4SMALLSIZE2"))
			{
				return "KR C4 smallsize-2";
			}

			if (searchString.StartsWith("KRC4HEAVYDUTY"))
			{
				return "KR C4 extended";
			}

			if (searchString.StartsWith("KRC5"))
			{
				if (preferOldKrc5Name)
				{
					return "KR C5 Cabinet 2HU Standard";
				}

				return "KR C5";
			}

			// else return empty -> default
			return string.Empty;
		}
	}
}
