#region

using System;
using Syritia.ObjectStore;
using JetBrains.Annotations;
using BelneVel.Atoms.Device;

#endregion

namespace BelneVel.AtomsServices.DeviceControllerServices
{
	/// <summary>
	/// Enumeration with the names of the top level controller type.
	/// </summary>
	public enum ControllerMainType
	{
		/// <summary>
		/// Main type of all KR C controllers.
		/// </summary>
		Krc,
		/// <summary>
		/// Main type of all V-KR C controllers.
		/// </summary>
		Vkrc,
		/// <summary>
		/// Type is undefined or of unknown type.
		/// </summary>
		None,
		KC4,
	}

	/// <summary>
	/// Enumeration with the names of the controller subtypes
	/// </summary>
	public enum ControllerSubtype
	{
		/// <summary>
		/// Smallsize subtype.
		/// </summary>
		Smallsize,
		/// <summary>
		/// Smallsize 2 subtype (UI2.0).
		/// </summary>
		Smallsize2,
		/// <summary>
		/// Compact controller subtype.
		/// </summary>
		Compact,
		/// <summary>
		/// Undefined subtype (also used for normal controller).
		/// </summary>
		None,
		/// <summary>
		/// Micro controller subtype.
		/// </summary>
		Micro,
		KRC4RoboTeamChecker,
		TwinCAT_RSv20,
		Tiny,
		Small,
		SUBKRC5MicroTower,
		SIM_C905STD,
		KonceptECanVR,
		KRC4Compact,
		KPI,
		KP,
		Standard,
		MasterHand,
	}

	/// <summary>
	/// Helper class to parse the controller type of a KR C controller.
	/// </summary>
	public static class DeviceControllerTypeParser
	{
		/// <summary>
		/// Gets the top level type of the specified controller.
		/// </summary>
		/// <param name="deviceController">The device controller.</param>
		/// <returns>The top level type of the specified controller.</returns>
		public static ControllerMainType GetControllerMainType([NotNull] this IDeviceController deviceController)
		{
			// A null ControllerType also throws, in the private overload.
			if (deviceController == null) throw new ArgumentNullException("deviceController");

			return GetControllerMainType(deviceController.ControllerType);
		}

		/// <summary>
		/// Gets the subtype of the specified controller.
		/// </summary>
		/// <param name="deviceController">The device controller.</param>
		/// <returns>The subtype of the controller.</returns>
		public static ControllerSubtype GetControllerSubtype([NotNull] this IDeviceController deviceController)
		{
			if (deviceController == null) throw new ArgumentNullException("deviceController");

			return GetControllerSubtype(deviceController.ControllerType);
		}

		/// <summary>
		/// Gets the top level type of the specified controller type.
		/// </summary>
		/// <param name="deviceControllerType">The controller type of a device.</param>
		/// <returns>The top level type of the specified controller.</returns>
		private static ControllerMainType GetControllerMainType(string deviceControllerType)
		{
			if (deviceControllerType == null) throw new ArgumentNullException("deviceControllerType");

			// Only the first non-blank character decides, case-insensitively. Example: " vkrc4"
			// gives Vkrc and "krc4" gives Krc.
			string controllerFirstLetter = deviceControllerType.ToUpperInvariant().TrimStart();


			// An empty or all-blank type gives None.
			if (String.IsNullOrEmpty(controllerFirstLetter)) return ControllerMainType.None;
			switch (controllerFirstLetter[0])
			{
				case 'K':
					return ControllerMainType.Krc;
				case 'V':
					return ControllerMainType.Vkrc;
			}
			return ControllerMainType.None;
		}

		/// <summary>
		/// Gets the subtype of the specified controller type.
		/// </summary>
		/// <param name="deviceControllerType">The controller type of a device.</param>
		/// <returns>The subtype of the controller.</returns>
		private static ControllerSubtype GetControllerSubtype(string deviceControllerType)
		{
			if (deviceControllerType == null) throw new ArgumentNullException("deviceControllerType");
			// Krc 
			if (deviceControllerType.Split(' ').Length <= 1) return ControllerSubtype.None;
			#region
			// Two spaces in a row make the second token empty, which maps to None. Example: "KRC4
			// SR" gives None.
			switch (deviceControllerType.Split(' ')[1].ToUpperInvariant())
			{
				case "SS":
					return ControllerSubtype.Smallsize;
				case "SS2":
					return ControllerSubtype.Smallsize2;
				case "SR":
					return ControllerSubtype.Compact;
				case "MICRO":
					return ControllerSubtype.Micro;
				default:
					return ControllerSubtype.None;
			}
			#endregion
		}
	}
}
