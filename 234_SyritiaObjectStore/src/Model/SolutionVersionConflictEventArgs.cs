using System;
using System.ComponentModel;

namespace Syritia.ObjectStore.Model
{
	/// <summary>
	/// Raised when a file's version differs from the platform's; cancelling refuses the open.
	/// </summary>
	public class SolutionVersionConflictEventArgs : CancelEventArgs
	{
		public SolutionVersionConflictEventArgs(string solutionName, Version solutionVersion, Version platformVersion)
		{
			this.SolutionName = solutionName;
			this.SolutionVersion = solutionVersion;
			this.PlatformVersion = platformVersion;
		}

		public string SolutionName { get; }
		public Version SolutionVersion { get; }
		public Version PlatformVersion { get; }
	}
}
