using Syritia.Components;
using Syritia.ObjectStore;
using Syritia.UIFramework;

namespace Syritia.ObjectStoreUI.Commands
{
	/// <summary>
	/// Undoes last transaction.
	/// </summary>
	/// <remarks>
	/// A class derived from this class is not thread safe and should not be invoked by more than one thread at any one time.
	/// </remarks>
	public class EditUndoCommand : ObjectStoreUICommand
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="EditUndoCommand"/> class.
		/// </summary>
		/// <param name="component">An Syritia.ObjectStoreUI Component</param>
		public EditUndoCommand(ObjectStoreUIComponent component)
			: base(component)
		{
			// The command is bound to the UI framework through this name.
			OriginalName = "Edit.Undo";
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="EditUndoCommand"/> class.
		/// </summary>
		/// <param name="objectStoreUI">An Syritia.ObjectStoreUI Component</param>
		public EditUndoCommand(IObjectStoreUI2 objectStoreUI)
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
			// Undo acts on the transaction domain chosen in the UI when there is one, otherwise on
			// the object store's current domain.
			CurrentTransactionDomain.Undo();
		}

		/// <summary>
		/// Gets the command state.
		/// </summary>
		/// <param name="context">The current selected composite element.Actually because of composements this class will be executed directly from the UIFramework and not from such a context.</param>
		/// <param name="parameters">No parameters are required.</param>
		public override CommandStates GetCommandState(object context, params object[] parameters)
		{
			ITransactionDomain td = CurrentTransactionDomain;
			// Enabled only when the chosen domain has a transaction left to undo.
			if (Solution == null || !Solution.IsOpen || td == null || td.NextUndo == null)
				return CommandStates.Disabled;
			else
				return CommandStates.Enabled;
		}

		/// <summary>
		/// The current selected transaction domain. If none was selected or the selected transaction domain has been removed so
		/// the current selected transaction domain will be the object stores transaction domain.
		/// </summary>
		private ITransactionDomain CurrentTransactionDomain
		{
			get
			{
				// The selected domain is published by other UI parts under this context key; a
				// value that is not a transaction domain is ignored.
				IContext selectedTransactionDomain = Component.UIFramework.GetContext("Syritia.ObjectStoreUI.SelectedTransactionDomain");
				if (selectedTransactionDomain != null)
				{
					ITransactionDomain td = selectedTransactionDomain.Value as ITransactionDomain;
					if (td != null)
						return td;
				}
				// Falls back to the object store's domain when no domain is selected.
				return ObjectStore.CurrentTransactionDomain;
			}
		}
	}
}
