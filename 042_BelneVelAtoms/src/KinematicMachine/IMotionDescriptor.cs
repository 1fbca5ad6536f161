using Syritia.ObjectStore.DomainObjects;

namespace BelneVel.Atoms.KinematicMachine
{
	/// <summary>
	/// Motion descriptor that can be used, if no LANDALIA motion description like AXIS or IPOINT is applicable.
	/// </summary>
	public interface IMotionDescriptor : INamedDomainObject
	{
		/// <summary>
		/// Gets the descriptors for the motion description.
		/// </summary>
		[Composition]
		IDomainObjectList<IDomainProperty> Descriptors { get; }
	}
}
