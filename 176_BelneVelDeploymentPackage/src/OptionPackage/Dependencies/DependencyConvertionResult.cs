/*
 * Result holder that starts as successful with an empty ChangedVersion list; both properties can
 * be reassigned only inside the class.
 */
using System.Collections.Generic;

namespace BelneVel.DeploymentPackage.OptionPackage.Dependencies
{
	public class DependencyConvertionResult
	{
		public DependencyConvertionResult()
		{
			ChangedVersions = new List<ChangedVersion>();
			Successfull = true;
		}

		public ICollection<ChangedVersion> ChangedVersions
		{
			get;
			private set;
		}

		public bool Successfull
		{
			get;
			private set;
		}
	}
}
