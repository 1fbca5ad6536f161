using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms.Actions;
using BelneVel.Atoms.KinematicMachine;

namespace BelneVel.Atoms.Product
{
	/// <summary>
	/// Describes a job.
	/// </summary>
	public interface IJob : INamedDomainObject
	{
		/// <summary>
		/// Gets a value indicating whether [use user defined job].
		/// </summary>
		[Persistent]
		bool UseUserDefinedJob { get; set; }

		/// <summary>
		/// Gets or sets the execution resource.
		/// </summary>
		[Association]
		[System.ComponentModel.Editor(typeof(AssociationEditor), typeof(System.Drawing.Design.UITypeEditor))]
		IKinematicMachine ExecutionResource { get; set; }

		/// <summary>
		/// Gets the task list.
		/// </summary>
		[Composition(1,1)]
		[System.ComponentModel.Editor(typeof(CompositionEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[System.Obsolete("Not used anymore, use Tasks instead. Will be removed in 3.0.")]
		IStatementList TaskList { get; }

		/// <summary>
		/// Gets the task list.
		/// </summary>
		[Composition]
		IDomainObjectList<IStatement> Tasks { get; }

		/// <summary>
		/// Gets or sets the user defined job.
		/// </summary>
		[Composition]
		ICommandSubroutineDescription UserDefinedJob { get; set; }
	}
}
