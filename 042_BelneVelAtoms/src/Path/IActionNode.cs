using System.ComponentModel;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms.Actions;
using BelneVel.Atoms.KinematicMachine;

namespace BelneVel.Atoms.Path
{
	/// <summary>
	/// A action node contains Actions
	/// </summary>
	[TypeConverter(typeof (Kinematic.GenericExpandableTypeConverter))]
	public interface IActionNode : INamedDomainObject
	{
		/// <summary>
		/// Gets or sets the distance.
		/// </summary>
		/// <value>
		/// The distance.
		/// </value>
		[Persistent]
		double Distance { get; set; }

		/// <summary>
		/// Gets or sets the actions.
		/// </summary>
		/// <value>
		/// The list of actions.
		/// </value>
		[Composition]
		[System.ComponentModel.Editor(typeof(CompositionEditor), typeof(System.Drawing.Design.UITypeEditor))]
		IDomainObjectList<IAction> Actions { get; }

		/// <summary>
		/// Gets or sets the motion node.
		/// </summary>
		/// <value>
		/// The motion node.
		/// </value>
		[Association(AssociationRole.Slave, "ActionNodes", 1, 1)]
		IMotionNode MotionNode { get; }

		/// <summary>
		/// Gets or sets the path.
		/// </summary>
		/// <value>
		/// The path the actions are contained in.
		/// </value>
		[Composition(CompositionRole.Component)]
		IPath Path { get; }
	}
}
