using Syritia.ObjectStore.DomainObjects;

namespace BelneVel.Atoms.PhysicalObject
{
	/// <summary>
	/// Describes a compatibility to a job list or controller.
	/// </summary>
	public interface ICompatibilityInfo : IDomainObject
	{
		/// <summary>
		/// Unique identifier of a compatible controller.
		/// </summary>
		[Persistent]
		string Identifier { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether the related device should be connected automatically or not on initial loading of an
		/// application.
		/// </summary>
		[Persistent]
		bool ConnectAutomatically { get; set; }
	}
}
