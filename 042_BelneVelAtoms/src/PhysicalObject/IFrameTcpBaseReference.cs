using System.ComponentModel;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.Kinematic;

namespace BelneVel.Atoms.PhysicalObject
{
	/// <summary>
	/// Defines the base for tcp references and frame references, keeping the common properties for both types.
	/// </summary>
	[TypeConverter(typeof(GenericExpandableTypeConverter))]
	public interface IFrameTcpBaseReference : INamedDomainObject
	{
		/// <summary>
		/// Gets the geometric state that holds the reference
		/// </summary>
		[Composition(CompositionRole.Component)]
		IGeometricState GeometricState { get; }

		/// <summary>
		/// Gets the physical object the reference must appear in (search starts at reference parent)
		/// </summary>
		[KeepImplementation]
		IPhysicalObject PhysicalObject { get; }

		/// <summary>
		/// Gets the physical root object (search goes to physical root)
		/// </summary>
		[KeepImplementation]
		IPhysicalObject PhysicalRootObject { get; }

		/// <summary>
		/// Gets the controller that holds the reference
		/// </summary>
		[KeepImplementation]
		IDeviceController Controller { get; }

		/// <summary>
		/// Gets the physical object that is referenced
		/// </summary>
		[KeepImplementation]
		IPhysicalObject ReferencedObject { get; }

		/// <summary>
		/// Gets the controller that holds the referenced physical object and frame
		/// </summary>
		[KeepImplementation]
		IDeviceController ReferencedController { get; }

		/// <summary>
		/// Gets or sets the definition of the load data desired to be used within this frame
		/// </summary>
		/// <remarks>
		/// If you don't use ctor construction and also didn't set load data explicitly, then the loaddata must be created
		/// manually
		/// </remarks>
		[Persistent]
		LoadData LoadData { get; set; }

		/// <summary>
		/// Gets or sets the load measurement result using this frame
		/// </summary>
		[Persistent]
		LdcReaction Ldc { get; set; }

		/// <summary>
		/// Gets or sets the load data supervision mode
		/// </summary>
		[Persistent]
		LoadDataMode LoadMode { get; set; }

		/// <summary>
		/// Gets or sets the result state of the load data measurement
		/// </summary>
		[Persistent]
		LoadDataResult LoadResult { get; set; }

		/// <summary>
		/// Gets or sets the frame representing this reference
		/// </summary>
		[Persistent]
		Frame Frame { get; set; }

		/// <summary>
		/// Gets or sets the name of the defining load
		/// </summary>
		[Persistent]
		string LoadName { get; set; }

		/// <summary>
		/// Gets or sets the index of the reference within the object
		/// </summary>
		[Persistent]
		int Index { get; set; }
	}
}
