using System.ComponentModel;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms.Actions;
using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.Mathematics;
using BelneVel.Atoms.PhysicalObject;

namespace BelneVel.Atoms.Path
{
	/// <summary>
	/// The motion node for the motion in path.
	/// </summary>
	[TypeConverter(typeof(GenericExpandableTypeConverter))]
	public interface IMotionNode : INamedDomainObject
	{
		/// <summary>
		/// Gets or sets the action nodes collection.
		/// </summary>
		/// <value>
		/// The action nodes collection.
		/// </value>
		[Association(AssociationRole.Master, "MotionNode")]
		[System.ComponentModel.Editor(typeof (AssociationEditor), typeof (System.Drawing.Design.UITypeEditor))]
		IDomainObjectList<IActionNode> ActionNodes { get; }

		/// <summary>
		/// Gets or sets the approximation description.
		/// </summary>
		/// <value>
		/// The approximation description.
		/// </value>
		[Persistent]
		ApproximationDescription ApproximationDescription { get; set; }

		/// <summary>
		/// Gets the frame reference.
		/// </summary>
		/// <value>
		/// The frame reference.
		/// </value>
		[KeepImplementation]
		IFrameReference FrameReference { get; }

		/// <summary>
		/// Gets or sets the type of the interpolation.
		/// </summary>
		/// <value>
		/// The type of the interpolation.
		/// </value>
		[Persistent]
		InterpolationType InterpolationType { get; set; }

        /// <summary>
        /// Gets a value indicating whether this instance is cartesian.
        /// </summary>
        [Persistent]
        bool IsCartesian { get; set; }

		/// <summary>
		/// Gets a collection of axes positions for path generation. Only used for pathes with spline motion.
		/// </summary>
		[Composition]
		IDomainObjectList<IKinematicNodePosition> AxesPositions { get; set; }

		/// <summary>
		/// Gets or sets the offset.
		/// </summary>
		/// <value>
		/// The offset.
		/// </value>
		[Persistent]
		Frame Offset { get; set; }

		/// <summary>
		/// Gets or sets the path.
		/// </summary>
		/// <value>
		/// The path.
		/// </value>
		[Composition(CompositionRole.Component)]
		IPath Path { get; }

		/// <summary>
		/// Gets or sets the profile nodes.
		/// </summary>
		/// <value>
		/// The profile nodes.
		/// </value>
		[Association(AssociationRole.Master, "MotionNode")]
		[System.ComponentModel.Editor(typeof (AssociationEditor), typeof (System.Drawing.Design.UITypeEditor))]
		IDomainObjectList<IProfileNode> ProfileNodes { get; }

		/// <summary>
		/// Gets or sets the relative.
		/// </summary>
		/// <value>
		/// The relative.
		/// </value>
		[Persistent]
		bool Relative { get; set; }

		/// <summary>
		/// Gets a frame associated with the motion node. The frame represents the position of the tcp or the flange at this motion
		/// node.
		/// </summary>
		[Persistent]
		Frame CartesianPosition { get; set; }

		/// <summary>
		/// Gets or sets the position.
		/// </summary>
		/// <value>
		/// The position.
		/// </value>
		[System.Obsolete("Use CartesianPosition and AxesPositions instead. Will be removed in 3.0.")]
		[Association, System.ComponentModel.Editor(typeof(AssociationEditor), typeof(System.Drawing.Design.UITypeEditor))]
		IBasePosition Position { get; set; }

		/// <summary>
		/// Gets or sets the motion descriptor.
		/// </summary>
		/// <value>
		/// The motion descriptor.
		/// </value>
		[Association]
		[System.ComponentModel.Editor(typeof(AssociationEditor), typeof(System.Drawing.Design.UITypeEditor))]
		KinematicMachine.IMotionDescriptor MotionDescriptor { get; set; }

		/// <summary>
		/// Gets the tcp reference.
		/// </summary>
		/// <value>
		/// The tcp reference.
		/// </value>
		[KeepImplementation]
		ITcpReference TcpReference { get; }
	}
}
