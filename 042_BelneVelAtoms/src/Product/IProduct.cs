using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms.Actions;
using BelneVel.Atoms.PhysicalObject;

namespace BelneVel.Atoms.Product
{
	/// <summary>
	/// Describes a physical product.
	/// </summary>
	public interface IProduct : INamedDomainModule
	{
		/// <summary>
		/// Gets the list of end products.
		/// </summary>
		[Association]
		[System.ComponentModel.Editor(typeof(AssociationEditor), typeof(System.Drawing.Design.UITypeEditor))]
		IDomainObjectList<IPhysicalObject> EndProducts { get; }

		/// <summary>
		/// Gets the list of jobs.
		/// </summary>
		[Composition]
		IDomainObjectList<IJob> Jobs { get; }

		/// <summary>
		/// Unique identifier of a product.
		/// </summary>
		[Persistent]
		string Identifier { get; set; }

		/// <summary>
		/// Gets the start products.
		/// </summary>
		[Association]
		[System.ComponentModel.Editor(typeof(AssociationEditor), typeof(System.Drawing.Design.UITypeEditor))]
		IDomainObjectList<IPhysicalObject> StartProducts { get; }

        /// <summary>
        /// Gets or sets the synchronisation objects.
        /// </summary>
        /// <value>
        /// The synchronisation objects.
        /// </value>
        [Composition]
	    IDomainObjectList<ISynchronisationObject> SynchronisationObjects { get; set; }
	}
}
