/*
 * Exception for a file whose version is refused, keeping the file name, its version, the
 * application name and the platform version for handlers.
 */
using System;

namespace Syritia.ObjectStore.Model
{
	/// <summary>
	/// A file whose version the platform refuses to open.
	/// </summary>
	[Serializable]
	public class SolutionVersionException : Exception
	{
		public SolutionVersionException(string solutionName, Version solutionVersion, string applicationName, Version platformVersion)
			: base(string.Format("The file '{0}' has version {1}; {2} opens version {3}.", solutionName, solutionVersion, applicationName, platformVersion))
		{
			this.SolutionName = solutionName;
			this.SolutionVersion = solutionVersion;
			this.ApplicationName = applicationName;
			this.PlatformVersion = platformVersion;
		}

		public string SolutionName { get; }
		public Version SolutionVersion { get; }
		public string ApplicationName { get; }
		public Version PlatformVersion { get; }
	}
}
