namespace BelneVel.Dtms.EtherCat.Ctk
{
	using System;
	using System.Diagnostics.CodeAnalysis;

	using EcCore;

	using EcEniEngine;

	using BelneVel.Dtms.Base;
	using BelneVel.Dtms.EtherCat.Resources;

	using BelneVel.Dtms.EtherCat;

	/// <summary>
	/// woc config
	/// </summary>
	internal class WovConfig
	{
		/// <summary>
		/// Gets or sets a value indicating whether AlphabeticEniOrder
		/// </summary>
		public bool AlphabeticEniOrder { get; set; }

		/// <summary>
		/// Gets or sets the ByteOffset
		/// </summary>
		public ushort ByteOffset { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether CompatibleToEniSpecV100
		/// </summary>
		public bool CompatibleToEniSpecV100 { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether ControlDc
		/// </summary>
		public bool ControlDc { get; set; }

		/// <summary>
		/// Gets or sets the CycleTime
		/// </summary>
		public uint CycleTime { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether DisableLrw
		/// </summary>
		public bool DisableLrw { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether FixedHotPlugPort
		/// </summary>
		public bool FixedHotPlugPort { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether ProblemWithMdpModule
		/// </summary>
		public bool ProblemWithMdpModule { get; set; }

		/// <summary>
		/// Gets or sets the SeparateCycles
		/// </summary>
		public string[] SeparateCycles { get; set; }

		/// <summary>
		/// Gets or sets the FirmwareVersion
		/// </summary>
		public string FirmwareVersion { get; set; }

		/// <summary>
		/// Gets or sets DisableEoe
		/// </summary>
		public bool DisableEoe { get; set; }

		/// <summary>
		/// Gets or sets DisableSoe
		/// </summary>
		public bool DisableSoe { get; set; }

		/// <summary>
		/// True only if FirmwareVersion is strictly lower; both strings must have exactly three
		/// dot-separated parts, or the result is false.
		/// </summary>
		public bool IsFirmwareVersionSmaller(string version)
		{
			// Each part must parse as an int or FormatException is thrown, and a null
			// FirmwareVersion throws before any check.
			string[] versions = version.Split(new char[] { '.' });
			string[] myVersions = FirmwareVersion.Split(new char[] { '.' });
			if (versions.Length == 3 && myVersions.Length == 3)
			{
				// Parts are compared as numbers, so "1.10.0" counts as newer than "1.9.0".
				if (int.Parse(myVersions[0]) < int.Parse(versions[0]))
					return true;
				else if (int.Parse(myVersions[0]) == int.Parse(versions[0]))
				{
					if (int.Parse(myVersions[1]) < int.Parse(versions[1]))
						return true;
					else if (int.Parse(myVersions[1]) == int.Parse(versions[1]))
					{
						if (int.Parse(myVersions[2]) < int.Parse(versions[2]))
							return true;
					}
				}
				// Equal versions are not smaller.
				return false;
			}
			return false;
		}
	}
}
