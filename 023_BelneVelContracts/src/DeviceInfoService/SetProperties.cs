using System.Runtime.Serialization;

namespace BelneVel.Contracts.DeviceInfoService
{
	/// <summary>
	///     Contains all parameters to set controller properties.
	/// </summary>
	[DataContract(Namespace = "BelneVel.Contracts")]
	public class ControllerProperties
	{
		/// <summary>
		///     Name of the controller
		/// </summary>
		[DataMember]
		public string Name
		{
			get;
			set;
		}
	}

	/// <summary>
	///     Contains all parameters to set controller kinematic properties.
	/// </summary>
	[DataContract(Namespace = "BelneVel.Contracts")]
	public class KinematicProperties
	{
		/// <summary>
		///     Description of the kinematic
		/// </summary>
		[DataMember]
		public string Description
		{
			get;
			set;
		}

		/// <summary>
		///     Name of the kinematic
		/// </summary>
		[DataMember]
		public string Name
		{
			get;
			set;
		}

		/// <summary>
		///     Restore Data
		/// </summary>
		[DataMember]
		public bool RestoreData
		{
			get;
			set;
		}
	}

	/// <summary>
	///     Contains all parameters to set cell properties.
	/// </summary>
	[DataContract(Namespace = "BelneVel.Contracts")]
	public class CellProperties
	{
		/// <summary>
		///     cell members
		/// </summary>
		[DataMember]
		public string[] CellMembers
		{
			get;
			set;
		}

		/// <summary>
		///     description
		/// </summary>
		[DataMember]
		public string Description
		{
			get;
			set;
		}

		/// <summary>
		///     Id
		/// </summary>
		[DataMember]
		public string Id
		{
			get;
			set;
		}

		/// <summary>
		///     Name
		/// </summary>
		[DataMember]
		public string Name
		{
			get;
			set;
		}
	}
}
