#region

using System;
using JetBrains.Annotations;

#endregion

namespace BelneVel.AtomsServices.DeviceControllerServices
{
	/// <summary>
	/// Represents the different robot controller generations.
	/// </summary>
	public enum ControllerGenerationType
	{
		/// <summary>
		/// Represents a KRC4, KRC3 or KRC2 controller.
		/// </summary>
		Krc4,
		/// <summary>
		/// Represents a KRC5 controller.
		/// </summary>
		Krc5,
		/// <summary>
		/// Represents an empty or currently unknown controller type.
		/// </summary>
		Undefined,
		// Names used by the MadaConfiguration code.
		Unknown = Undefined,
		KRC5 = Krc5,
		// Name used by the import/export wizard.
		KRC4 = Krc4,
		KRC1 = 3,
		KRC2 = 4,
		KRC5_Mini = 5,
		KrcMicro = 6,
		EvolutionStage82OrOlder = 7,
		EvolutionStage8OrNewerThan82 = 8,
		VersionKR8To83 = 9,
		VersionKRC5ToC5 = 10,
		X4,
		SideLine,
		KR_C5,
		KR_C4,
		Krc4Pc,
		// Names used by the Projector's catalog export.
		None = Undefined,
		KRC4_8_x = Krc4,
		KRC2_MATH = 16,
		// Name used by the deployment targets (a virtual KRC4).
		Vkrc4 = 17,
		// Name used by the ObjectStoreMagic code (105): the KRC5 generation (KSS 8.5 and later).
		KSS_V85_KRC5 = Krc5,
	}

	/// <summary>
	/// Class with convenience methods for converting controller generation types between different representation forms.
	/// </summary>
	public static class ControllerGeneration
	{
		/// <summary>
		/// Parses the controller firmware version into a controller generation type.
		/// </summary>
		/// <param name="firmwareVersion">The firmware version.</param>
		/// <returns>The corresponding controller generation.</returns>
		public static ControllerGenerationType FromFirmwareVersion(Version firmwareVersion)
		{
			// Example: 8.6.5 gives Krc4, while 8.7 and 8.7.1 give Krc5.
			if (firmwareVersion >= new Version("8.7"))
			{
				return ControllerGenerationType.Krc5;
			}
			if (firmwareVersion < new Version("8.7"))
			{
				return ControllerGenerationType.Krc4;
			}
			return ControllerGenerationType.Undefined;
		}

		/// <summary>
		/// Parses the controller firmware version into a controller generation type.
		/// </summary>
		/// <param name="firmwareVersion">The firmware version.</param>
		/// <returns>The corresponding controller generation.</returns>
		public static ControllerGenerationType FromFirmwareVersion(string firmwareVersion)
		{
			string dummy;
			// Only the parsed version is used; the second out value is discarded.
			return FromFirmwareVersion(Contracts.Version.ExtendedParse(firmwareVersion, out dummy));
		}

		/// <summary>
		/// Converts the contract version to System.Version and applies the same 8.7 threshold.
		/// </summary>
		public static ControllerGenerationType FromFirmwareVersion(Contracts.Version firmwareVersion)
		{
			return FromFirmwareVersion(firmwareVersion.ToSystemVersion());
		}
	}
}
