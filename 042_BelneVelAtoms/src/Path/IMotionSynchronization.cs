using Syritia.ObjectStore.DomainObjects;

namespace BelneVel.Atoms.Path
{
	/// <summary>
	/// Describes a motion synchronization.
	/// </summary>
	[System.Obsolete("Use AxesPositions of motionnode instead. Will be removed in 3.0.")]
	public interface IMotionSynchronization : INamedDomainModule
	{
		/// <summary>
		/// Gets the collection of motions that are synchronized.
		/// </summary>
		[Association]
		IDomainObjectList<IMotionNode> Motions { get; }
	}
}
