using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms.Kinematic;

namespace BelneVel.Atoms.PhysicalObject
{
	/// <summary>
	/// Defines a tcp reference that can be used for executed motions and configurations
	/// </summary>
	public interface ITcpReference : IFrameTcpBaseReference
	{
		/// <summary>
		/// Gets or sets the geometric state this reference has been defined for
		/// </summary>
		[Association]
		[System.ComponentModel.Editor(typeof (AssociationEditor),
		                              typeof (System.Drawing.Design.UITypeEditor))]
		IFrameReference ParentFrame { get; set; }

		/// <summary>
		/// Gets or sets the absolute tool tcp that is used as tcp reference.
		/// </summary>
		[Association]
		[System.ComponentModel.Editor(typeof (AssociationEditor),
		                              typeof (System.Drawing.Design.UITypeEditor))]
		IGeometricTcp Tcp { get; set; }

		/// <summary>
		/// Gets the type of this Tcp reference
		/// </summary>
		[KeepImplementation]
		TcpReferenceType Type { get; }
	}

	/// <summary>
	/// Defines all possible types a tcp reference can represent.
	/// </summary>
	public enum TcpReferenceType
	{
		/// <summary>
		/// The referenced tcp is defined within the same geometric state.
		/// </summary>
		TcpDefinition,

		/// <summary>
		/// The referenced tcp is a freely selectable tool. Robot controller must evaluate at run-time which one to use.
		/// </summary>
		NormalTool,

		/// <summary>
		/// The referenced tcp is defined outside the robot geometric state. Robot controller must evaluate which one is to
		/// use.
		/// </summary>
		ExternalTool,

		/// <summary>
		/// The referenced tcp is not defined at all. Independent on where the reference is located, used robot controllers must
		/// detect the tcp at run-time.
		/// </summary>
		UndefinedTool,

		/// <summary>
		/// The reference has a direct representation on local controller level. For example, a robot controller itself has a tcp
		/// reference in a gun controller device. This type of tcp references executed motions in this local controller first and
		/// then remotely if necessary.
		/// </summary>
		LocalReferencePin,

		/// <summary>
		/// The reference does not have a direct representation on local controller level. It is only a pin reference that is left
		/// completely untouched for local controller. The remote controller (not local) must evaluate this pin reference.
		/// </summary>
		RemoteReferencePin,

		// Names of the classification the implementation computes.
		Undefined = UndefinedTool,

		Tool = NormalTool,
		ToolTcpOfMachine = TcpDefinition,
		SharedTcp = ExternalTool,
		ToolTransformation = NormalTool,
		Error = 9,
		Constrained = 10,

		// Names used by the ToolBaseManagement code, on the classification above: a tool without a TCP of its own
		// (ToolTransformation) is a freely defined tool.
		ExternalTcp = ExternalTool,
		Standard = NormalTool,
		Measurement = RemoteReferencePin + 1,
		ToolInteracting,
		ProbeInteracting,
	}
}
