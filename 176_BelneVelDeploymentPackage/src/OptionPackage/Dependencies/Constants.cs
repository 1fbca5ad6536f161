using System;

namespace BelneVel.DeploymentPackage.OptionPackage.Dependencies
{
	public static class Constants
	{
		/// <summary>
		/// Relative path inside a package, written with backslashes.
		/// </summary>
		public const string KrcSetupIni = @"KRCSetup\INTERNAT\KRCUPD\Setup.ini";
		/// <summary>
		/// Kept equal to NewStructuresSchemaVersion; both are 1.1.1.0.
		/// </summary>
		public static readonly Version ActualOptionPackageSchemaVersion = new Version(1, 1, 1, 0);
		public static readonly Version NewStructuresSchemaVersion = new Version(1, 1, 1, 0);
		public const string ErrorReadingCorruptedPackageWithPath = "ErrorReadingCorruptedPackageWithPath";
	}
}
