using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Syritia.ObjectStore;
using Syritia.Components;
using Syritia.ObjectStore.Model;
using Syritia.ObjectStore.DomainObjects;

namespace Syritia.ObjectStoreUI.Commands
{
	/// <summary>
	/// Deletes currently selected objects.
	/// </summary>
	/// <remarks>
	/// A class derived from this class is not thread safe and should not be invoked by more than one thread at any one time.
	/// </remarks>
	public class EditDeleteCommand : ObjectStoreUICommand
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="EditDeleteCommand"/> class.
		/// </summary>
		/// <param name="component">An Syritia.ObjectStoreUI Component</param>
		public EditDeleteCommand(ObjectStoreUIComponent component)
			: base(component)
		{
			// The command is bound to the UI framework through this name, so renaming it breaks
			// the binding.
			OriginalName = "Edit.Delete";
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="EditDeleteCommand"/> class.
		/// </summary>
		/// <param name="objectStoreUI">An Syritia.ObjectStoreUI Component</param>
		public EditDeleteCommand(IObjectStoreUI2 objectStoreUI)
			: this((ObjectStoreUIComponent)objectStoreUI)
		{
		}

		/// <summary>
		/// Executes the command.
		/// </summary>
		/// <param name="context">The current selected composite element.Actually because of composements this class will be executed directly from the UIFramework and not from such a context.</param>
		/// <param name="parameters">No parameters are required.</param>
		protected override void OnExecute(object context, params object[] parameters)
		{
			try
			{
				// Structure views handle deletion through their provider, which knows which tree
				// nodes are selected; the generic object path below is skipped for them.
				Views.SolutionView solutionView = context as Views.SolutionView;
				if (solutionView != null)
				{
					// Perform delete action in structure view.
					solutionView.StructureViewControl.StructureProvider.Delete();
					return;
				}

				Views.CatalogView catalogView = context as Views.CatalogView;
				if (catalogView != null)
				{
					// Perform delete action in structure view.
					catalogView.StructureViewControl.StructureProvider.Delete();
					return;
				}

				// Objects and associations are gathered separately because an association role is
				// not an IObject and is removed through its own Remove call.
				List<IObject> objects = new List<IObject>();
				List<IAssociationRoleObject> associations = new List<IAssociationRoleObject>();
				GetSelectedObjects(objects, associations);
				// Removal runs inside a Delete command on the object store so the whole selection
				// becomes one undoable transaction.
				Delete delete = new Delete(ObjectStore);
				delete.Objects = objects.ToArray();
				delete.Associations = associations.ToArray();
				delete.Execute();
			}
			catch (Exception exc)
			{
				// Any failure is reported to the message output instead of escaping into the UI
				// framework.
				WriteError(exc.Message);
			}
		}

		/// <summary>
		/// Gets the command state.
		/// </summary>
		/// <param name="context">The current selected composite element.Actually because of composements this class will be executed directly from the UIFramework and not from such a context.</param>
		/// <param name="parameters">No parameters are required.</param>
		public override CommandStates GetCommandState(object context, params object[] parameters)
		{
			// With no open solution nothing can be deleted, whatever the view.
			if (Solution == null || !Solution.IsOpen)
				return CommandStates.Disabled;
			Views.SolutionView solutionView = context as Views.SolutionView;
			if (solutionView != null)
			{
				// A view whose tree control has not been created yet cannot delete anything.
				if (solutionView.StructureViewControl == null)
					return CommandStates.Disabled;
				var structureProvider = solutionView.StructureViewControl.StructureProvider;
				return structureProvider != null && structureProvider.CanDelete()
					? CommandStates.Enabled
					: CommandStates.Disabled;
			}
			Views.CatalogView catalogView = context as Views.CatalogView;
			if (catalogView != null)
			{
				if (catalogView.StructureViewControl == null)
					return CommandStates.Disabled;
				var structureProvider = catalogView.StructureViewControl.StructureProvider;
				return structureProvider != null && structureProvider.CanDelete()
					? CommandStates.Enabled
					: CommandStates.Disabled;
			}
			List<IObject> objects = new List<IObject>();
			List<IAssociationRoleObject> associations = new List<IAssociationRoleObject>();
			GetSelectedObjects(objects, associations);
			// An empty selection disables the command, so Execute is not reached with nothing to
			// delete.
			if (objects.Count == 0 && associations.Count == 0)
				return CommandStates.Disabled;
			// If the selection contains a root object the whole command is disabled, even when
			// other selected objects could be deleted.
			foreach (IObject obj in objects)
				if (obj is IRoot)
					return CommandStates.Disabled;
			return CommandStates.Enabled;
		}

		/// <summary>
		/// Deletes specified objects from the object store.
		/// </summary>
		public class Delete : CommandBase
		{
			/// <summary>
			/// Gets the name of the command.
			/// </summary>
			public override string CommandName
			{
				get { return Properties.Resources.DeleteCommandName; }
			}

			/// <summary>
			/// Gets the description of the command.
			/// </summary>
			public override string CommandDescription
			{
				get { return Properties.Resources.DeleteCommandDescription; }
			}

			IObject[] objects;
			IAssociationRoleObject[] associations;

			/// <summary>
			/// Initializes a new instance of the <see cref="Delete"/> class.
			/// </summary>
			/// <param name="objectStore">An Syritia.ObjectStore.</param>
			public Delete(IObjectStore objectStore)
				: base(objectStore)
			{}

			/// <summary>
			/// Gets or sets the objects to delete.
			/// </summary>
			public IObject[] Objects
			{
				get { return objects; }
				set { objects = value; }
			}

			/// <summary>
			/// Gets or sets the associations to delete.
			/// </summary>
			public IAssociationRoleObject[] Associations
			{
				get { return associations; }
				set { associations = value; }
			}

			/// <summary>
			/// Deletes objects.
			/// </summary>
			protected override void DoExecute()
			{
				// Objects are removed before associations, and both arrays must be set before
				// Execute because a null array throws here.
				foreach (IObject obj in objects)
					obj.Remove();
				foreach (IAssociationRoleObject association in associations)
					association.Remove();
			}
		}
	}
}
