using System.IO;
using System.Windows.Forms;
using BelneVel.Common.Configuration;
using BelneVel.SafetyConfig.Common;
using BelneVel.SafetyConfig.Interfaces;
using BelneVel.SafetyConfig.ViewModel;

namespace BelneVel.SafetyConfig.WorkVisualImpl
{
	/// <summary>
	/// Describes the host the safety configuration runs in; only the bus and device description
	/// folders and the host kind are set, and all other properties stay at their defaults.
	/// </summary>
	public class SafetyApplicationEnvironmentWorkVisual : ISafetyApplicationEnvironment
	{
		#region Constructors and Destructors

		public SafetyApplicationEnvironmentWorkVisual()
		{
			// Bus descriptions sit in a Config folder next to the assembly, while device
			// descriptions are read from the assembly folder itself.
			BusDescriptionDirectory = Path.Combine(SCHelpers.GetAssemblyDir(), "Config");
			DeviceDescriptionBaseDirectory = SCHelpers.GetAssemblyDir();
			LandaliaEnvironment = GetRunningEnvironment();
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// Gets the BusDescriptionDirectory.
		/// </summary>
		public string BusDescriptionDirectory { get; private set; }

		/// <summary>
		/// Gets the ConfigDirectory.
		/// </summary>
		public string ConfigDirectory { get; private set; }

		/// <summary>
		/// Gets the DeviceDescriptionBaseDirectory.
		/// </summary>
		public string DeviceDescriptionBaseDirectory { get; private set; }

		/// <summary>
		/// Gets the InstallationType.
		/// </summary>
		public KRCInstallationType InstallationType { get; private set; }

		/// <summary>
		/// Gets the KrcDirectory.
		/// </summary>
		public string KrcDirectory { get; private set; }

		/// <summary>
		/// Gets the KrcR1MadaDirectory.
		/// </summary>
		public string KrcR1MadaDirectory { get; private set; }

		/// <summary>
		/// Gets the LandaliaEnvironment to decide which gui look and feel will be used
		/// </summary>
		public LandaliaEnvironment LandaliaEnvironment { get; private set; }

		/// <summary>
		/// Gets the SystemConfigDirectory.
		/// </summary>
		public string SystemConfigDirectory { get; private set; }

		/// <summary>
		/// Gets the UserConfigDirectory.
		/// </summary>
		public string UserConfigDirectory { get; private set; }

		/// <summary>
		/// Gets the FirmwareVersion.
		/// </summary>
		public System.Version FirmwareVersion { get; private set; }

		public string KrcVersion { get; private set; }

		#endregion

		#region private methods

		/// <summary>
		/// The company name is checked first, so that host wins whatever its product name is.
		/// </summary>
		private static ViewModel.LandaliaEnvironment GetRunningEnvironment()
		{
			if (Application.CompanyName.Equals("TelveVo"))
			{
				return ViewModel.LandaliaEnvironment.VcApplication;
			}

			// Product names are compared in lower case, so "WorkVisual" and "WORKVISUAL" both
			// match; any other host gives Unknown.
			switch (Application.ProductName.ToLowerInvariant())
			{
				case "projectgeneratorconsole":
					return ViewModel.LandaliaEnvironment.ProjectGenerator;
				case "workvisual":
					return ViewModel.LandaliaEnvironment.WorkVisual;
				default:
					return ViewModel.LandaliaEnvironment.Unknown;
			}
		}

		#endregion
	}
}
