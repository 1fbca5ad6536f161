using System.ComponentModel;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms.Kinematic;

namespace BelneVel.Atoms.PhysicalObject
{
	/// <summary>
	/// Represents a specific geometric state of a physical object. This state is used for path generation and other
	/// geometric calculations. The state consists of all tcps, frames and the physical object that shall have this
	/// state. The geometric state is more dynamic. For example if you want to perform a collision detection test you want to
	/// modify the location of the child in relationship to the parent frame. This modification can be made without changing
	/// the model.
	/// </summary>
	[TypeConverter(typeof(GenericExpandableTypeConverter))]
	public interface IGeometricState : INamedDomainObject
	{
		/// <summary>
		/// Gets or sets the origin of the geometric state that represents the orientation of this state related to the frame
		/// parent.
		/// </summary>
		[System.Obsolete("Not used anymore. Use Offset instead.")]
		[Persistent]
		ModelFrame Origin { get; set; }


		/// <summary>
		/// Gets or sets the offset of the geometric state that represents the orientation of this state related to the frame
		/// parent.
		/// </summary>
		[Persistent]
		Frame Offset { get; set; }

		/// <summary>
		/// Gets or sets the collective load data that represents the payload of the robot connected to this geometric state.
		/// </summary>
		[Persistent]
		LoadData CollectiveLoad { get; set; }

		/// <summary>
		/// Gets or sets the geometric frame parent.
		/// </summary>
		/// <remarks>
		/// This is the parent the origin refers to.
		/// </remarks>
		[Association]
		[System.ComponentModel.Editor(typeof (AssociationEditor), typeof (System.Drawing.Design.UITypeEditor))]
		IFrameReference ParentFrame { get; set; }

		/// <summary>
		/// Gets the physical object within the state.
		/// </summary>
		[Composition(CompositionRole.Component)]
		IPhysicalObject PhysicalObject { get; }

		/// <summary>
		/// Gets a collection of locations having special purposes such as base frame or tool frame. Each frame can be
		/// used as a real frame such as a robot base frame or a tool frame or as a process frame that has a
		/// special purpose to calibrate tools or for geometric calculations.
		/// </summary>
		[Composition]
		[System.ComponentModel.Editor(typeof(CompositionEditor), typeof(System.Drawing.Design.UITypeEditor))]
		IDomainObjectList<IFrameReference> FrameReferences { get; }

		/// <summary>
		/// Gets a collection of tool tcps that can be used to move robots. The location of the tcps is related to the 
		/// parent frame.
		/// </summary>
		[Composition]
		[System.ComponentModel.Editor(typeof(CompositionEditor), typeof(System.Drawing.Design.UITypeEditor))]
		IDomainObjectList<ITcpReference> TcpReferences { get; }

		/// <summary>
		/// Gets a list of compatible device controllers.
		/// </summary>
		[Composition]
		[System.ComponentModel.Editor(typeof (CompositionEditor), typeof (System.Drawing.Design.UITypeEditor))]
		IDomainObjectList<ICompatibilityInfo> CompatibleTypes { get; }
	}
}
