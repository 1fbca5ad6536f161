namespace BelneVel.Atoms.KinematicMachine
{


	/// <summary>
	/// Describe what index shall be taken.
	/// </summary>
	public enum IndexScope 
	{
		/// <summary>
		/// Index is valid for the complete controller. Axes for motors and servos.
		/// </summary>
		Controller,
		/// <summary>
		/// Index is valid for a machine.
		/// </summary>
		Machine,
		Controllerwide = Controller,
		Machinewide = Machine,
		// Names used by the MadaConfiguration code.
		Interpolator = Controller,
		KinematicMachine = Machine,
		Kinematic = Machine,
		MachineLevel = Machine,
		System = Controller,
		All = Controller,
		Robot = Machine,
		CurrentExec,
		UniqueCurrentDevice,
	}

	/// <summary>
	/// Describes a SLAVE type for machine data.
	/// </summary>
	public enum SlaveType
	{
		/// <summary>
		/// No slave object.
		/// </summary>
		None,
		/// <summary>
		/// Position slave.
		/// </summary>
		PositionSlave,
		/// <summary>
		/// Torque slave.
		/// </summary>
		TorqueSlave,
		/// <summary>
		/// Tension slave.
		/// </summary>
		TensionSlave,
		// Names used by the MadaConfiguration code.
		NONE = None,
		Position = PositionSlave,
		Torque = TorqueSlave,
		Tension = TensionSlave,
		Unspecific = 4,
		AC = 5,
		EC = 6,
		ECConti = 7,
		QS = 8,
		GEARBOX = 9,
		COUPION = 10,
		KIN_FOLLOW = 11,
		MasterSynchron = 12,
		SlaveSynchron = 13,
		Asynchron = 14,
		AsynchronReverse = 15,
		Master,
		Slave,
		Standalone,
		Dependent,
		AnalogOnly,
	}

	/// <summary>
	/// Describes known parameter types of a MADA node.
	/// </summary>
	public enum MadaParameterType
	{
		/// <summary>
		/// A boolean parameter.
		/// </summary>
		Boolean,
		/// <summary>
		/// A string parameter.
		/// </summary>
		String,
		/// <summary>
		/// A signed integer parameter.
		/// </summary>
		Integer,
		/// <summary>
		/// An unsigned integer parameter.
		/// </summary>
		UnsignedInteger,
		/// <summary>
		/// A signed real number parameter.
		/// </summary>
		Real,
		/// <summary>
		/// An unsigned real number parameter.
		/// </summary>
		UnsignedReal,
		/// <summary>
		/// A fraction parameter.
		/// </summary>
		Fraction,
		/// <summary>
		/// A Node Element parameter.
		/// </summary>
		NodeElement,
		// Name used by the MadaConfig code.
		None = -1,
	}
}
