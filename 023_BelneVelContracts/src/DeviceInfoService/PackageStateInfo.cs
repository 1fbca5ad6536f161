using BelneVel.CoreUtil.Attributes;
using System;
using System.Runtime.Serialization;

namespace BelneVel.Contracts.DeviceInfoService
{
	/// <summary>
	///     Provides information about a specific Project.
	/// </summary>
	[DataContract(Namespace = "BelneVel.Contracts")]
	public class PackageStateInfo
	{
		/// <summary>Default CTOR</summary>
		public PackageStateInfo()
		{
		}

		/// <summary>Secondary CTOR</summary>
		/// <param name="projectInfo">Holds the project information.</param>
		/// <param name="projectState">Holds the project state information.</param>
		[UseAsMockUp]
		public PackageStateInfo(ProjectInfo projectInfo, ProjectState projectState)
			: this(projectInfo, new PackageState(projectState))
		{
		}

		/// <summary>Secondary CTOR</summary>
		/// <param name="projectInfo">Holds the project information.</param>
		/// <param name="packageState">Holds the state information.</param>
		public PackageStateInfo(ProjectInfo projectInfo, PackageState packageState)
		{
			// Both arguments are required here; only the parameterless constructor, used by
			// deserialization, leaves the properties null.
			if (projectInfo == null)
			{
				throw new ArgumentNullException(nameof(projectInfo));
			}

			if (packageState == null)
			{
				throw new ArgumentNullException(nameof(packageState));
			}

			ProjectInfo = projectInfo;
			PackageState = packageState;
		}

		/// <summary>
		///     Returns the project state.
		/// </summary>
		[DataMember]
		public PackageState PackageState
		{
			[ExcludeFromAutomaticTest]
			get
			{
				return _projectState;
			}
			[ExcludeFromAutomaticTest]
			set
			{
				_projectState = value;
			}
		}

		/// <summary>
		///     Returns the project information.
		/// </summary>
		[DataMember]
		public ProjectInfo ProjectInfo
		{
			[ExcludeFromAutomaticTest]
			get
			{
				return _projectInfo;
			}
			[ExcludeFromAutomaticTest]
			set
			{
				_projectInfo = value;
			}
		}

		private PackageState _projectState;
		private ProjectInfo _projectInfo;
	}
}
