using BelneVel.CoreUtil.Attributes;
using System.ServiceModel;

namespace BelneVel.Contracts.DeviceInfoService
{
	/// <summary>
	///     Service message contract for <c>GetDeviceInfo(...)</c>.
	/// </summary>
	[MessageContract]
	public class ResponseGetDeviceInfo
	{
		/// <summary>Holds the set of properties of a server device.</summary>
		[MessageBodyMember]
		public FullDeviceInfo DeviceInfo
		{
			get;
			set;
		}
	}

	/// <summary>
	///     Service message contract for <c>SetDeviceInfo(...)</c>.
	/// </summary>
	[MessageContract]
	public class RequestSetDeviceInfo
	{
		/// <summary>Description of the cell.</summary>
		[MessageBodyMember]
		public string CellDescription
		{
			get;
			set;
		}

		/// <summary>Unique of the cell.</summary>
		[MessageBodyMember]
		public string CellId
		{
			get;
			set;
		}

		/// <summary>Collection of camera identifiers the cell contains.</summary>
		[MessageBodyMember]
		public string[] CellMembers
		{
			get;
			set;
		}

		/// <summary>Name of the cell.</summary>
		[MessageBodyMember]
		public string CellName
		{
			get;
			set;
		}

		/// <summary>Description of the device.</summary>
		[MessageBodyMember]
		public string Description
		{
			get;
			set;
		}

		/// <summary>Name of the device.</summary>
		[MessageBodyMember]
		public string Name
		{
			get;
			set;
		}
	}

	/// <summary>
	///     Service message contract for <c>SetDevice...Property(...)</c>.
	/// </summary>
	[MessageContract]
	public class RequestSetDeviceProperties
	{
		/// <summary>Set cell properties</summary>
		[MessageBodyMember]
		public CellProperties Cell
		{
			get;
			set;
		}

		/// <summary>Set controller properties</summary>
		[MessageBodyMember]
		public ControllerProperties Controller
		{
			get;
			set;
		}

		/// <summary>Set kinematic properties</summary>
		[MessageBodyMember]
		public KinematicProperties[] Kinematics
		{
			get;
			set;
		}
	}

	/// <summary>
	///     Service message contract for <c>GetPackageStates(...)</c>.
	/// </summary>
	[MessageContract]
	public class ResponseGetPackageStates
	{
		/// <summary>
		/// Stays null until it is set; the message has no constructor that fills it.
		/// </summary>
		private System.Collections.Generic.IList<PackageStateInfo> _packageStates;

		/// <summary>Holds informations about the states of all packages in the device.</summary>
		[MessageBodyMember]
		public System.Collections.Generic.IList<PackageStateInfo> PackageStates
		{
			[ExcludeFromAutomaticTest]
			get
			{
				return _packageStates;
			}
			[ExcludeFromAutomaticTest]
			set
			{
				_packageStates = value;
			}
		}
	}

	/// <summary>
	///     Service message contract for <c>GetProjects(...)</c>.
	/// </summary>
	[MessageContract]
	public class ResponseGetProjects
	{
		/// <summary>
		///     Active project
		/// </summary>
		[MessageBodyMember]
		public ProjectInfo ActiveProject
		{
			get;
			set;
		}

		/// <summary>
		///     Base project
		/// </summary>
		[MessageBodyMember]
		public ProjectInfo BaseProject
		{
			get;
			set;
		}

		/// <summary>
		///     Initial project
		/// </summary>
		[MessageBodyMember]
		public ProjectInfo InitialProject
		{
			get;
			set;
		}

		/// <summary>
		///     Package
		/// </summary>
		[MessageBodyMember]
		public ProjectInfo Package
		{
			get;
			set;
		}

		/// <summary>
		///     List of projects on device
		/// </summary>
		[MessageBodyMember]
		public System.Collections.Generic.IList<ProjectInfo> Projects
		{
			get;
			set;
		}
	}

	/// <summary>
	///     Service message contract for <c>SetCurrentProject(...)</c>.
	/// </summary>
	[MessageContract]
	public class RequestSetCurrentProject
	{
		/// <summary>
		///     Empty CTOR
		/// </summary>
		public RequestSetCurrentProject()
		{
		}

		/// <summary>
		///     CTOR
		/// </summary>
		/// <param name="info"></param>
		public RequestSetCurrentProject(ProjectInfo info)
		{
			// Rejects null at construction; the parameterless constructor leaves Info unset.
			Info = info ?? throw new System.ArgumentNullException(nameof(info));
		}

		/// <summary>
		///     Project info
		/// </summary>
		[MessageBodyMember]
		public ProjectInfo Info
		{
			get;
			set;
		}
	}
}
