using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms.Kinematic;

namespace BelneVel.Atoms.PhysicalObject
{
	/// <summary>
	/// Defines a frame reference that can be used for executed motions and configurations
	/// </summary>
	public interface IFrameReference : IFrameTcpBaseReference
	{
		/// <summary>
		/// Gets or sets the geometric frame the reference must match. The name of the  referenced frame defines the type
		/// of the frame reference.
		/// </summary>
		/// <remarks>
		/// If this property is not set, then this is a dynamic TCP -reference
		/// </remarks>
		[Association]
		IGeometricFrame GeometricFrame { get; set; }

		/// <summary>
		/// Gets a list of compatible Tcp for device profile configurations.
		/// </summary>
		[Composition]
		[System.ComponentModel.Editor(typeof(CompositionEditor),
			                              typeof(System.Drawing.Design.UITypeEditor))]
		IDomainObjectList<ICompatibilityInfo> CompatibleTypes { get; }

		/// <summary>
		/// Gets the type of this frame reference
		/// </summary>
		[KeepImplementation]
		FrameReferenceType Type { get; }
	}

	/// <summary>
	/// Defines all possible types a frame reference can represent.
	/// </summary>
	public enum FrameReferenceType
	{
		/// <summary>
		/// The referenced frame is defined within the same geometric state.
		/// </summary>
		FrameDefinition,

		/// <summary>
		/// The referenced frame is a freely selectable base frame. Robot controller must evaluate at run-time which one to use.
		/// Frame is defined in normal robot space.
		/// </summary>
		NormalBase,

		/// <summary>
		/// he referenced frame is a freely selectable base frame. Robot controller must evaluate at runtime which one to use. Frame
		/// is defined in robot workpiece space.
		/// </summary>
		WorkpieceBase,

		/// <summary>
		/// The referenced frame is not defined at all. Independent on where the reference is located, used robot controllers must
		/// detect the frame at run-time.
		/// </summary>
		UndefinedBase,

		// Names of the classification the implementation computes.
		UNDEF = UndefinedBase,
		OBJECT = FrameDefinition,
		NULL = NormalBase,
		CHILD = WorkpieceBase,

		// Names used by the ToolBaseManagement code, on the classification above: a base without a geometric frame of
		// its own (NULL) is a freely defined base, a frame on an object the robot carries (CHILD) a workpiece base.
		Undefined = UndefinedBase,
		Standard = NormalBase,
		Measurement = UndefinedBase + 1,
		Workpiece = WorkpieceBase,
	}
}
