using System.ComponentModel;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms.Kinematic;

namespace BelneVel.Atoms.KinematicMachine
{
	/// <summary>
	/// Represents a group of nodes within a kinematic tree.
	/// </summary>
	[TypeConverter(typeof(GenericExpandableTypeConverter))]
	public interface IKinematicNodeGroup : INamedDomainObject
	{
		/// <summary>
		/// Gets the kinematic nodes in this group.
		/// </summary>
		[Association(AssociationRole.Master, "Group")]
		[System.ComponentModel.Editor(typeof(AssociationEditor), typeof(System.Drawing.Design.UITypeEditor))]
		IDomainObjectList<IKinematicNode> KinematicNodes { get; }

		/// <summary>
		/// Gets the root node of the grouped nodes.
		/// </summary>
		[Select("KinematicNodes/KinematicNode")]
		IKinematicNode RootNode { get; }

		/// <summary>
		/// Gets the kinematic machine of this group.
		/// </summary>
		[Composition(CompositionRole.Target)]
		IKinematicMachine KinematicMachine { get; }
	}
}
