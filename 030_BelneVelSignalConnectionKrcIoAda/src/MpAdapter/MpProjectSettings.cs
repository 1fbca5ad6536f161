/*
 * Reads Multiprog project options from the properties of the device controller that is active at
 * the time of each read, so values follow controller changes and nothing is cached. Each option
 * falls back to its default when there is no active controller, no properties root, or no property
 * of that name.
 */
using System;
using System.Globalization;

using BelneVel.Atoms;
using BelneVel.Atoms.Device;

using BelneVel.AtomsServices;
using BelneVel.SignalConnection.Common;

namespace BelneVel.SignalConnection.KrcIoAdapter.MpAdapter {
	public class MpProjectSettings : IMpProjectSettings {
		private readonly IDeviceControllerContext deviceControllerContext;

		public MpProjectSettings(IDeviceControllerContext deviceControllerContext) {
			if (deviceControllerContext == null) {
				throw new ArgumentNullException("deviceControllerContext");
			}
			this.deviceControllerContext = deviceControllerContext;
		}

		#region IMpProjectSettings Members
		public bool IncludeUserLibraries {
			get {
				return GetValue("ProConOs/ProjectIncludeUserLibraries", false);
			}
		}

		public bool IncludeFirmwareLibraries {
			get {
				return GetValue("ProConOs/ProjectIncludeFirmwareLibraries", false);
			}
		}

		public MpConnectionMode ConnectionMode {
			get {
				return GetValue<MpConnectionMode>("ProConOs/ConnectionMode", MpConnectionMode.TooleServices);
			}
		}
		#endregion

		/// <summary>
		/// The stored object is converted with the invariant culture, so a stored string "True" and
		/// a stored boolean true both give true. A value that Convert cannot turn into a bool
		/// throws instead of falling back to the default.
		/// </summary>
		private bool GetValue(string name, bool defaultValue) {
			IDeviceController controller = deviceControllerContext.ActiveDeviceController;
			if (controller == null) {
				return defaultValue;
			}
			Atoms.IPropertiesNode propertiesRoot = controller.PropertiesRoot;
			if (propertiesRoot == null) {
				return defaultValue;
			}

			if (!propertiesRoot.ContainsProperty(name)) {
				return defaultValue;
			}

			object value = Convert.ChangeType(propertiesRoot.GetValue<object>(name), typeof(bool), CultureInfo.InvariantCulture);
			return value != null && ((bool)value);
		}

		/// <summary>
		/// Uses the same fallback chain as the bool overload; ConnectionMode gets TooleServices
		/// when its property is absent.
		/// </summary>
		private T GetValue<T>(string name, T defaultValue) {
			IDeviceController controller = deviceControllerContext.ActiveDeviceController;
			if (controller == null) {
				return defaultValue;
			}
			Atoms.IPropertiesNode propertiesRoot = controller.PropertiesRoot;
			if (propertiesRoot == null) {
				return defaultValue;
			}

			if (!propertiesRoot.ContainsProperty(name)) {
				return defaultValue;
			}

			// An enum target such as MpConnectionMode is read from its stored name or number;
			// other targets go through Convert.ChangeType.
			object raw = propertiesRoot.GetValue<object>(name);
			if (typeof(T).IsEnum) {
				string text = raw as string;
				if (text != null) {
					// Enum.Parse with this overload is case-sensitive, and an unknown name throws.
					return (T)Enum.Parse(typeof(T), text);
				}
				return (T)Enum.ToObject(typeof(T), raw);
			}
			return (T)Convert.ChangeType(raw, typeof(T), CultureInfo.InvariantCulture);
		}
	}
}
