using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms.Actions;
using BelneVel.Atoms.PhysicalObject;

namespace BelneVel.Atoms.Path
{
	/// <summary>
	/// Describes a motion path.
	/// </summary>
	public interface IPath : INamedDomainModule
	{
		/// <summary>
		/// Gets or sets the type of the path.
		/// </summary>
		[Persistent]
		PathType PathType { get; set; }

		/// <summary>
		/// Gets the start statements.
		/// </summary>
		[Composition]
		[System.ComponentModel.Editor(typeof(CompositionEditor), typeof(System.Drawing.Design.UITypeEditor))]
		IDomainObjectList<IStatement> StartStatements { get; }

		/// <summary>
		/// Gets the end statements.
		/// </summary>
		[Composition]
		[System.ComponentModel.Editor(typeof(CompositionEditor), typeof(System.Drawing.Design.UITypeEditor))]
		IDomainObjectList<IStatement> EndStatements { get; }

		/// <summary>
		/// Gets the motion nodes.
		/// </summary>
		[Composition]
		[System.ComponentModel.Editor(typeof(CompositionEditor), typeof(System.Drawing.Design.UITypeEditor))]
		IDomainObjectList<IMotionNode> MotionNodes { get; }

		/// <summary>
		/// Gets the action nodes.
		/// </summary>
		[Composition]
		[System.ComponentModel.Editor(typeof(CompositionEditor), typeof(System.Drawing.Design.UITypeEditor))]
		IDomainObjectList<IActionNode> ActionNodes { get; }

		/// <summary>
		/// Gets the global variables.
		/// </summary>
		[Composition]
		[System.ComponentModel.Editor(typeof(CompositionEditor), typeof(System.Drawing.Design.UITypeEditor))]
		IDomainObjectList<IDomainProperty> GlobalVariables { get; }

		/// <summary>
		/// Gets the parameter profiles.
		/// </summary>
		[Composition]
		[System.ComponentModel.Editor(typeof(CompositionEditor), typeof(System.Drawing.Design.UITypeEditor))]
		IDomainObjectList<IParameterProfile> ParameterProfiles { get; }

		/// <summary>
		/// Gets or sets the frame reference.
		/// </summary>
		[Association]
		[System.ComponentModel.Editor(typeof(AssociationEditor), typeof(System.Drawing.Design.UITypeEditor))]
		IFrameReference FrameReference { get; set; }

		/// <summary>
		/// Gets or sets the tcp reference.
		/// </summary>
		[Association]
		[System.ComponentModel.Editor(typeof(AssociationEditor), typeof(System.Drawing.Design.UITypeEditor))]
		ITcpReference TcpReference { get; set; }

		/// <summary>
		/// Gets the motion synchronizations.
		/// </summary>
		[Composition]
		[System.Obsolete("Use AxesPositions of motionnode instead. Will be removed in 3.0.")]
		IDomainObjectList<IMotionSynchronization> SynchronizedMotions { get; }
	}


	/// <summary>
	/// Describes possible types of paths.
	/// </summary>
	public enum PathType
	{
		/// <summary>
		/// A normal path.
		/// </summary>
		Normal,

		/// <summary>
		/// A spline path.
		/// </summary>
		Spline,

		/// <summary>
		/// An axes path.
		/// </summary>
		Axes,

		/// <summary>
		/// A PTP path.
		/// </summary>
		PtpPath,

		Joint,

		Cartesian,
		// Name used by the TreeViews code.
		PTP = PtpPath,
	}
    /// <summary>
    /// Describes a type of motion interpolation.
    /// </summary>
    public enum InterpolationType
	{
		/// <summary>
		/// PTP interpolation.
		/// </summary>
		PTP,

		/// <summary>
		/// LIN interplation.
		/// </summary>
		LIN,

		/// <summary>
		/// CIRC interpolation.
		/// </summary>
		CIRC,

		/// <summary>
		/// SPLINE interpolation.
		/// </summary>
		SPLINE,

		Ptp = PTP,

		Spline = SPLINE,

		// Interpolation types offered for the motion nodes of non-normal paths.
		None,

		Manual,

		Spiral,

		Helix,

		Lin = LIN,
	}
}
