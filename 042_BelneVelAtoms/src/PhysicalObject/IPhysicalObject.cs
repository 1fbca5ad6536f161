using System.Collections.Generic;
using System.ComponentModel;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.KinematicMachine;

namespace BelneVel.Atoms.PhysicalObject
{
	/// <summary>
	/// Indicates a physical object that can act in the environment of the robot or not. The physical object decides itself and
	/// is not taken for granted.
	/// </summary>
	[TypeConverter(typeof(GenericExpandableTypeConverter))]
	public interface IPhysicalObject : INamedDomainModule
	{
		/// <summary>
		/// Gets the physical root object of this object.
		/// </summary>
		[KeepImplementation]
		IPhysicalObject PhysicalRootObject { get; }

		/// <summary>
		/// Gets the origin of the location of the physical object. The origin itself is a modeling frame and must be in relation
		/// to the holding kinematic.
		/// </summary>
		[Persistent]
		[TypeConverter(typeof(FrameConverter))]
		Frame Origin { get; set; }

		/// <summary>
		/// The representation this physical object is displayed with.
		/// </summary>
		[Persistent]
		string VisualRepresentation { get; set; }

		/// <summary>
		/// Gets a collection of virtual calibration primitives used for this physical object.
		/// </summary>
		[Composition]
		[System.ComponentModel.Editor(typeof(CompositionEditor), typeof(System.Drawing.Design.UITypeEditor))]
		IDomainObjectList<IVirtualCalibrationPrimitive> VirtualCalibrationPrimitives { get; }


		/// <summary>
		/// Gets or sets the default load data.
		/// </summary>
		/// <value>
		/// The default load data.
		/// </value>
		[Persistent]
		LoadData DefaultLoadData { get; set; }

		/// <summary>
		/// Gets a collection of tools tcps that can be used to move robots. The location of the tcps must always be related to a
		/// tool frame, a frame defined to be the base of a tool.
		/// </summary>
		[Composition]
		[System.ComponentModel.Editor(typeof(CompositionEditor), typeof(System.Drawing.Design.UITypeEditor))]
		IDomainObjectList<IGeometricTcp> ToolsTcp { get; }

		/// <summary>
		/// Gets a collection of frames that is named. Each frame can be used as a real frame such as a robot base frame or a tool
		/// frame or as a process frame that has a special purpose to calibrate tools or for geometric calculations.
		/// </summary>
		[Composition]
		[System.ComponentModel.Editor(typeof(CompositionEditor), typeof(System.Drawing.Design.UITypeEditor))]
		IDomainObjectList<IGeometricFrame> GeometricFrames { get; }

		/// <summary>
		/// Gets a list of all geometric states the object has. A geometric state is a special representation of possible values
		/// needed for calculation of geometric relations between physical objects.
		/// </summary>
		[Composition]
		[System.ComponentModel.Editor(typeof(CompositionEditor), typeof(System.Drawing.Design.UITypeEditor))]
		IDomainObjectList<IGeometricState> GeometricStates { get; }

		/// <summary>
		/// Gets a list of connections for this object
		/// </summary>
		[Composition]
		IDomainObjectList<IDomainObjectConnection> Connections { get; }

		/// <summary>
		/// Gets a list of physical objects bringing the referenced physical object and the world together.
		/// </summary>
		[KeepImplementation]
		IEnumerable<IPhysicalObject> GetPhysicalObjectsBetweenWorldAndMe();

		/// <summary>
		/// Gets the machine that keeps this physical object, especially used for robots. The holding kinematic machine may keep an
		/// tool or a robot.
		/// </summary>
		[KeepImplementation]
		IKinematicMachine GetHoldingMachine();
	}
}
