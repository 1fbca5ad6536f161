namespace BelneVel.Atoms.KinematicMachine
{
	/// <summary>
	/// Describes the kind of a kinematic group.
	/// </summary>
	public enum KinematicGroupType
	{
		/// <summary>
		/// Unknown group.
		/// </summary>
		Unknown = 0,
		/// <summary>
		/// Main axis model.
		/// </summary>
		MainAxisModel = 1,
		/// <summary>
		/// Wrist axis model.
		/// </summary>
		WristAxisModel = 2,
		// Names used by the MadaConfiguration code.
		MainAxes = MainAxisModel,
		MainAxis = MainAxisModel,
		WristAxes = WristAxisModel,
		WristAxis = WristAxisModel
	}

	/// <summary>
	/// Describes the type of a kinematic.
	/// </summary>
	public enum KinematicTypeEnum
	{
		/// <summary>
		/// A robot.
		/// </summary>
		Robot = 0,
		/// <summary>
		/// An external kinematic.
		/// </summary>
		ExternalKinematic = 1,
		SER = 2,
		// Names used by the MadaConfiguration code.
		External = ExternalKinematic,
		ExternalAxis = ExternalKinematic,
		Serial = SER,
		Machine = 3,
		// Names used by the Diff code.
		RobotType = Robot,
		ExternalKinematicMachine = ExternalKinematic,
		ExternalKinematicMachineType = ExternalKinematic,
		// Names used by the TreeViews code.
		AuxiliaryKinematics = ExternalKinematic,
		AxisGroup = 4,
		// Name used by the CatalogGenerator code.
		Parallel = ExternalKinematic,
		// Names used by the Projector's catalog export.
		ROBOTICS = Robot,
		EXTERN = ExternalKinematic,
		// Name used by the scripting API for a kinematic without a machine type of its own: a robot.
		Undefined = Robot,
		// Names used by the catalog editor: an (external) kinematic machine, and a machine driven by a
		// kinematic motion controller (KMC).
		Kinematic = ExternalKinematic,
		Kmc = 5,
		// A one-axis kinematic that moves a robot (runtime tools' "define as linear unit").
		LinearUnit = 6
	}

	/// <summary>
	/// Describes the type of a kinematic in more detail.
	/// </summary>
	[System.Flags]
	public enum MoreSpecificKinematicType
	{
		/// <summary>
		/// A robot.
		/// </summary>
		Robot = 0,
		/// <summary>
		/// An external kinematic.
		/// </summary>
		ExternalKinematic = 1,
		/// <summary>
		/// An external kinematic carrying the robot root.
		/// </summary>
		RobRootKinematic = 3,
		/// <summary>
		/// An external kinematic carrying a base.
		/// </summary>
		BaseKinematic = 5,
	}

	/// <summary>
	/// Describes reference points of a kinematic.
	/// </summary>
	public enum PointValues
	{
		/// <summary>
		/// Tool center point.
		/// </summary>
		Tcp = 0,
		/// <summary>
		/// Wrist point.
		/// </summary>
		Wrist = 1,
		/// <summary>
		/// Flange point.
		/// </summary>
		Flange = 2,
		/// <summary>
		/// Base point.
		/// </summary>
		Base = 3,
		Tool = Tcp,
	}

	/// <summary>
	/// Describes a sidestep direction.
	/// </summary>
	public enum Sidestep
	{
		/// <summary>
		/// No sidestep.
		/// </summary>
		Neither = 0,
		/// <summary>
		/// Best sidestep.
		/// </summary>
		Best = 1,
		/// <summary>
		/// Sidestep in plus direction.
		/// </summary>
		Plus = 2,
		/// <summary>
		/// Sidestep in minus direction.
		/// </summary>
		Minus = 3,
		// Names used by the ToolBaseManagement code.
		ToDriverNumber = 4,
		DeviationOfSidestep = 5,
	}
}
